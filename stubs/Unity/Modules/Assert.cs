// Stand-in for the Unity engine: assertions (a failure logs an error and does not stop the code, as in Unity).

namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsNotNull<T>(T value) where T : class
        {
            if (value == null || (value is UnityEngine.Object unityObject && unityObject == null))
            {
                Debug.LogError("Assertion failed. Value was Null");
            }
        }
    }
}

// Stand-in for the Unity engine: ScriptableObject, a data asset that lives outside the scene.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        /// <summary>A new asset of type T whose serialized fields the serializer has filled.</summary>
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var asset = (T)Serializer.Create(typeof(T));
            Serializer.Initialise(asset);
            asset.name = "";
            return asset;
        }
    }
}

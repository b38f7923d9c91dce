// Stand-in for the Unity engine: KeyCode, with Unity's numeric values.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Tab = 9,
        Return = 13,
        Space = 32,
        A = 97,
        C = 99,
        D = 100,
        E = 101,
        Q = 113,
        S = 115,
        W = 119,
        RightArrow = 275,
        LeftArrow = 276,
        LeftShift = 304,
        Mouse0 = 323
    }
}

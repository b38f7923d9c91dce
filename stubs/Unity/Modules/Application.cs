// Stand-in for the Unity engine: the application and cursor state.

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>The scripts always run in play mode here.</summary>
        public static bool isPlaying => true;
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }

        public static bool visible { get; set; } = true;
    }

    public enum CursorLockMode
    {
        None = 0,
        Locked = 1
    }
}

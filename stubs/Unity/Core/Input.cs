// Stand-in for the Unity engine: Input answers from the state the host sets (EngineHost.SetKey / SetAxis / SetMousePosition).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Set = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        /// <summary>The mouse in screen pixels (z = 0).</summary>
        public static Vector3 mousePosition { get; private set; }

        /// <summary>Held during this frame.</summary>
        public static bool GetKey(KeyCode key)
        {
            return s_Held.Contains(key);
        }

        /// <summary>Pressed at the start of this frame.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return s_Down.Contains(key);
        }

        /// <summary>Released at the start of this frame.</summary>
        public static bool GetKeyUp(KeyCode key)
        {
            return s_Up.Contains(key);
        }

        /// <summary>The value the host last set for the axis, 0 when never set.</summary>
        public static float GetAxis(string axisName)
        {
            return s_Axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        internal static void SetKey(KeyCode key, bool held)
        {
            if (held)
            {
                s_Set.Add(key);
            }
            else
            {
                s_Set.Remove(key);
            }
        }

        internal static void SetAxis(string axisName, float value)
        {
            s_Axes[axisName] = value;
        }

        internal static void SetMousePosition(Vector3 position)
        {
            mousePosition = new Vector3(position.x, position.y, 0f);
        }

        // At the start of a frame the keys the host holds become this frame's state; the changes are the edges.
        internal static void BeginFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            foreach (KeyCode key in s_Set)
            {
                if (!s_Held.Contains(key))
                {
                    s_Down.Add(key);
                }
            }

            foreach (KeyCode key in s_Held)
            {
                if (!s_Set.Contains(key))
                {
                    s_Up.Add(key);
                }
            }

            s_Held.Clear();
            s_Held.UnionWith(s_Set);
        }

        internal static void Reset()
        {
            s_Set.Clear();
            s_Held.Clear();
            s_Down.Clear();
            s_Up.Clear();
            s_Axes.Clear();
            mousePosition = Vector3.zero;
        }
    }
}

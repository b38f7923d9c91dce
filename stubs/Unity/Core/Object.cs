// Stand-in for the Unity engine: Object, the base of everything the engine owns (name, fake null, Instantiate, Destroy, Find).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FindObjectsSortMode
    {
        None = 0
    }

    public class Object
    {
        private string m_Name;

        internal bool destroyed;

        public Object()
        {
            Scene.Register(this);
        }

        /// <summary>A component's name is its GameObject's.</summary>
        public string name
        {
            get => this is Component component ? component.gameObject.name : m_Name;
            set
            {
                if (this is Component component)
                {
                    component.gameObject.name = value;
                }
                else
                {
                    m_Name = value;
                }
            }
        }

        /// <summary>Unity's "fake null": a destroyed object equals null and is false.</summary>
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = x is null || x.destroyed;
            bool yNull = y is null || y.destroyed;
            if (xNull || yNull)
            {
                return xNull && yNull;
            }

            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !(exists is null) && !exists.destroyed;
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Cloner.Instantiate(original, null, false, null, null);
        }

        /// <summary>A clone under parent that keeps the original's local position, rotation and scale.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Cloner.Instantiate(original, parent, true, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Cloner.Instantiate(original, null, false, position, rotation);
        }

        /// <summary>A clone under parent at the given world position and rotation.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Cloner.Instantiate(original, parent, false, position, rotation);
        }

        /// <summary>Destroys the object at the end of the frame: a GameObject with its children, a component alone.</summary>
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        /// <summary>Destroys the object at the end of the first frame at least t (scaled) seconds from now.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (!(obj is null))
            {
                Scene.DestroyLater(obj, Time.time + t);
            }
        }

        /// <summary>The first component of type T on an active scene object, or null.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsByType<T>(FindObjectsSortMode.None);
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>Every component of type T on active scene objects, in creation order.</summary>
        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object
        {
            var found = new List<T>();
            foreach (GameObject gameObject in Scene.GameObjects())
            {
                if (!gameObject.activeInHierarchy || !gameObject.isLive)
                {
                    continue;
                }

                foreach (Component component in gameObject.components)
                {
                    if (component is T match)
                    {
                        found.Add(match);
                    }
                }
            }

            return found.ToArray();
        }
    }
}

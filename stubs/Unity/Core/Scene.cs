// Stand-in for the Unity engine: the loaded scene's objects, their Awake/OnEnable/OnDisable bookkeeping and the destroy queue.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Scene
    {
        private static readonly List<Object> s_Objects = new List<Object>();
        private static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        private static readonly List<Component> s_Components = new List<Component>();
        private static readonly List<KeyValuePair<Object, double>> s_Doomed = new List<KeyValuePair<Object, double>>();

        internal static void Register(Object obj)
        {
            s_Objects.Add(obj);
        }

        internal static void Add(GameObject gameObject)
        {
            s_GameObjects.Add(gameObject);
        }

        internal static void Add(Component component)
        {
            s_Components.Add(component);
        }

        /// <summary>The GameObjects in creation order, a copy safe to iterate while the scene changes.</summary>
        internal static GameObject[] GameObjects()
        {
            return s_GameObjects.ToArray();
        }

        internal static Component[] Components()
        {
            return s_Components.ToArray();
        }

        /// <summary>Brings the behaviours of the object and its children in line with whether they are active and enabled.</summary>
        internal static void Sync(GameObject gameObject)
        {
            foreach (Component component in gameObject.components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    Sync(behaviour);
                }
            }

            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                Sync(child.gameObject);
            }
        }

        /// <summary>Awake the first time the behaviour is on an active scene object; OnEnable / OnDisable as it turns on and off.</summary>
        internal static void Sync(MonoBehaviour behaviour)
        {
            if (behaviour.destroyed)
            {
                return;
            }

            if (!behaviour.awoken && IsActive(behaviour))
            {
                behaviour.awoken = true;
                Messages.Send(behaviour, "Awake");
            }

            bool on = IsActive(behaviour) && behaviour.enabled && !behaviour.destroyed;
            if (on && !behaviour.enabledSent)
            {
                behaviour.enabledSent = true;
                Messages.Send(behaviour, "OnEnable");
            }
            else if (!on && behaviour.enabledSent)
            {
                behaviour.enabledSent = false;
                Messages.Send(behaviour, "OnDisable");
            }

            if (!IsActive(behaviour))
            {
                Coroutine.StopAll(behaviour);
            }
        }

        private static bool IsActive(Component component)
        {
            return component.gameObject.activeInHierarchy && component.gameObject.isLive;
        }

        /// <summary>Sends a no-argument message to every started, active and enabled behaviour.</summary>
        internal static void SendToAll(string message)
        {
            foreach (Component component in Components())
            {
                if (component is MonoBehaviour behaviour && behaviour.started && behaviour.enabledSent && !behaviour.destroyed)
                {
                    Messages.Send(behaviour, message);
                }
            }
        }

        /// <summary>Start, once, for every active and enabled behaviour that has not had it.</summary>
        internal static void StartPending()
        {
            foreach (Component component in Components())
            {
                if (component is MonoBehaviour behaviour && !behaviour.started && behaviour.enabledSent && !behaviour.destroyed)
                {
                    behaviour.started = true;
                    Messages.Send(behaviour, "Start");
                }
            }
        }

        internal static void DestroyLater(Object obj, double time)
        {
            s_Doomed.Add(new KeyValuePair<Object, double>(obj, time));
        }

        /// <summary>Destroys what is due by now, including what the OnDestroy calls ask for.</summary>
        internal static void FlushDestroys()
        {
            for (int i = 0; i < s_Doomed.Count; i++)
            {
                if (s_Doomed[i].Value <= Time.time)
                {
                    Object obj = s_Doomed[i].Key;
                    s_Doomed.RemoveAt(i--);
                    DestroyNow(obj);
                }
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed || obj is Transform)
            {
                return;
            }

            if (obj is GameObject gameObject)
            {
                DestroyTree(gameObject);
                gameObject.transform.parent?.children.Remove(gameObject.transform);
            }
            else if (obj is Component component)
            {
                DestroyComponent(component);
                component.gameObject.components.Remove(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyTree(GameObject gameObject)
        {
            foreach (Component component in gameObject.components.ToArray())
            {
                DestroyComponent(component);
            }

            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                DestroyTree(child.gameObject);
            }

            gameObject.destroyed = true;
            s_GameObjects.Remove(gameObject);
        }

        // OnDisable if it was enabled, OnDestroy if it ever woke; then it is gone.
        private static void DestroyComponent(Component component)
        {
            if (component.destroyed)
            {
                return;
            }

            if (component is MonoBehaviour behaviour)
            {
                if (behaviour.enabledSent)
                {
                    behaviour.enabledSent = false;
                    Messages.Send(behaviour, "OnDisable");
                }

                if (behaviour.awoken)
                {
                    Messages.Send(behaviour, "OnDestroy");
                }

                Coroutine.StopAll(behaviour);
            }

            component.destroyed = true;
            s_Components.Remove(component);
        }

        /// <summary>Unloads everything without messages: every object ever made now compares equal to null.</summary>
        internal static void Reset()
        {
            foreach (Object obj in s_Objects)
            {
                obj.destroyed = true;
            }

            s_Objects.Clear();
            s_GameObjects.Clear();
            s_Components.Clear();
            s_Doomed.Clear();
        }
    }
}

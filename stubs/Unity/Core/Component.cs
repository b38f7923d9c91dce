// Stand-in for the Unity engine: Component, something attached to a GameObject, with the component lookups.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;

        public Transform transform => m_GameObject.transform;

        internal void Attach(GameObject owner)
        {
            m_GameObject = owner;
            owner.components.Add(this);
            Scene.Add(this);
        }

        /// <summary>The first component on the same GameObject that is a T (a class or an interface), or null.</summary>
        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public bool TryGetComponent<T>(out T component)
        {
            return m_GameObject.TryGetComponent(out component);
        }

        /// <summary>The T components of this GameObject and its descendants that are active, depth first.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        /// <summary>The T components of this GameObject and its ancestors that are active, nearest first.</summary>
        public T[] GetComponentsInParent<T>()
        {
            var found = new List<T>();
            for (Transform current = transform; current != null; current = current.parent)
            {
                if (current.gameObject.activeInHierarchy)
                {
                    AddOwn(current.gameObject, found);
                }
            }

            return found.ToArray();
        }

        private static void Collect<T>(Transform current, List<T> found)
        {
            if (!current.gameObject.activeInHierarchy)
            {
                return;
            }

            AddOwn(current.gameObject, found);
            foreach (Transform child in current.children)
            {
                Collect(child, found);
            }
        }

        private static void AddOwn<T>(GameObject owner, List<T> found)
        {
            foreach (Component component in owner.components)
            {
                if (component is T match)
                {
                    found.Add(match);
                }
            }
        }
    }
}

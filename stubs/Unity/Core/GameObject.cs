// Stand-in for the Unity engine: GameObject, a named, taggable, activatable holder of components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        private bool m_ActiveSelf = true;

        // Set on the root of an asset (EngineHost.Prefab) and of a clone while it is being built: such a hierarchy
        // is not part of the scene.
        internal bool isAsset;

        /// <summary>A new, active GameObject with a Transform at the scene root.</summary>
        public GameObject(string name)
        {
            this.name = name;
            Scene.Add(this);
            transform = new Transform(this);
        }

        public Transform transform { get; }

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy => m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // Part of the loaded scene: not destroyed and not inside an asset.
        internal bool isLive => !destroyed && !transform.root.gameObject.isAsset;

        /// <summary>Activates or deactivates the object: Awake, OnEnable or OnDisable run on it and its children as that changes them.</summary>
        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }

            m_ActiveSelf = value;
            Scene.Sync(this);
        }

        internal void SetActiveQuietly(bool value)
        {
            m_ActiveSelf = value;
        }

        /// <summary>
        /// Adds a T after the components its [RequireComponent] attributes name; the serializer fills its fields. On an
        /// active scene object its Awake and OnEnable run inside the call. Null when [DisallowMultipleComponent] forbids a second one.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        private Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!require.requiredComponent.IsAbstract && GetComponent(require.requiredComponent) == null)
                {
                    AddComponent(require.requiredComponent);
                }
            }

            if (type.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(type) != null)
            {
                return null;
            }

            var component = (Component)Serializer.Create(type);
            component.Attach(this);
            Serializer.Initialise(component);
            if (component is MonoBehaviour behaviour)
            {
                Scene.Sync(behaviour);
            }

            return component;
        }

        private Component GetComponent(Type type)
        {
            return components.Find(type.IsInstanceOfType);
        }

        public T GetComponent<T>()
        {
            TryGetComponent(out T found);
            return found;
        }

        public bool TryGetComponent<T>(out T component)
        {
            foreach (Component each in components)
            {
                if (each is T match)
                {
                    component = match;
                    return true;
                }
            }

            component = default;
            return false;
        }
    }
}

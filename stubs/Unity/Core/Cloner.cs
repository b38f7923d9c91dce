// Stand-in for the Unity engine: Object.Instantiate, cloning a GameObject hierarchy or an asset.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Cloner
    {
        /// <summary>
        /// Clones original. A GameObject or component brings its whole GameObject with children and components; serialized
        /// fields are copied, references into the cloned hierarchy point at the clones. The clone is live: its Awake and
        /// OnEnable run before this returns. keepLocal keeps the original's local pose under parent; else position and
        /// rotation (world) are used when given, or the original's world pose.
        /// </summary>
        internal static T Instantiate<T>(T original, Transform parent, bool keepLocal, Vector3? position, Quaternion? rotation)
            where T : Object
        {
            if (original is null || original.destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = (Object)Serializer.Create(original.GetType());
                map[original] = copy;
                Serializer.Copy(original, copy, map);
                Serializer.Initialise(copy);
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }

            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(source, null, map, pairs);
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                Serializer.Copy(pair.Key, pair.Value, map);
                Serializer.Initialise(pair.Value);
            }

            root.name = source.name + "(Clone)";
            Transform transform = root.transform;
            transform.SetParentQuietly(parent, false);
            if (!keepLocal)
            {
                transform.position = position ?? source.transform.position;
                transform.rotation = rotation ?? source.transform.rotation;
            }

            root.isAsset = false;
            Scene.Sync(root);
            return (T)map[original];
        }

        // The GameObject with its pose, flags and (blank) components, under parent; then its children. The root is held
        // out of the scene until it is complete.
        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map,
            List<KeyValuePair<Component, Component>> pairs)
        {
            var clone = new GameObject(source.name) { isAsset = parent == null, tag = source.tag, layer = source.layer };
            clone.SetActiveQuietly(source.activeSelf);
            Transform transform = clone.transform;
            transform.SetParentQuietly(parent, false);
            transform.localPosition = source.transform.localPosition;
            transform.localRotation = source.transform.localRotation;
            transform.localScale = source.transform.localScale;
            map[source] = clone;
            map[source.transform] = transform;
            foreach (Component component in source.components)
            {
                if (component is Transform)
                {
                    continue;
                }

                var copy = (Component)Serializer.Create(component.GetType());
                copy.Attach(clone);
                map[component] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(component, copy));
            }

            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, transform, map, pairs);
            }

            return clone;
        }
    }
}

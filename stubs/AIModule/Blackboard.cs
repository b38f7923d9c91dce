// Replaces the outside AIModule library: the blackboard, a component holding an AI's values under ushort keys.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AIModule
{
    /// <summary>
    /// Key-value store an AI's mechanics, nodes, actions and conditions read and write. A lookup of an absent key,
    /// or of a value of another type, answers false.
    /// </summary>
    public interface IBlackboard
    {
        bool TryGetObject<T>(ushort key, out T value);

        void SetObject(ushort key, object value);

        void DeleteObject(ushort key);

        bool TryGetBool(ushort key, out bool value);

        void SetBool(ushort key, bool value);

        bool TryGetInt(ushort key, out int value);

        void SetInt(ushort key, int value);

        bool TryGetFloat(ushort key, out float value);

        bool TryGetVector3(ushort key, out Vector3 value);

        void SetVector3(ushort key, Vector3 value);
    }

    /// <summary>
    /// The blackboard as a component, so a controller and its AIBehaviour share one instance. Its starting values
    /// are scene data that the host sets through the Set methods; all kinds share one key space.
    /// </summary>
    public class Blackboard : MonoBehaviour, IBlackboard
    {
        private readonly Dictionary<ushort, object> values = new Dictionary<ushort, object>();

        public bool TryGetObject<T>(ushort key, out T value)
        {
            if (values.TryGetValue(key, out object stored) && stored is T typed)
            {
                value = typed;
                return true;
            }

            value = default;
            return false;
        }

        public void SetObject(ushort key, object value) => values[key] = value;

        public void DeleteObject(ushort key) => values.Remove(key);

        public bool TryGetBool(ushort key, out bool value) => TryGetObject(key, out value);

        public void SetBool(ushort key, bool value) => values[key] = value;

        public bool TryGetInt(ushort key, out int value) => TryGetObject(key, out value);

        public void SetInt(ushort key, int value) => values[key] = value;

        public bool TryGetFloat(ushort key, out float value) => TryGetObject(key, out value);

        public void SetFloat(ushort key, float value) => values[key] = value;

        public bool TryGetVector3(ushort key, out Vector3 value) => TryGetObject(key, out value);

        public void SetVector3(ushort key, Vector3 value) => values[key] = value;
    }

    /// <summary>
    /// Marks a ushort field as a blackboard key (an inspector helper).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class BlackboardKeyAttribute : Attribute
    {
    }
}

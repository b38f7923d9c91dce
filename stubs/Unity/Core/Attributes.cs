// Stand-in for the Unity engine: the attributes the serializer and AddComponent read.
using System;

namespace UnityEngine
{
    /// <summary>Serialize this private field.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>Serialize this field by reference: it stays null until set, and Instantiate deep-copies the object it holds.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeReference : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    /// <summary>AddComponent adds the named component first when the GameObject has none.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
            this.requiredComponent = requiredComponent;
        }

        internal Type requiredComponent { get; }
    }

    /// <summary>AddComponent refuses a second component of this type on one GameObject.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute
    {
    }
}

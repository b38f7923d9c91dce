// Replaces the outside Atomic framework: the attributes that mark keyed members, sections and type tags.
using System;

namespace Atomic.Objects
{
    /// <summary>
    /// Exposes a field or property of an atomic object (or of one of its sections) under a key.
    /// nonNull only documents whether the member is expected to hold a value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class GetAttribute : Attribute
    {
        public string Key { get; }

        public GetAttribute(string key, bool nonNull = true)
        {
            Key = key;
        }
    }

    /// <summary>
    /// Marks a field whose object's [Get] members and [Is] tags belong to the owning atomic object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SectionAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class IsAttribute : Attribute
    {
        public string[] Types { get; }

        public IsAttribute(params string[] types)
        {
            Types = types;
        }
    }
}

// Replaces the outside Atomic framework: a component exposing its [Get] members and [Is] tags, sections included.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Atomic.Objects
{
    public class AtomicObject : AtomicEntity
    {
        private const BindingFlags MemberFlags =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private Dictionary<string, KeyValuePair<object, MemberInfo>> members;
        private HashSet<string> types;

        /// <summary>
        /// Registers the [Get] fields and properties of this class chain and of every [Section] reached from it,
        /// and the [Is] tags of those classes. Values are read at look-up time, so members assigned after this
        /// call are seen.
        /// </summary>
        public virtual void Compose()
        {
            Build();
        }

        public override bool Is(string type)
        {
            if (types == null)
            {
                Build();
            }

            return types.Contains(type);
        }

        public override T Get<T>(string key)
        {
            return TryGet(key, out T value) ? value : default;
        }

        public override bool TryGet<T>(string key, out T value)
        {
            if (members == null)
            {
                Build();
            }

            if (members.TryGetValue(key, out var member) && ReadMember(member.Key, member.Value) is T result)
            {
                value = result;
                return true;
            }

            value = default;
            return false;
        }

        /// <summary>
        /// Also run on the first look-up of an object that was never composed.
        /// </summary>
        private void Build()
        {
            members = new Dictionary<string, KeyValuePair<object, MemberInfo>>();
            types = new HashSet<string>();
            Register(this, new HashSet<object>(ReferenceEqualityComparer.Instance));
        }

        private void Register(object holder, HashSet<object> visited)
        {
            if (holder == null || !visited.Add(holder))
            {
                return;
            }

            var type = holder.GetType();
            foreach (var isAttribute in type.GetCustomAttributes<IsAttribute>(true))
            {
                types.UnionWith(isAttribute.Types);
            }

            for (; type != null && type != typeof(AtomicObject); type = type.BaseType)
            {
                foreach (var member in type.GetMembers(MemberFlags))
                {
                    if (!(member is FieldInfo) && !(member is PropertyInfo))
                    {
                        continue;
                    }

                    var getAttribute = member.GetCustomAttribute<GetAttribute>();
                    if (getAttribute != null)
                    {
                        members[getAttribute.Key] = new KeyValuePair<object, MemberInfo>(holder, member);
                    }

                    if (member is FieldInfo field && field.IsDefined(typeof(SectionAttribute)))
                    {
                        Register(field.GetValue(holder), visited);
                    }
                }
            }
        }

        private static object ReadMember(object holder, MemberInfo member)
        {
            return member is FieldInfo field ? field.GetValue(holder) : ((PropertyInfo)member).GetValue(holder);
        }
    }
}

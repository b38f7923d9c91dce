// Replaces the outside Atomic framework: expressions that combine a live, ordered list of members.
using System;
using System.Collections.Generic;

namespace Atomic.Elements
{
    /// <summary>
    /// Members are kept in append order, duplicates included; every read evaluates the current list.
    /// The list is filled at run time, so it is not serialized.
    /// </summary>
    [Serializable]
    public abstract class AtomicExpression<T> : IAtomicExpression<T>, IAtomicValue<T>
    {
        private readonly List<IAtomicValue<T>> members = new List<IAtomicValue<T>>();

        public T Value => Invoke();

        public void Append(IAtomicValue<T> member)
        {
            members.Add(member);
        }

        /// <summary>
        /// Removes one occurrence of this very instance.
        /// </summary>
        public void Remove(IAtomicValue<T> member)
        {
            int index = members.FindIndex(it => ReferenceEquals(it, member));
            if (index >= 0)
            {
                members.RemoveAt(index);
            }
        }

        public T Invoke()
        {
            return Invoke(members);
        }

        protected abstract T Invoke(IReadOnlyList<IAtomicValue<T>> members);
    }

    [Serializable]
    public abstract class AtomicExpression<T, R>
    {
        protected abstract R Invoke(IReadOnlyList<IAtomicFunction<T, R>> members, T args);
    }
}

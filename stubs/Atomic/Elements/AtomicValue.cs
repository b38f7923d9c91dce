// Replaces the outside Atomic framework: a read-only value set in the inspector or by the constructor.
using System;
using UnityEngine;

namespace Atomic.Elements
{
    [Serializable]
    public class AtomicValue<T> : IAtomicValue<T>
    {
        [SerializeField]
        private T value;

        public T Value => value;

        public AtomicValue()
        {
        }

        public AtomicValue(T value)
        {
            this.value = value;
        }
    }
}

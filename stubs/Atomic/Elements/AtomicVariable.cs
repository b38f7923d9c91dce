// Replaces the outside Atomic framework: a read/write value that notifies its subscribers on every write.
using System;
using UnityEngine;

namespace Atomic.Elements
{
    [Serializable]
    public class AtomicVariable<T> : IAtomicVariable<T>, IDisposable
    {
        [SerializeField]
        private T value;

        private Action<T> onChanged;

        /// <summary>
        /// Every write stores the value and notifies all subscribers with it, equal or not.
        /// </summary>
        public T Value
        {
            get => value;
            set
            {
                this.value = value;
                onChanged?.Invoke(value);
            }
        }

        public AtomicVariable()
        {
        }

        public AtomicVariable(T value)
        {
            this.value = value;
        }

        /// <summary>
        /// The handler runs on later writes only; the current value is not replayed.
        /// </summary>
        public void Subscribe(Action<T> handler)
        {
            onChanged += handler;
        }

        /// <summary>
        /// Drops every subscriber; the value stays readable and writable.
        /// </summary>
        public void Dispose()
        {
            onChanged = null;
        }
    }
}

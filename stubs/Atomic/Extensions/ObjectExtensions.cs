// Replaces the outside Atomic framework: helpers on any object (scoped call, wrapping as a value, a live property view).
using System;
using Atomic.Elements;

namespace Atomic.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Runs the block on the receiver at once.
        /// </summary>
        public static void Let<T>(this T it, Action<T> block)
        {
            block(it);
        }

        /// <summary>
        /// Wraps the receiver itself, whatever its type, in a read-only value.
        /// </summary>
        public static IAtomicValue<T> AsValue<T>(this T value)
        {
            return new AtomicValue<T>(value);
        }

        /// <summary>
        /// A variable whose reads and writes go through the getter and setter on the owner every time.
        /// </summary>
        public static IAtomicVariable<R> AsProperty<T, R>(this T owner, Func<T, R> getter, Action<T, R> setter)
        {
            return new AtomicProperty<T, R>(owner, getter, setter);
        }

        private sealed class AtomicProperty<T, R> : IAtomicVariable<R>
        {
            private readonly T owner;
            private readonly Func<T, R> getter;
            private readonly Action<T, R> setter;

            public AtomicProperty(T owner, Func<T, R> getter, Action<T, R> setter)
            {
                this.owner = owner;
                this.getter = getter;
                this.setter = setter;
            }

            public R Value
            {
                get => getter(owner);
                set => setter(owner, value);
            }
        }
    }
}

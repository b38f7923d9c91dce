// Replaces the outside Atomic framework: an action that runs a composed delegate.
using System;

namespace Atomic.Elements
{
    [Serializable]
    public class AtomicAction : IAtomicAction
    {
        private Action action;

        public void Compose(Action action)
        {
            this.action = action;
        }

        public void Invoke()
        {
            action?.Invoke();
        }
    }

    [Serializable]
    public class AtomicAction<T> : IAtomicAction<T>
    {
        private Action<T> action;

        public void Compose(Action<T> action)
        {
            this.action = action;
        }

        public void Invoke(T args)
        {
            action?.Invoke(args);
        }
    }
}

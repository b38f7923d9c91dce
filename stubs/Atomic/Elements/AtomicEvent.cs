// Replaces the outside Atomic framework: multicast events that are also actions (Invoke raises them).
using System;

namespace Atomic.Elements
{
    [Serializable]
    public class AtomicEvent : IAtomicEvent, IDisposable
    {
        private Action onEvent;

        public void Subscribe(Action action)
        {
            onEvent += action;
        }

        public void Unsubscribe(Action action)
        {
            onEvent -= action;
        }

        public void Invoke()
        {
            onEvent?.Invoke();
        }

        public void Dispose()
        {
            onEvent = null;
        }
    }

    [Serializable]
    public class AtomicEvent<T> : IAtomicEvent<T>, IDisposable
    {
        private Action<T> onEvent;

        public void Subscribe(Action<T> action)
        {
            onEvent += action;
        }

        public void Unsubscribe(Action<T> action)
        {
            onEvent -= action;
        }

        public void Invoke(T args)
        {
            onEvent?.Invoke(args);
        }

        public void Dispose()
        {
            onEvent = null;
        }
    }
}

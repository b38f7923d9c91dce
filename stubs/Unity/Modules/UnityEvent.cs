// Stand-in for the Unity engine: UnityEvent and UnityAction (listeners kept and called in order).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// The listeners are runtime ones, kept out of serialization: a scene's listeners are what the host adds through
    /// AddListener, and a clone made by Instantiate starts without them.
    /// </summary>
    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] private List<UnityAction> _listeners;

        public void AddListener(UnityAction call)
        {
            (_listeners ??= new List<UnityAction>()).Add(call);
        }

        public void Invoke()
        {
            if (_listeners == null)
            {
                return;
            }

            foreach (UnityAction listener in _listeners.ToArray())
            {
                listener();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] private List<UnityAction<T0>> _listeners;

        public void AddListener(UnityAction<T0> call)
        {
            (_listeners ??= new List<UnityAction<T0>>()).Add(call);
        }

        public void Invoke(T0 arg0)
        {
            if (_listeners == null)
            {
                return;
            }

            foreach (UnityAction<T0> listener in _listeners.ToArray())
            {
                listener(arg0);
            }
        }
    }
}

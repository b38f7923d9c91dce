/*
 * Counts down a TimeDown during fixed updates and, once it reports finished, invokes the callback
 * set through ICompletableEffect with this effect as the argument.
 */
using System;
using Atomic.Behaviours;
using Plugins.SystemExt;
using Atomic.Extensions;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Engine
{
    [Serializable]
    public sealed class TimeDownMechanicEffect : ICompletableEffect, IFixedUpdate
    {
        [SerializeField] private TimeDown timeDown;

        private Action<IEffect> _callback;

        public void Apply(AtomicBehaviour obj)
        {
            obj.AddLogic(this);
        }

        public void Discard(AtomicBehaviour obj)
        {
            obj.RemoveLogic(this);
        }

        void ICompletableEffect.SetCallback(Action<IEffect> callback) => _callback = callback;

        void IFixedUpdate.OnFixedUpdate(float deltaTime)
        {
            // Ticking happens in fixed steps, so the countdown follows physics time. The
            // null-conditional call lets the effect run even without a callback.
            timeDown.Tick(deltaTime);

            if (timeDown.IsFinished())
            {
                _callback?.Invoke(this);
            }
        }
    }
}

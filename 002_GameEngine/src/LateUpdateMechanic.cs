/*
 * Adapts a delegate that takes a float to ILateUpdate, calling it with the delta time on each
 * late-update tick.
 */
using Atomic.Behaviours;
using System;

namespace Game.Engine
{
    public sealed class LateUpdateMechanic : ILateUpdate
    {
        private readonly Action<float> action;

        public LateUpdateMechanic(Action<float> action) => this.action = action;

        public void OnLateUpdate(float deltaTime) => action.Invoke(deltaTime);
    }
}

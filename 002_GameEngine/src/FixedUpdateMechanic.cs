/*
 * Adapts a delegate that takes a float to IFixedUpdate, calling it with the delta time on each
 * fixed-update tick.
 */
using Atomic.Behaviours;
using System;

namespace Game.Engine
{
    public sealed class FixedUpdateMechanic : IFixedUpdate
    {
        private readonly Action<float> action;

        public FixedUpdateMechanic(Action<float> action) => this.action = action;

        public void OnFixedUpdate(float deltaTime) => action.Invoke(deltaTime);
    }
}

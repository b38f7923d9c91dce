/*
 * Adapts a delegate that takes a float to IUpdate, calling it with the delta time on each update
 * tick.
 */
using Atomic.Behaviours;
using System;

namespace Game.Engine
{
    public sealed class UpdateMechanic : IUpdate
    {
        private readonly Action<float> action;

        public UpdateMechanic(Action<float> action) => this.action = action;

        public void OnUpdate(float deltaTime) => action.Invoke(deltaTime);
    }
}

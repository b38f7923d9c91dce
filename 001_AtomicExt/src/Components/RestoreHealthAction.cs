/*
 * Heals a living Health by a non-negative amount and reports the requested amount through an
 * optional restore event.
 */
using System;
using Atomic.Elements;

namespace AtomicExt.Components
{
    [Serializable]
    public sealed class RestoreHealthAction : IAtomicAction<int>
    {
        private Health _health;
        private IAtomicEvent<int> _restoreEvent;

        public void Compose(Health health, IAtomicEvent<int> restoreEvent)
        {
            _health = health;
            _restoreEvent = restoreEvent;
        }

        public void Invoke(int value)
        {
            if (value < 0)
            {
                return;
            }

            if (_health.IsAlive() == false)
            {
                return;
            }

            // The event carries the requested value, not what clamping allowed: at 95 of 100,
            // restoring 20 reports 20.
            _health.AddHealth(value);
            _restoreEvent?.Invoke(value);
        }
    }
}

/*
 * Tracks an integer ammo count and exposes it through composed Atomic elements: two predicates for
 * empty and non-empty, and an action that spends one round. Compose must run before any of these
 * are invoked, because it installs their bodies. Spending never takes the count below zero, and
 * the change event fires only when the stored count actually changes.
 */
using System;
using Atomic.Elements;
using Atomic.Extensions;
using UnityEngine;

namespace Plugins.PhysicEngine
{
    [Serializable]
    public sealed class AmmoComponent : IDisposable
    {
        public AtomicAction useAction;
        public AtomicVariable<int> capacity;
        public AtomicFunction<bool> empty;
        public AtomicFunction<bool> notEmpty;
        public AtomicEvent capacityChangedEvent;

        public void Compose()
        {
            empty.Compose(() => capacity.Value <= 0);
            notEmpty.Compose(() => capacity.Value > 0);
            // Example: capacity 1 becomes 0 and the event fires; capacity 0 gives -1, which is
            // clamped back to 0, so nothing is stored and no event fires.
            useAction.Compose(() =>
            {
                var value = capacity.Value;
                value--;
                if (value < 0)
                {
                    value = 0;
                }

                if (capacity.Value != value)
                {
                    capacity.Value = value;
                    capacityChangedEvent?.Invoke();
                }
            });
        }

        public void Dispose()
        {
            capacityChangedEvent.Dispose();
        }
    }
}

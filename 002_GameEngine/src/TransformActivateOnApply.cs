/*
 * Activates the GameObject of the object's Transform when applied. Discard leaves the active state
 * untouched, so the object stays on after the effect ends.
 */
using System;
using Atomic.Behaviours;
using UnityEngine;
using Atomic.Extensions;

namespace Game.Engine
{
    [Serializable]
    public sealed class TransformActivateOnApply : IEffect
    {
        private Transform _transform;

        public void Apply(AtomicBehaviour obj)
        {
            _transform = obj.Get<Transform>("Transform");
            _transform.gameObject.SetActive(true);
        }

        public void Discard(AtomicBehaviour obj)
        {
        }
    }
}

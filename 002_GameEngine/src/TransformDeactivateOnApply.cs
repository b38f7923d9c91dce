/*
 * Deactivates the GameObject of the object's Transform when applied and does nothing on Discard,
 * so the object stays hidden after the effect ends.
 */
using System;
using Atomic.Behaviours;
using UnityEngine;
using Atomic.Extensions;

namespace Game.Engine
{
    [Serializable]
    public sealed class TransformDeactivateOnApply : IEffect
    {
        private Transform _transform;

        public void Apply(AtomicBehaviour obj)
        {
            _transform = obj.Get<Transform>("Transform");
            _transform.gameObject.SetActive(false);
        }

        public void Discard(AtomicBehaviour obj)
        {
        }
    }
}

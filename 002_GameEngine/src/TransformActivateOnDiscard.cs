/*
 * Stores the object's Transform on Apply without changing anything, then activates its GameObject
 * on Discard, so the object turns on when the effect ends.
 */
using System;
using UnityEngine;
using Atomic.Behaviours;
using Atomic.Extensions;

namespace Game.Engine
{
    [Serializable]
    public sealed class TransformActivateOnDiscard : IEffect
    {
        private Transform _transform;

        public void Apply(AtomicBehaviour obj)
        {
            _transform = obj.Get<Transform>("Transform");
        }

        public void Discard(AtomicBehaviour obj) => _transform.gameObject.SetActive(true);
    }
}

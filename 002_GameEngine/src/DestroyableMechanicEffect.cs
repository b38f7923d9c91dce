/*
 * Effect whose Apply does nothing and whose Discard destroys the GameObject assigned in the
 * inspector, so that object lives until the effect ends.
 */
using System;
using Atomic.Behaviours;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class DestroyableMechanicEffect : IEffect
    {
        [SerializeField] private GameObject gameObject;
        
        public void Apply(AtomicBehaviour obj)
        {
        }

        public void Discard(AtomicBehaviour obj)
        {
            GameObject.Destroy(gameObject);
        }
    }
}

/*
 * Swaps the material of the object's SkinnedMeshRenderer for the configured one on Apply, and puts
 * back the material captured at Apply on Discard.
 */
using System;
using Atomic.Behaviours;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class SkinnedMeshRenderMechanicEffect : IEffect
    {
        [SerializeField] private Material material;

        private Material _savedMaterial;

        public void Apply(AtomicBehaviour obj)
        {
            // The material is saved before being replaced so that Discard can restore it.
            _savedMaterial = obj.Get<SkinnedMeshRenderer>("SkinnedMeshRenderer").material;
            obj.Get<SkinnedMeshRenderer>("SkinnedMeshRenderer").material = material;
        }

        public void Discard(AtomicBehaviour obj) =>
            obj.Get<SkinnedMeshRenderer>("SkinnedMeshRenderer").material = _savedMaterial;
    }
}

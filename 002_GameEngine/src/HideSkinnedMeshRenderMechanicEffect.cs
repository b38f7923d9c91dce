/*
 * Hides the object's "SkinnedMeshRenderer" by deactivating its GameObject on Apply and reactivates
 * it on Discard, reading the entry without any presence check.
 */
using System;
using Atomic.Behaviours;
using Atomic.Objects;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class HideSkinnedMeshRenderMechanicEffect : IEffect
    {
        public void Apply(AtomicBehaviour obj)
        {
            obj.Get<SkinnedMeshRenderer>("SkinnedMeshRenderer").gameObject.SetActive(false);
        }

        public void Discard(AtomicBehaviour obj)
        {
            obj.Get<SkinnedMeshRenderer>("SkinnedMeshRenderer").gameObject.SetActive(true);
        }
    }
}

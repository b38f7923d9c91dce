/*
 * Effect asset that swaps the target's SkinnedMeshRenderer material: Apply assigns applyMaterial,
 * and Discard assigns discardMaterial instead of restoring the previous one.
 */
using Atomic.Behaviours;
using Atomic.Elements;
using Atomic.Objects;
using UnityEngine;
using UnityEngine.Serialization;

namespace Game.Engine
{
    [CreateAssetMenu(fileName = "SkinnedMeshRenderEffect", menuName = "Config/Game Engine/Effects/New SkinnedMeshRenderEffect")]
    public sealed class SkinnedMeshRenderEffect : ScriptableEffect
    {
        [SerializeField] private Material applyMaterial;
        [SerializeField] private Material discardMaterial;

        public override void Apply(AtomicBehaviour obj)
        {
             // Uses Get, unlike the TryGet lookups elsewhere, so there is no branch for a target
             // lacking the "SkinnedMeshRenderer" entry.
             var skinnedMeshRenderer = obj.Get<SkinnedMeshRenderer>($"SkinnedMeshRenderer");
             skinnedMeshRenderer.material = applyMaterial;
        }

        public override void Discard(AtomicBehaviour obj)
        {
            var skinnedMeshRenderer = obj.Get<SkinnedMeshRenderer>($"SkinnedMeshRenderer");
            // Any material set between Apply and Discard is overwritten here.
            skinnedMeshRenderer.material = discardMaterial;
        }
    }
}

/*
 * Applies one CompositeEffect prefab instance to a target AtomicBehaviour through the
 * EffectManager that the target exposes under the key "EffectManager". Start applies the effect
 * when applyOnStart is set, and DiscardEffect unregisters the instance and forgets it.
 */
using Atomic.Behaviours;
using UnityEngine;

namespace Game.Engine
{
    public sealed class CompositePrefabEffector : MonoBehaviour
    {
        [SerializeField] AtomicBehaviour target;
        [SerializeField] private bool applyOnStart = true;
        [SerializeField] private CompositeEffect effectPrefab;
        private IEffect _effectObject;

        void Start()
        {
            if (applyOnStart)
            {
                ApplyEffect();
            }
        }

        public void ApplyEffect()
        {
            // Does nothing when the target is unset, has no manager, or an instance already
            // exists, so repeated calls still leave one instance.
            if (target != null 
                && target.TryGet<EffectManager>($"EffectManager", out var effectManager)
                && _effectObject == null)
            {
                var targetTransform = target.transform;
                // Parented to the target at its position and rotation.
                _effectObject = Instantiate(effectPrefab, targetTransform.position, targetTransform.rotation, targetTransform);
                effectManager.ApplyEffect(_effectObject);
            }
        }

        public void DiscardEffect()
        {
            // If the manager lookup fails, the field stays set, and later ApplyEffect calls are
            // skipped.
            if (target != null 
                && target.TryGet<EffectManager>($"EffectManager", out var effectManager)
                && _effectObject != null)
            {
                effectManager.DiscardEffect(_effectObject);
                _effectObject = null;
            }
        }
    }
}

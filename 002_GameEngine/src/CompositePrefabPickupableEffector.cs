/*
 * On trigger entry by an AtomicBehaviour that exposes an "EffectManager", spawns a CompositeEffect
 * instance under that object and applies it, then optionally hides or destroys the pickup.
 */
using Atomic.Behaviours;
using UnityEngine;
using UnityEngine.Serialization;

namespace Game.Engine
{
    public sealed class CompositePrefabPickupableEffector : MonoBehaviour
    {
        [SerializeField] private CompositeEffect effectPrefab;
        [SerializeField] private bool hideOnApply;
        [SerializeField] private bool destroyOnApply;

        void OnTriggerEnter(Collider col)
        {
            // Only the entering collider's own GameObject is checked; colliders without an
            // AtomicBehaviour are ignored.
            var atomicBehaviour = col.GetComponent<AtomicBehaviour>();
            if (atomicBehaviour != null
                && atomicBehaviour.TryGet<EffectManager>($"EffectManager", out var effectManager))
            {
                var targetTransform = atomicBehaviour.transform;
                // The instance is not stored, so this component cannot discard it later.
                var effectObject = Instantiate(effectPrefab, targetTransform.position, targetTransform.rotation, targetTransform);
                effectManager.ApplyEffect(effectObject);
                
                // With both flags false the pickup stays active and applies a fresh instance on
                // every entry; with both true it is deactivated and then destroyed.
                if (hideOnApply)
                {
                    gameObject.SetActive(false);
                }

                if (destroyOnApply)
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}

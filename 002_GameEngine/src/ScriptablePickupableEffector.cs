/*
 * On trigger entry by an AtomicBehaviour that exposes an "EffectManager", applies a copy of a
 * ScriptableEffect asset through that manager, then optionally hides or destroys the pickup.
 */
using Atomic.Behaviours;
using UnityEngine;
using UnityEngine.Serialization;

namespace Game.Engine
{
    public sealed class ScriptablePickupableEffector : MonoBehaviour
    {
        [SerializeField] private ScriptableEffect effect;
        [SerializeField] private bool hideOnApply;
        [SerializeField] private bool destroyOnApply;

        void OnTriggerEnter(Collider col)
        {
            var atomicBehaviour = col.GetComponent<AtomicBehaviour>();
            if (atomicBehaviour != null
                && atomicBehaviour.TryGet<EffectManager>($"EffectManager", out var effectManager))
            {
                // Instantiate clones the ScriptableObject, so each pickup hands the manager its
                // own copy, and changing that copy leaves the shared asset untouched.
                effectManager.ApplyEffect(Instantiate(effect));
                
                // With both flags false the pickup stays active and applies again on every entry.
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

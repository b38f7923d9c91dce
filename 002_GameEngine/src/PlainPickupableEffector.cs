/*
 * On trigger entry by an AtomicBehaviour that exposes an "EffectManager", applies a serialized
 * IEffect through that manager, then optionally hides or destroys the pickup.
 */
using Atomic.Behaviours;
using UnityEngine;
using UnityEngine.Serialization;

namespace Game.Engine
{
    public sealed class PlainPickupableEffector : MonoBehaviour
    {
        /// <summary>
        /// One reference-serialized object shared by every application.
        /// </summary>
        [SerializeReference] private IEffect effect;
        [SerializeField] private bool hideOnApply;
        [SerializeField] private bool destroyOnApply;

        void OnTriggerEnter(Collider col)
        {
            var atomicBehaviour = col.GetComponent<AtomicBehaviour>();
            if (atomicBehaviour != null
                && atomicBehaviour.TryGet<EffectManager>($"EffectManager", out var effectManager))
            {
                // Every manager receives the same effect object, unlike the scriptable pickup,
                // which passes a copy; nothing here discards it.
                effectManager.ApplyEffect(effect);
                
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

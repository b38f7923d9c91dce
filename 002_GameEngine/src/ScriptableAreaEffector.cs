/*
 * Applies a ScriptableEffect directly to any AtomicBehaviour that enters the trigger and discards
 * it when that behaviour exits, without going through an EffectManager.
 */
using Atomic.Behaviours;
using UnityEngine;
using UnityEngine.Serialization;

namespace Game.Engine
{
    public sealed class ScriptableAreaEffector : MonoBehaviour
    {
        [SerializeField] ScriptableEffect effect;

        void OnTriggerEnter(Collider col)
        {
            var atomicBehaviour = col.GetComponent<AtomicBehaviour>();
            if (atomicBehaviour != null)
            {
                // Every entry calls Apply, so overlapping colliders of one object apply the effect
                // more than once.
                effect.Apply(atomicBehaviour);
            }
        }

        void OnTriggerExit(Collider col)
        {
            var atomicBehaviour = col.GetComponent<AtomicBehaviour>();
            if (atomicBehaviour != null)
            {
                // Paired with entry, so the effect lasts only while the object is inside.
                effect.Discard(atomicBehaviour);
            }
        }
    }
}

/*
 * Paired teleport pads: when a physics-motor character enters this trigger, it is placed at the
 * target pad's point with that point's rotation. Before moving, the target is marked as
 * teleporting, so that the arrival inside the target's trigger is ignored once instead of sending
 * the character straight back. Every trigger entry then clears this pad's own flag. A pad with no
 * target, or an incoming object without the TypeIsPhysicMotor type or a PhysicMotor, only clears
 * the flag.
 */
using Atomic.Extensions;
using Atomic.Objects;
using UnityEngine;

namespace Plugins.PhysicEngine.Env
{
    [DisallowMultipleComponent]
    public class AtomicTeleportMechanism: MonoBehaviour
    {
        [SerializeField] 
        private Transform transformTeleportPoint;

        [SerializeField] 
        private AtomicTeleportMechanism targetAtomicTeleportMechanism;
        
        [HideInInspector]
        public bool isTeleporting;

        private void Awake()
        {
            
        }

        private void OnTriggerEnter(Collider other)
        {
            if (!isTeleporting && targetAtomicTeleportMechanism != null)
            {
                var atomicObject = other.GetComponent<AtomicObject>();
                if (atomicObject && atomicObject.Is("TypeIsPhysicMotor"))
                {
                    if (atomicObject.TryGet<global::PhysicEngine.PhysicMotor>("PhysicMotor", out var physicMotor))
                    {
                        // The flag must be set before the move, because the move can trigger the
                        // target's OnTriggerEnter, which checks it.
                        targetAtomicTeleportMechanism.isTeleporting = true;
                        targetAtomicTeleportMechanism.transformTeleportPoint.Let(it =>
                        {
                            // Moves the character through the motor rather than the transform, so
                            // the physics motor's own position and rotation are updated.
                            physicMotor.SetPositionAndRotation(it.position, it.rotation);
                        });
                    }
                }
            }
            
            // Runs on every entry, including the skipped arrival, so the pad works normally for
            // the next real entry.
            isTeleporting = false;
        }
    }
}

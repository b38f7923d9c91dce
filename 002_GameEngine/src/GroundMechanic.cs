/*
 * Tracks whether something lies within a set length straight below a position, and reports
 * changes. Compose builds a downward PhysicRayCastMechanic that writes into private hit variables.
 * Each GroundCast call casts, then sets the shared grounded flag and raises the ground event only
 * on a change. A change is detected by comparing the hit collider's physic material with the one
 * stored on the previous call. Compose must run before GroundCast.
 */
using Atomic.Elements;
using Plugins.SystemExt;
using UnityEngine;

namespace Game.Engine
{
    public class GroundMechanic
    {
        private PhysicRayCastMechanic _physicRayCastMechanic;

        private IAtomicVariable<bool> _isRayCasted;

        private IAtomicVariable<RaycastHit> _rayCastHit;

        private IAtomicVariable<bool> _isGrounded;

        private IAtomicEvent<bool, RaycastHit> _groundEvent;

        private bool _oldRayCasted;

        private PhysicMaterial _oldPhysicMaterial;

        public void Compose(IAtomicValue<Vector3> position, IAtomicValue<float> rayCastLength,
            IAtomicVariable<bool> isGrounded, IAtomicEvent<bool, RaycastHit> groundEvent, DebugData debugData)
        {
            _isRayCasted = new AtomicVariable<bool>();
            _rayCastHit = new AtomicVariable<RaycastHit>();

            _physicRayCastMechanic = new PhysicRayCastMechanic();
            _physicRayCastMechanic.Compose(
                position, new AtomicValue<Vector3>(Vector3.down),
                rayCastLength,
                _isRayCasted, _rayCastHit,
                debugData
            );

            _isGrounded = isGrounded;
            _groundEvent = groundEvent;
        }

        public void GroundCast()
        {
            _physicRayCastMechanic.PhysicsRayCast();

            if (_isRayCasted.Value)
            {
                // A hit counts as landing only when its material differs from the stored one.
                // Moving between colliders with the same material raises nothing, and after a miss
                // (stored null) a hit on a collider with no material raises nothing either.
                if (_rayCastHit.Value.collider.sharedMaterial != _oldPhysicMaterial)
                {
                    _isGrounded.Value = true;

                    _groundEvent?.Invoke(_isRayCasted.Value, _rayCastHit.Value);

                    if (_physicRayCastMechanic.debugData is {isDebugging: true})
                    {
                        Debug.Log("Grounded");
                    }
                }


                _oldPhysicMaterial = _rayCastHit.Value.collider.sharedMaterial;
            }
            else
            {
                // A miss reports falling only if the last hit had a material; the stored null then
                // stops repeats.
                if (_oldPhysicMaterial)
                {
                    _isGrounded.Value = false;

                    _groundEvent?.Invoke(false, _physicRayCastMechanic.rayCastHitEmpty);

                    if (_physicRayCastMechanic.debugData is {isDebugging: true})
                    {
                        Debug.Log("Falling");
                    }
                }

                _oldPhysicMaterial = null;
            }
        }
    }
}

/*
 * Keeps a shared variable set to the physic material under the character and raises an event when
 * it changes. On each update while the controller reports grounded, it casts from the transform
 * along the given direction for the given length. On a hit, the collider's material is stored if
 * it differs from the current one. A miss, or being off the ground, clears the stored material to
 * null. The event carries the new value, including null, and fires only on change.
 */
using Atomic.Behaviours;
using Atomic.Elements;
using UnityEngine;

namespace Game.Engine
{
    public class PhysicMaterialDetectorMechanic : IUpdate
    {
        private readonly Transform _transform;
        private readonly IAtomicValue<bool> _isControllerGrounded;
        private readonly IAtomicValue<Vector3> _detectDirection;
        private readonly IAtomicValue<float> _detectLength;
        private readonly IAtomicVariable<PhysicMaterial> _currentMaterial;
        private readonly IAtomicEvent<PhysicMaterial> _changedMaterialEvent;

        public PhysicMaterialDetectorMechanic(
            Transform transform,
            IAtomicValue<bool> isControllerGrounded,
            IAtomicValue<Vector3> detectDirection,
            IAtomicValue<float> detectLength,
            IAtomicVariable<PhysicMaterial> currentMaterial,
            IAtomicEvent<PhysicMaterial> changedMaterialEvent
        )
        {
            _transform = transform;
            _isControllerGrounded = isControllerGrounded;
            _detectDirection = detectDirection;
            _detectLength = detectLength;
            _currentMaterial = currentMaterial;
            _changedMaterialEvent = changedMaterialEvent;
        }

        public void OnUpdate(float deltaTime)
        {
            if (_isControllerGrounded.Value)
            {
                if (Physics.Raycast(_transform.position, _detectDirection.Value * _detectLength.Value,
                    out RaycastHit result, _detectLength.Value))
                {
                    // A hit on a collider with no material while null is stored counts as no
                    // change.
                    if (_currentMaterial.Value != result.collider.sharedMaterial)
                    {
                        _currentMaterial.Value = result.collider.sharedMaterial;
                        _changedMaterialEvent?.Invoke(_currentMaterial.Value);
                    }
                }
                else
                {
                    // The material is cleared only when one is set, so repeated misses raise no
                    // event; the same holds below while airborne.
                    if (_currentMaterial.Value)
                    {
                        _currentMaterial.Value = null;
                        _changedMaterialEvent?.Invoke(_currentMaterial.Value);
                    }
                }
            }
            else
            {
                if (_currentMaterial.Value)
                {
                    _currentMaterial.Value = null;
                    _changedMaterialEvent?.Invoke(_currentMaterial.Value);
                }
            }
        }
    }
}

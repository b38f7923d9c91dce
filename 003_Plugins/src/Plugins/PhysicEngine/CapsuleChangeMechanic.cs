/*
 * Restores a character's capsule to its default size once the changed size is no longer required,
 * but only if the default capsule fits. Each after-update call with _isChanged true and
 * _shouldBeChange false tries the default dimensions and tests for overlaps. If nothing overlaps,
 * it keeps the default size and clears _isChanged; otherwise it puts the changed size back and
 * tries again on the next call.
 */
using Atomic.Elements;
using PhysicEngine;
using UnityEngine;

namespace Plugins.PhysicEngine
{
    public class CapsuleChangeMechanic
    {
        /// <summary>
        /// A reused buffer for overlap hits; only the returned count is read, so eight slots are
        /// enough to detect whether any overlap exists.
        /// </summary>
        private readonly Collider[] _probedColliders = new Collider[8];

        private readonly IAtomicValue<float> _capsuleHeight;
        private readonly IAtomicValue<float> _capsuleRadius;
        private readonly IAtomicVariable<bool> _isChanged;
        private readonly PhysicMotor _physicMotor;
        private readonly IAtomicVariable<bool> _shouldBeChange;
        private readonly IAtomicValue<float> _defaultCapsuleHeight;
        private readonly IAtomicValue<float> _defaultCapsuleRadius;

        public CapsuleChangeMechanic(PhysicMotor physicMotor, IAtomicVariable<bool> shouldBeChange,
            IAtomicVariable<bool> isChanged, IAtomicValue<float> defaultCapsuleRadius,
            IAtomicValue<float> defaultCapsuleHeight, IAtomicValue<float> capsuleRadius,
            IAtomicValue<float> capsuleHeight)
        {
            _physicMotor = physicMotor;
            _shouldBeChange = shouldBeChange;
            _isChanged = isChanged;
            _defaultCapsuleRadius = defaultCapsuleRadius;
            _defaultCapsuleHeight = defaultCapsuleHeight;
            _capsuleRadius = capsuleRadius;
            _capsuleHeight = capsuleHeight;
        }

        public void PhysicMotorAfterCharacterUpdate(float deltaTime)
        {
            if (_isChanged.Value && !_shouldBeChange.Value)
            {
                // The capsule center offset is half the height, so a default height of 2 gives an
                // offset of 1.
                _physicMotor.SetCapsuleDimensions(
                    _defaultCapsuleRadius.Value,
                    _defaultCapsuleHeight.Value,
                    _defaultCapsuleHeight.Value * 0.5f);

                // Tests the default capsule at the motor's transient pose against its collidable
                // layers, ignoring trigger colliders.
                var numColliders = _physicMotor.CharacterOverlap(
                    _physicMotor.TransientPosition,
                    _physicMotor.TransientRotation,
                    _probedColliders,
                    _physicMotor.CollidableLayers,
                    QueryTriggerInteraction.Ignore,
                    0f);
                if (numColliders > 0)
                {
                    // Something occupies the default volume, such as a low ceiling, so the changed
                    // size goes back and _isChanged stays true for the next attempt.
                    _physicMotor.SetCapsuleDimensions(
                        _capsuleRadius.Value,
                        _capsuleHeight.Value,
                        _capsuleHeight.Value * 0.5f);
                    return;
                }

                _isChanged.Value = false;
            }
        }
    }
}

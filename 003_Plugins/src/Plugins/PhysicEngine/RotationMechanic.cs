/*
 * Turns the character toward rotateDirection, or, when there is no direction, eases its up axis
 * back toward world up. Both cases use a smoothing factor that does not depend on frame rate.
 */
using Atomic.Elements;
using PhysicEngine;
using UnityEngine;

namespace Plugins.PhysicEngine
{
    public class RotationMechanic
    {
        private readonly PhysicMotor _physicMotor;
        private readonly IAtomicValue<Vector3> _gravity;
        private readonly IAtomicValue<Vector3> _rotateDirection;
        private readonly IAtomicValue<float> _rotateSharpness;

        public RotationMechanic(PhysicMotor physicMotor, IAtomicValue<Vector3> gravity,
            IAtomicValue<Vector3> rotateDirection,
            IAtomicValue<float> rotateSharpness)
        {
            _physicMotor = physicMotor;
            _gravity = gravity;
            _rotateDirection = rotateDirection;
            _rotateSharpness = rotateSharpness;
        }

        public void PhysicMotorUpdateRotation(ref Quaternion currentRotation, float deltaTime)
        {
            var currentUp = currentRotation * Vector3.up;
            if (_rotateDirection.Value.sqrMagnitude > 0f && _rotateSharpness.Value > 0f)
            {
                // The factor is 1 - exp(-sharpness * dt): with sharpness 10 and dt 0.02 it is
                // about 0.18 of the remaining angle per step. It gives the same result over time
                // at any frame rate.
                var smoothedLookInputDirection = Vector3
                    .Slerp(_physicMotor.CharacterForward, _rotateDirection.Value,
                        1f - Mathf.Exp(-_rotateSharpness.Value * deltaTime)).normalized;
                currentRotation = Quaternion.LookRotation(smoothedLookInputDirection, _physicMotor.CharacterUp);
            }
            else
            {
                // This branch also runs when sharpness is 0, and a sharpness of 0 gives a factor
                // of 0, so the rotation stays unchanged.
                var targetUp = Vector3.Slerp(currentUp, Vector3.up,
                    1f - Mathf.Exp(-_rotateSharpness.Value * deltaTime));
                currentRotation = Quaternion.FromToRotation(currentUp, targetUp) * currentRotation;
            }
        }
    }
}

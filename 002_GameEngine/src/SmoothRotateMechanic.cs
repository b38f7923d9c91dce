/*
 * Each frame, rotates a held quaternion variable part of the way toward the look rotation of a
 * direction. The permission, direction and speed values are read on every call, so changes to them
 * take effect on the next update.
 */
using Atomic.Behaviours;
using Atomic.Elements;
using UnityEngine;

namespace Game.Engine
{
    public sealed class SmoothRotateMechanic : IUpdate, ILogic
    {
        private readonly IAtomicValue<bool> _canRotate;
        private readonly IAtomicVariable<Quaternion> _rotateRotation;
        private readonly IAtomicValue<Vector3> _rotateDirection;
        private readonly IAtomicVariable<float> _rotateSpeed;
        
        public SmoothRotateMechanic
        (
            IAtomicValue<bool> canRotate,
            IAtomicVariable<Quaternion> rotateRotation,
            IAtomicValue<Vector3> rotateDirection,
            IAtomicVariable<float> rotateSpeed
        )
        {
            _canRotate = canRotate;
            _rotateRotation = rotateRotation;
            _rotateDirection = rotateDirection;
            _rotateSpeed = rotateSpeed;
        }
        
        public void OnUpdate(float deltaTime)
        {
            SmoothRotate(deltaTime);
        }

        public void SmoothRotate(float deltaTime)
        {
            // Skipped when rotation is not allowed or the direction is zero, which leaves the
            // rotation unchanged.
            if (!_canRotate.Value) return;

            var direction = _rotateDirection.Value;
            if (direction == Vector3.zero)
            {
                return;
            }
            
            var targetRotation = Quaternion.LookRotation(direction, Vector3.up);
            // Example: a speed of 10 and deltaTime of 0.016 cover 16% of the remaining angle this
            // frame. Quaternion.Slerp clamps the fraction to 1, so very high speeds snap straight
            // to the target.
            var lerpValue = _rotateSpeed.Value * deltaTime;
            _rotateRotation.Value = Quaternion.Slerp(_rotateRotation.Value, targetRotation, lerpValue);
        }
    }
}

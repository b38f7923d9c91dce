/*
 * Rocks an object around two world axes through its position, with each axis swinging back and
 * forth independently up to about its max angle. Apply picks a random starting direction for the
 * first axis and the opposite direction for the second, then hands itself to AddLogic.
 */
using System;
using Atomic.Behaviours;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class TransformWaterRolling : IUpdate, IEffect
    {
        [SerializeField] private Vector3 rotateDirectionX = Vector3.right;
        [SerializeField] private Vector3 rotateDirectionZ = Vector3.forward;
        [SerializeField] private float rotateSpeedX = 1;
        [SerializeField] private float rotateSpeedZ = 1;
        [SerializeField] private float maxAngleX = 1;
        [SerializeField] private float maxAngleZ = 1;

        private Transform _transform;
        private float _currentAngleX;
        private float _currentAngleZ;
        private int _flipX = 1;
        private int _flipZ = -1;

        public void Apply(AtomicBehaviour obj)
        {
            _transform = obj.Get<Transform>("Transform");
            // Random.Range with ints excludes the upper bound, so this yields 0 or 1, and 0 is
            // then mapped to -1.
            _flipX    = UnityEngine.Random.Range(0, 2);
            if (_flipX == 0)
            {
                _flipX = -1;
            }
            _flipZ = -1 * _flipX;
            
            obj.AddLogic(this);
        }

        public void Discard(AtomicBehaviour obj) => obj.RemoveLogic(this);

        public void OnUpdate(float deltaTime)
        {
            var angleStepX = _flipX * rotateSpeedX * deltaTime;
            _currentAngleX += angleStepX;
            // The direction flips after the step that crosses the limit. Example: with maxAngleX
            // 1, speed 1 and 0.3-second steps, the angle goes 0.3, 0.6, 0.9, 1.2 and then turns
            // back.
            if (Mathf.Abs(_currentAngleX) > maxAngleX)
            {
                _flipX *= -1;
            }
            
            var angleStepZ = _flipZ * rotateSpeedZ * deltaTime;
            _currentAngleZ += angleStepZ;
            if (Mathf.Abs(_currentAngleZ) > maxAngleZ)
            {
                _flipZ *= -1;
            }
            _transform.RotateAround(_transform.position, rotateDirectionX, angleStepX);
            _transform.RotateAround(_transform.position, rotateDirectionZ, angleStepZ);
        }
    }
}

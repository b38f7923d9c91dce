/*
 * Rotates an object about rotateDirection at rotateSpeed degrees per second until the accumulated
 * angle passes rotateAngleLimit. It then optionally reports completion through the callback set
 * via ICompletableEffect. Apply resets the angle and hands itself to AddLogic.
 */
using System;
using Atomic.Behaviours;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class TransformRotateAngleLimitEffect : ICompletableEffect, IUpdate
    {
        [SerializeField] private Vector3 rotateDirection = Vector3.up;
        [SerializeField] private float rotateAngleLimit = 90;
        [SerializeField] private float rotateSpeed = 1;
        [SerializeField] private bool discardAllEffectOnFinish = true;

        private Transform _transform;
        private float _currentAngle;
        private Action<IEffect> _callback;

        void ICompletableEffect.SetCallback(Action<IEffect> callback) => _callback = callback;

        public void Apply(AtomicBehaviour obj)
        {
            _transform = obj.Get<Transform>("Transform");
            _currentAngle = 0;
            
            obj.AddLogic(this);
        }

        public void Discard(AtomicBehaviour obj) => obj.RemoveLogic(this);

        public void OnUpdate(float deltaTime)
        {
            var angleStep = rotateSpeed * deltaTime;
            // Absolute steps let a negative speed turn the other way while still counting toward
            // the limit. The step that would exceed the limit is not applied, so with limit 90,
            // speed 40 and 1-second steps, the object turns 80 degrees.
            _currentAngle += Mathf.Abs(angleStep);
            if (_currentAngle <= rotateAngleLimit)
            {
                _transform.Rotate(rotateDirection, angleStep);
            }
            else
            {
                if (discardAllEffectOnFinish)
                {
                    _callback.Invoke(this);
                }
            }
        }
    }
}

/*
 * Rotates an object about rotateDirection at rotateSpeed degrees per second on each update while
 * the effect is applied.
 */
using System;
using Atomic.Behaviours;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class TransformRotateEffect : IEffect, IUpdate
    {
        [SerializeField] private Vector3 rotateDirection = Vector3.up;
        [SerializeField] private float rotateSpeed = 1;

        private Transform _transform;

        public void Apply(AtomicBehaviour obj)
        {
            _transform = obj.Get<Transform>("Transform");
            obj.AddLogic(this);
        }

        public void Discard(AtomicBehaviour obj) => obj.RemoveLogic(this);

        public void OnUpdate(float deltaTime)
        {
            // Transform.Rotate with an axis works in local space by default, unlike RotateAround.
            _transform.Rotate(rotateDirection, rotateSpeed * deltaTime);
        }
    }
}

/*
 * Spins an object about an axis through its own position at rotateSpeed degrees per second while
 * the effect is applied.
 */
using System;
using Atomic.Behaviours;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class TransformRotateAroundEffect : IEffect, IUpdate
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
            // Pivoting on its own position keeps the object in place, and the axis is taken in
            // world space.
            _transform.RotateAround(_transform.position, rotateDirection, rotateSpeed * deltaTime);
        }
    }
}

/*
 * Moves an object back and forth along moveDirection in world space, reversing each time it gets
 * farther than maxDistance from its Apply position.
 */
using System;
using Atomic.Behaviours;
using Atomic.Extensions;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class TransformMoveLoopEffect : IEffect, IUpdate
    {
        [SerializeField] private Vector3 moveDirection = Vector3.up;
        [SerializeField] private float   moveSpeed = 1;
        [SerializeField] private float   maxDistance = 1;

        private Transform _transform;
        private Vector3   savePosition;
        private float _flip = 1;

        public void Apply(AtomicBehaviour obj)
        {
            _transform = obj.Get<Transform>("Transform");
            savePosition = _transform.position;
            obj.AddLogic(this);
        }

        public void Discard(AtomicBehaviour obj) => obj.RemoveLogic(this);

        public void OnUpdate(float deltaTime)
        {
            var translation = _flip * moveDirection * moveSpeed * deltaTime;
            _transform.position += translation;
            
            var distance = Vector3.Distance(_transform.position, savePosition);
            // The reversal happens after the step that crosses the limit, so turn points lie
            // slightly beyond maxDistance. On the return leg the object passes the start and
            // continues to maxDistance on the opposite side, so it swings symmetrically around the
            // start.
            if (distance > maxDistance)
            {
                _flip *= -1;
            }
        }
    }
}

/*
 * Moves an object in world space along its MoveDirection value at a fixed speed for as long as the
 * effect is applied, with no end point.
 */
using System;
using Atomic.Behaviours;
using Atomic.Elements;
using Atomic.Extensions;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class LineMoverEffect : IEffect, IUpdate
    {
        [SerializeField] private float speed = 5;
        private          IAtomicValue<Vector3> _moveDirection;
        private          Transform             _transform;

        public void Apply(AtomicBehaviour obj)
        {
            _moveDirection = obj.GetValue<Vector3>("MoveDirection");
            _transform     = obj.Get<Transform>("Transform");

            obj.AddLogic(this);
        }

        public void Discard(AtomicBehaviour obj) => obj.RemoveLogic(this);

        public void OnUpdate(float deltaTime)
        {
            // The direction is re-read on every update, so changes to MoveDirection steer the
            // motion, and its length scales the speed.
            _transform.position += _moveDirection.Value * speed * deltaTime;
        }
    }
}

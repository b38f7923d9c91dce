/*
 * Pushes an object along its MoveDirection with a speed that decays each frame. Apply resets the
 * speed and registers the effect. Every update writes the scaled direction into Motion and
 * subtracts the friction step, and at zero speed MoveDirection is cleared.
 */
using System;
using Atomic.Behaviours;
using Atomic.Elements;
using Atomic.Extensions;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class LineFrictionMotionEffect : IEffect, IUpdate, ILogic
    {
        [SerializeField]
        private float speed = 5f;

        [SerializeField]
        private float frictionUpdate = 0.1f;

        private IAtomicVariable<Vector3> _moveDirection;
        private IAtomicVariable<Vector3> _motion;

        private float _multiplier;
        
        public void Apply(AtomicBehaviour obj)
        {
            _multiplier = speed;
            _moveDirection = obj.GetVariable<Vector3>("MoveDirection");
            _motion = obj.GetVariable<Vector3>("Motion");
            obj.AddLogic(this);
        }

        public void Discard(AtomicBehaviour obj)
        {
            obj.RemoveLogic(this);
        }

        public void OnUpdate(float deltaTime)
        {
            _motion.Value = _moveDirection.Value * _multiplier * deltaTime;
            // Friction is subtracted per frame, not per second; with speed 5 and step 0.1 the push
            // lasts about 50 frames.
            _multiplier -= frictionUpdate;

            if (_multiplier <= 0f)
            {
                _multiplier = 0f;
                _moveDirection.Value = Vector3.zero;
            }
        }
    }
}

/*
 * Advances a position variable on each update by the normalized direction times speed times frame
 * time, unless the can-move flag is false.
 */
using Atomic.Behaviours;
using Atomic.Elements;
using UnityEngine;

namespace AtomicExt.Components
{
    public sealed class TransformMoveDirectionMechanic : IUpdate, ILogic
    {
        private readonly IAtomicValue<bool> _canMoving;
        private readonly IAtomicValue<float> _moveSpeed;
        private readonly IAtomicValue<Vector3> _moveDirection;
        private readonly IAtomicVariable<Vector3> _movePosition;

        public TransformMoveDirectionMechanic(IAtomicValue<bool> canMoving, IAtomicVariable<Vector3> movePosition,
            IAtomicValue<Vector3> moveDirection, IAtomicValue<float> moveSpeed)
        {
            _canMoving = canMoving;
            _movePosition = movePosition;
            _moveSpeed = moveSpeed;
            _moveDirection = moveDirection;
        }

        public void OnUpdate(float deltaTime)
        {
            if (!_canMoving.Value)
            {
                return;
            }

            // Normalizing makes the direction's length irrelevant: speed 2 and deltaTime 0.5 move
            // one unit whether the direction is (1,0,0) or (5,0,0), and a zero direction leaves
            // the position unchanged.
            _movePosition.Value += _moveDirection.Value.normalized * (_moveSpeed.Value * deltaTime);
        }
    }
}

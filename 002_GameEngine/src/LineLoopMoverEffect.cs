/*
 * Moves an object back and forth in world space between two points laid along its MoveDirection
 * value, around its position at Apply time. Apply computes both endpoints once, snaps the object
 * onto the starting one and hands itself to AddLogic. Each OnUpdate then steps toward the current
 * target and swaps targets on arrival. Discard calls RemoveLogic and can put the object back where
 * it stood before Apply.
 */
using System;
using Atomic.Behaviours;
using Atomic.Elements;
using Atomic.Extensions;
using Plugins.SystemExt;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class LineLoopMoverEffect : IEffect, IUpdate
    {
        [SerializeField] private float speed = 5;
        /// <summary>
        /// Offsets are multiples of the move direction, not distances: with direction (2,0,0) and
        /// offsets -1 and 1, the endpoints lie 2 units either side of the start.
        /// </summary>
        [SerializeField] private float localOffsetA = -1;
        [SerializeField] private float localOffsetB = 1;
        [SerializeField] private bool startOffsetA = true;
        [SerializeField] private DebugData debugData;
        [SerializeField] private bool savePositionOnStart;

        private IAtomicValue<Vector3> _moveDirection;
        private Transform _transform;
        private Vector3 _currentMoveDirection;
        private Vector3 _offsetA;
        private Vector3 _offsetB;
        private Vector3 _target;
        private Vector3 _savePositionOnStart;

        public void Apply(AtomicBehaviour obj)
        {
            _moveDirection = obj.GetValue<Vector3>("MoveDirection");
            _transform     = obj.Get<Transform>("Transform");

            if (savePositionOnStart)
            {
                _savePositionOnStart = _transform.position;
            }

            // The direction is read only here, so later changes to MoveDirection do not move the
            // endpoints.
            _currentMoveDirection = _moveDirection.Value;
            var originalPoint = _transform.position;

            _offsetA = originalPoint + _currentMoveDirection * localOffsetA;
            _offsetB = originalPoint + _currentMoveDirection * localOffsetB;

            if (startOffsetA)
            {
                _transform.position = _offsetA;
                _target             = _offsetB;
            }
            else
            {
                _transform.position = _offsetB;
                _target             = _offsetA;
            }

            obj.AddLogic(this);
        }

        public void Discard(AtomicBehaviour obj)
        {
            if (savePositionOnStart)
            {
                _transform.position = _savePositionOnStart;
            }

            obj.RemoveLogic(this);
        }

        public Vector3 GetNextTarget() => _target;

        public void OnUpdate(float deltaTime)
        {
            _transform.position = Vector3.MoveTowards(_transform.position, _target, speed * deltaTime);

            // Within 0.05 of the target counts as arrival. Flipping startOffsetA makes it name the
            // endpoint just reached, so the target becomes the other end.
            if (Vector3.Distance(_target, _transform.position) < 0.05f)
            {
                startOffsetA = !startOffsetA;

                if (startOffsetA)
                {
                    _target = _offsetB;
                }
                else
                {
                    _target = _offsetA;
                }
            }

            if (debugData.isDebugging)
            {
                Debug.DrawLine(_offsetA, _offsetB, debugData.debugColor, debugData.debugDuration);
            }
        }
    }
}

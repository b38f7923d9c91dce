/*
 * Produces the same back-and-forth motion as the world-space looping mover, but every position
 * read and write uses localPosition, so the endpoints stay fixed relative to the parent and move
 * with it. Apply lays the endpoints along MoveDirection around the local position at that moment,
 * snaps onto the starting one and hands itself to AddLogic. OnUpdate walks toward the target and
 * swaps ends on arrival. Discard can restore the local position saved at Apply before calling
 * RemoveLogic.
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
    public sealed class LocalLineLoopMoverEffect : IEffect, IUpdate
    {
        [SerializeField] private float speed = 5;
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
                _savePositionOnStart = _transform.localPosition;
            }

            _currentMoveDirection = _moveDirection.Value;
            var originalPoint = _transform.localPosition;

            // MoveDirection is used here as a local-space direction scaled by the offsets: with
            // direction (0,1,0) and offsets -1 and 1, the ends sit one unit below and one unit
            // above the start.
            _offsetA = originalPoint + _currentMoveDirection * localOffsetA;
            _offsetB = originalPoint + _currentMoveDirection * localOffsetB;

            if (startOffsetA)
            {
                _transform.localPosition = _offsetA;
                _target                  = _offsetB;
            }
            else
            {
                _transform.localPosition = _offsetB;
                _target                  = _offsetA;
            }

            obj.AddLogic(this);
        }

        public void Discard(AtomicBehaviour obj)
        {
            if (savePositionOnStart)
            {
                _transform.localPosition = _savePositionOnStart;
            }

            obj.RemoveLogic(this);
        }

        public Vector3 GetNextTarget() => _target;

        public void OnUpdate(float deltaTime)
        {
            _transform.localPosition = Vector3.MoveTowards(_transform.localPosition, _target, speed * deltaTime);

            // Within 0.05 of the target counts as arrival. Toggling startOffsetA and choosing the
            // opposite end makes the motion ping-pong.
            if (Vector3.Distance(_target, _transform.localPosition) < 0.05f)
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

/*
 * Slides a door between two points. toggleAction starts a move or reverses one already running,
 * and OnUpdate moves the transform toward the point opposite its current state, optionally
 * spinning it, until it arrives. _isClosed holds the state the door left from, and _inAction marks
 * a move in progress. On arrival the state flips, the transform snaps to the point and its stored
 * angles, and one of closedEvent or openedEvent fires. IsOpened and IsClosed both read false
 * during a move.
 */
using System;
using Atomic.Behaviours;
using Atomic.Elements;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class DoorMoveComponent : IUpdate, ILogic, IDisposable
    {
        [SerializeField] private AtomicValue<float> moveSpeed = new(1f);
        [SerializeField] private AtomicValue<float> stoppingDistance = new(0.01f);
        [SerializeField] private AtomicVariable<bool> _isClosed = new(true);

        [SerializeField] AtomicValue<Vector3> rotateAxis = new(Vector3.back);
        [SerializeField] AtomicValue<float> rotateSpeed = new(10f);
        
        private Transform _transform;

        [SerializeField] private AtomicValue<Transform> closedPoint;
        [SerializeField] private AtomicValue<Transform> openedPoint;
        public AtomicAction toggleAction;
        public AtomicFunction<bool> IsOpened;
        public AtomicFunction<bool> IsClosed;
        
        [SerializeField] private AtomicVariable<bool> _inAction;
        
        public AtomicEvent openedEvent;
        public AtomicEvent closedEvent;

        [SerializeField] private AtomicValue<bool> rotateEnabled;
        [SerializeField] private AtomicValue<Vector3> closedAngles;
        [SerializeField] private AtomicValue<Vector3> openedAngles;
        /// <summary>
        /// Spin sign: true turns by positive degrees about rotateAxis and false by negative ones;
        /// it flips on each arrival and each reversal, so the return trip unwinds the turn.
        /// </summary>
        [SerializeField] private AtomicVariable<bool> rotateClockwise;
        
        public void Compose(Transform transform)
        {
            _transform = transform;
            
            IsOpened.Compose(() => !_isClosed.Value && !_inAction.Value);
            IsClosed.Compose(() => _isClosed.Value && !_inAction.Value);

            toggleAction.Compose(() =>
            {
                // A reversal mid-move flips _isClosed, which swaps the target to the point the
                // door came from, and flips the spin sign so it turns back; _inAction stays true.
                if (_inAction.Value) //Revert
                {
                    _isClosed.Value = !_isClosed.Value;
                    rotateClockwise.Value = !rotateClockwise.Value;
                }
                else
                {
                    _inAction.Value = true;
                }
            });
        }

        public void OnUpdate(float deltaTime)
        {
            if (!_inAction.Value) return;

            var doorPosition = _transform.position;

            Vector3 directionToTarget;
            // An open door (_isClosed false) heads for closedPoint, and a closed one heads for
            // openedPoint.
            if (!_isClosed.Value)
            {
                directionToTarget = closedPoint.Value.position - doorPosition;
            }
            else
            {
                directionToTarget = openedPoint.Value.position - doorPosition;
            }

            // Movement stops inside the stopping distance. A step is cut to the remaining distance,
            // so the door lands on the point and arrives on the next frame.
            if (directionToTarget != Vector3.zero && directionToTarget.sqrMagnitude > stoppingDistance.Value * stoppingDistance.Value)
            {
                // At moveSpeed 1 and deltaTime 0.02 the step is 0.02 units; if only 0.015 remain,
                // it is cut to 0.015.
                Vector3 move = directionToTarget.normalized * moveSpeed.Value;
                move *= deltaTime;
                move = Vector3.ClampMagnitude(move, directionToTarget.magnitude);
                _transform.position += move;
                
                if (rotateEnabled.Value)
                {
                    // Rotation happens only on frames that move; degrees per frame are rotateSpeed
                    // times deltaTime, for example 10 * 0.02 = 0.2.
                    _transform.Rotate(rotateAxis.Value, (rotateClockwise.Value ? 1 : -1) * rotateSpeed.Value * deltaTime);
                }
            }
            else
            {
                if (!_isClosed.Value)
                {
                    // Arrival snaps position and local angles to the stored values, so the final
                    // pose doesn't depend on the accumulated per-frame rotation.
                    _transform.position = closedPoint.Value.position;
                    _transform.localEulerAngles = closedAngles.Value;
                }
                else
                {
                    _transform.position = openedPoint.Value.position;
                    _transform.localEulerAngles = openedAngles.Value;
                }
                
                _isClosed.Value = !_isClosed.Value;
                rotateClockwise.Value = !rotateClockwise.Value;
                // _inAction is cleared before the checks below, so IsClosed or IsOpened can read
                // true and the matching event fires.
                _inAction.Value = false;

                if (IsClosed.Value)
                {
                    closedEvent?.Invoke();
                }
                else if (IsOpened.Value)
                {
                    openedEvent?.Invoke();
                }
            }
        }

        public void Dispose()
        {
            closedEvent.Dispose();
            openedEvent.Dispose();
            _inAction.Dispose();
            _isClosed.Dispose();
            rotateClockwise.Dispose();
        }
    }
}

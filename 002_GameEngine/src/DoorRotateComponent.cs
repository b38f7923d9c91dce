/*
 * Swings a door about the Y axis between closedAngle and openedAngle. toggleAction starts a swing
 * or reverses one in progress, and OnUpdate adds or subtracts rotateSpeed times deltaTime on the Y
 * euler angle until it passes the limit. _isClosed holds the state the door left from. Once the
 * limit is passed, the angle is clamped, the state flips, _inAction clears and the matching event
 * fires.
 */
using System;
using Atomic.Behaviours;
using Atomic.Elements;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class DoorRotateComponent : IUpdate, ILogic, IDisposable
    {
        [SerializeField] AtomicValue<Vector3> rotateDirection = new(Vector3.up);
        [SerializeField] AtomicValue<float> rotateSpeed = new(10f);
        [SerializeField] AtomicValue<float> closedAngle = new(0);
        [SerializeField] AtomicValue<float> openedAngle = new(90f);
        
        private Transform _transform;
        [SerializeField] private AtomicVariable<bool> _isClosed = new(true);

        public AtomicAction toggleAction;
        public AtomicFunction<bool> IsOpened;
        public AtomicFunction<bool> IsClosed;
        
        [SerializeField] private AtomicVariable<bool> _inAction;
        
        public AtomicEvent openedEvent;
        public AtomicEvent closedEvent;
        
        public void Compose(Transform transform)
        {
            _transform = transform;
            
            IsOpened.Compose(() => !_isClosed.Value && !_inAction.Value);
            IsClosed.Compose(() => _isClosed.Value && !_inAction.Value);

            toggleAction.Compose(() =>
            {
                // A mid-swing reversal flips only _isClosed, which switches OnUpdate to the other
                // branch on the next frame while _inAction stays true.
                if (_inAction.Value) //Revert
                {
                    _isClosed.Value = !_isClosed.Value;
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

            // Angles are read back from the transform each frame, so the swing continues from
            // wherever the door currently is.
            var angles = _transform.eulerAngles;
            
            if (_isClosed.Value)
            {
                // OPENING
                
                // Y axis rotation
                if (rotateDirection.Value == Vector3.up)
                {
                    // With speed 10 and deltaTime 0.1 the angle gains 1 degree per frame; the
                    // swing ends on the first frame it exceeds openedAngle and is then clamped to
                    // it.
                    angles.y += rotateSpeed.Value * deltaTime;
                    
                    if (angles.y > openedAngle.Value)
                    {
                        angles.y = openedAngle.Value;
            
                        _isClosed.Value = !_isClosed.Value;
                        _inAction.Value = false;

                        if (IsOpened.Value)
                        {
                            openedEvent?.Invoke();
                        }
                    }
                }
            }
            else
            {
                // CLOSING
                
                // Y axis rotation
                if (rotateDirection.Value == Vector3.up)
                {
                    angles.y -= rotateSpeed.Value * deltaTime;
                    
                    if (angles.y < closedAngle.Value)
                    {
                        angles.y = closedAngle.Value;
            
                        // Flipping the state and clearing _inAction first makes IsClosed read true
                        // for the check below.
                        _isClosed.Value = !_isClosed.Value;
                        _inAction.Value = false;
            
                        if (IsClosed.Value)
                        {
                            closedEvent?.Invoke();
                        }
                    }
                }
            }
            
                _transform.eulerAngles = angles;
        }

        public void Dispose()
        {
            closedEvent.Dispose();
            openedEvent.Dispose();
            _inAction.Dispose();
            _isClosed.Dispose();
        }
    }
}

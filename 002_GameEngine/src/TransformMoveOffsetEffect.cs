/*
 * Moves an object at constant speed between two points given as offsets from its position at
 * Apply, in world or local space. OnUpdate heads for point A, or point B when reversed. On arrival
 * it either flips direction to loop, or stops for good and fires onNonLoopFinished. An optional
 * pause follows each arrival, and another precedes the first move. Discard can put the object back
 * at its Apply position.
 */
using System;
using Atomic.Behaviours;
using Atomic.Extensions;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Engine
{
    [Serializable]
    public sealed class TransformMoveOffsetEffect : IEffect, IUpdate
    {
        [SerializeField] private bool useLocalPosition;
        [SerializeField] private Vector3 offsetA = Vector3.zero;
        [SerializeField] private Vector3 offsetB = Vector3.one;
        [SerializeField] private float   moveSpeed = 1;
        [SerializeField] private float   stoppingDistance = 0.05f;
        [SerializeField] private bool    loop = true;
        [SerializeField] private bool    reverse;
        [SerializeField] private bool    restorePositionOnDiscard = true;
        [SerializeField] private float   delayOnReverse;
        [SerializeField] private float   delayOnApply;
        [SerializeField] private UnityEvent onApply;
        [SerializeField] private UnityEvent onNonLoopFinished;

        private          Transform _transform;
        private          Vector3   _originalPoint;
        private          Vector3   _pointA;
        private          Vector3   _pointB;
        /// <summary>
        /// _reverse is the runtime copy of the reverse field, so each Apply restarts from the
        /// inspector setting.
        /// </summary>
        private          bool      _reverse;
        private          float     _delay;
        private          bool      _delayEnabled;
        private          bool      _nonLoopFinished;

        public void Apply(AtomicBehaviour obj)
        {
            _transform = obj.Get<Transform>("Transform");

            // All three points are captured in the space chosen by useLocalPosition, and later
            // comparisons read the position in that same space.
            _transform.Let(it =>
            {
                var position = useLocalPosition ? it.localPosition : it.position;
                _originalPoint = position;
                _pointA        = position + offsetA;
                _pointB        = position + offsetB;
            });

            _reverse = reverse;
            _nonLoopFinished = false;
            _delayEnabled = false;

            if (delayOnApply > 0)
            {
                _delay        = delayOnApply;
                _delayEnabled = true;
            }
            
            obj.AddLogic(this);
            
            onApply?.Invoke();
        }

        public void Discard(AtomicBehaviour obj)
        {
            if (restorePositionOnDiscard)
            {
                _transform.Let(it =>
                {
                    if (useLocalPosition)
                    {
                        it.localPosition = _originalPoint;
                    }
                    else
                    {
                        it.position = _originalPoint;
                    }
                });
            }

            obj.RemoveLogic(this);
        }

        public void OnUpdate(float deltaTime)
        {
            if (_nonLoopFinished)
            {
                return;
            }

            if (!_delayEnabled)
            {
                var currentPoint = useLocalPosition ? _transform.localPosition : _transform.position;
                // Unreversed motion targets point A first. With the default offsets and reverse
                // false, A equals the start, so arrival fires on the first update.
                var nextPoint = _reverse ? _pointB : _pointA;
                var delta = nextPoint - currentPoint;

                // Comparing squared lengths avoids a square root: with stoppingDistance 0.05,
                // arrival means a squared length of at most 0.0025.
                if (delta.sqrMagnitude <= stoppingDistance * stoppingDistance)
                {
                    if (loop)
                    {
                        _reverse = !_reverse;
                    }
                    else
                    {
                        onNonLoopFinished?.Invoke();
                        _nonLoopFinished = true;
                    }
                    
                    // A positive delayOnReverse pauses movement for that many seconds before the
                    // object heads to the next point.
                    if (delayOnReverse > 0)
                    {
                        _delay        = delayOnReverse;
                        _delayEnabled = true;
                    }

                    // Returning here skips movement on the arrival frame.
                    return;
                }

                // The step length is moveSpeed times deltaTime regardless of the remaining
                // distance. Example: speed 1 with 0.02-second steps moves 0.02 per update, which
                // lands inside the default 0.05 stop radius.
                var translation = delta.normalized * moveSpeed * deltaTime;

                if (useLocalPosition)
                {
                    _transform.localPosition += translation;
                }
                else
                {
                    _transform.position += translation;
                }
            }
            else
            {
                // While paused only the countdown runs, and movement resumes on the update after
                // it reaches zero.
                _delay -= deltaTime;
                
                if (_delay <= 0)
                {
                    _delayEnabled = false;
                }
            }
        }
    }
}

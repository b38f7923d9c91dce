/*
 * Moves a push target back and forth between two points as a two-state switch. pushAction raises
 * pushEvent unless a move is already running, and the event's subscriber sets _inAction. Update
 * then moves the target toward the point for the opposite state until it is within
 * stoppingDistance. At that point it flips pushStateOnOff and raises the on or off event.
 * Activation and deactivation both invoke the same action, so each works as a toggle.
 */
using System;
using Atomic.Elements;
using Atomic.Extensions;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Engine
{
    /// <summary>
    /// Механизм переключения по кнопке на включение или выключеине
    /// *С его помощью можно запустить например рычаг дистрибьютора
    /// </summary>
    public class SwitchPushButtonMechanism : AtomicMechanism
    {
        #region Editor

        [SerializeField]
        private Transform pushTarget;
        
        [SerializeField]
        private Transform pushPointOn;
        
        [SerializeField]
        private Transform pushPointOff;
        
        [SerializeField]
        private bool pushStateOnOff;
        
        [SerializeField]
        private AtomicAction pushAction;

        [SerializeField]
        private AtomicEvent pushEvent;
        
        [SerializeField]
        private float moveSpeed = 1f;

        [SerializeField]
        private float stoppingDistance = 0.01f;
        
        [SerializeField]
        private UnityEvent onStateOn;
        
        [SerializeField]
        private UnityEvent onStateOff;

        #endregion

        private bool _inAction;

        public override void Compose()
        {
            // Presses that arrive while the target is still moving are dropped, not queued.
            pushAction.Compose(() =>
            {
                if (_inAction)
                {
                    return;
                }
                pushEvent?.Invoke();
            });
            pushEvent.Subscribe(() =>
            {
                _inAction = true;
            });

            base.Compose();
        }

        private void Update()
        {
            if (!_inAction)
            {
                return;
            }
            
            // When pushStateOnOff is true the switch is on, so the target heads to pushPointOff;
            // when false it heads to pushPointOn.
            var directionPoint = pushStateOnOff 
                ? pushPointOff.position 
                : pushPointOn.position;

            var currentPoint = pushTarget.position;
            var direction = directionPoint - currentPoint;

            // Comparing squared lengths avoids a square root. With stoppingDistance 0.01, the move
            // ends once the target is within 0.01 units of the point.
            if (direction.sqrMagnitude <= stoppingDistance * stoppingDistance)
            {
                pushStateOnOff = !pushStateOnOff;
                _inAction = false;
                if (pushStateOnOff)
                {
                    onStateOn?.Invoke();
                }
                else
                {
                    onStateOff?.Invoke();
                }

                return;
            }

            // Moves at moveSpeed units per second along the straight line to the point. If one
            // frame's step is longer than the remaining gap, the target passes the point and comes
            // back on later frames.
            pushTarget.position += direction.normalized * moveSpeed * Time.deltaTime;
        }

        /// <summary>
        /// Активация механики
        /// </summary>
        public override void ActivateMechanism()
        {
            pushAction.Invoke();
        }

        /// <summary>
        /// Деактивация механики
        /// </summary>
        public override void DeactivateMechanism()
        {
            pushAction.Invoke();
        }
        
        private void OnDestroy()
        {
            pushEvent.Dispose();
        }
    }
}

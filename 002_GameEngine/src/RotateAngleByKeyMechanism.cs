using System;
using System.Collections;
using System.Collections.Generic;
using Atomic.Elements;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Engine
{
    /// <summary>
    /// Механизм поворота объекта до фиксорованного угла
    /// *При старте можно указать заведомо возможные углы назначения
    /// * можно применить например для разноперых шестерёнок машины
    /// * а в возможном будущем для подбора замка к двери
    /// </summary>
    [DisallowMultipleComponent]
    public class RotateAngleByKeyMechanism : MonoBehaviour
    {
        [SerializeField]
        private Transform target;

        [SerializeField]
        private Vector3 rotateDirection;
        
        [SerializeField]
        private int rotateStep = 1;

        [SerializeField]
        private KeyTargetAngleItem[] targetAngleList;
        
        /// <summary>
        /// Tracked in whole degrees starting from 0, independent of the target's real rotation.
        /// </summary>
        private int _currentAngle = 0;
        
        [SerializeField]
        private UnityEvent onStartRotate;
        
        [SerializeField]
        private UnityEvent onEndRotate;

        private Coroutine _coroutine;

        [Serializable]
        private struct KeyTargetAngleItem
        {
            public int keyValue;
            public int targetAngle;
        }

        public void Start()
        {
            _currentAngle = 0;
        }

        public void RotateByKey(int keyValue)
        {
            for (var i = 0; i < targetAngleList.Length; i++)
            {
                if (targetAngleList[i].keyValue == keyValue)
                {
                    // A new key interrupts a running rotation; it continues from the angle reached
                    // so far.
                    if (_coroutine is not null)
                    {
                        StopCoroutine(_coroutine);    
                    }
                    // Keys missing from targetAngleList are ignored.
                    _coroutine = StartCoroutine(RotateStart(targetAngleList[i].targetAngle));
                    return;
                }
            }
        }

        private IEnumerator RotateStart(int targetAngle)
        {
            onStartRotate?.Invoke();
            
            // Counts up one degree per step, so the object always turns the same way; from 350 to
            // 10 takes 20 steps.
            while (_currentAngle != targetAngle)
            {
                _currentAngle++;
                // At 360 it wraps to 0, so a target of 360 or above, or below 0, is never reached.
                if (_currentAngle >= 360)
                {
                    _currentAngle = 0; //360 градусов = 0 градусов
                }

                // Each counted degree turns the object by rotateStep degrees, so the visual angle
                // equals the count only when rotateStep is 1.
                target.rotation *= Quaternion.AngleAxis(rotateStep, rotateDirection);
                
                // One step per physics tick, so rotation speed follows the fixed timestep, not the
                // frame rate.
                yield return new WaitForFixedUpdate();
            }
            
            onEndRotate?.Invoke();
        }
    }
}

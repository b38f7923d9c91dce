using System;
using Atomic.Elements;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Engine
{
    /// <summary>
    /// Индивидуальный элемент который способен изменять свои значения
    /// С ним можно взаимодействовать персонажу и менять значение по оси координат X или Y и т.д.
    /// </summary>
    [DisallowMultipleComponent]
    public sealed class KeyMechanism : MonoBehaviour
    {
        #region Editor

        [SerializeField]
        private IntRangeData range;
        
        [SerializeField]
        private AtomicFunction<bool> canChange;
        
        [SerializeField]
        private int initKeyValue = 0;
        
        [SerializeField]
        private UnityEvent<int> onChanged;

        #endregion

        /// <summary>
        /// Событие вызывается при изменении значения
        /// </summary>
        public event EventHandler<int> OnChanged;
        
        /// <summary>
        /// Kept within range.min..range.max at all times; Awake clamps the initial value and every
        /// setter clamps again.
        /// </summary>
        private int _keyValue;
        private bool _canChange;

        public int KeyValue
        {
            get => GetKeyValue();
            set => SetKeyValue(value);
        }

        public void Compose()
        {
            // Exposes the private lock flag so other components can read whether the value may
            // change.
            canChange.Compose(() => _canChange);    // Условие, при котором можно менять значения
        }

        private void Awake()
        {
            Compose();
            
            // Example: initKeyValue 7 with range 0..5 starts the key at 5.
            _keyValue = initKeyValue;
            _keyValue = Mathf.Clamp(_keyValue, range.min, range.max);
            
            // Keys start unlocked; LockMechanism locks them once the combination is solved.
            UnLockChange();
        }

        /// <summary>
        /// Получение текущего значения
        /// </summary>
        private int GetKeyValue()
        {
            return _keyValue;
        }

        /// <summary>
        /// Установка нового значения
        /// </summary>
        private void SetKeyValue(int value)
        {
            // While locked, writes are dropped silently, including NextKey and PrevKey.
            if (!_canChange)
            {
                return;
            }
            
            var oldKeyValue = _keyValue;
            _keyValue = Mathf.Clamp(value, range.min, range.max);

            // Events fire only on a real change, so clamping to the same value or setting the
            // current one raises nothing.
            if (oldKeyValue != _keyValue)
            {
                onChanged?.Invoke(_keyValue);

                OnChanged?.Invoke(this, _keyValue);
            }
        }

        /// <summary>
        /// Установка следующего ключа
        /// </summary>
        public void NextKey()
        {
            var newKeyValue = _keyValue + 1;

            // Wraps around: with range 0..3, NextKey from 3 gives 0.
            if (newKeyValue > range.max)
            {
                newKeyValue = range.min;
            }
            
            SetKeyValue(newKeyValue);
        }

        /// <summary>
        /// Установка предыдущего ключа
        /// </summary>
        public void PrevKey()
        {
            var newKeyValue = _keyValue - 1;

            // Wraps around: with range 0..3, PrevKey from 0 gives 3.
            if (newKeyValue < range.min)
            {
                newKeyValue = range.max;
            }
            
            SetKeyValue(newKeyValue);
        }
        
        /// <summary>
        /// Заблокировать возможность изменения
        /// </summary>
        public void LockChange()
        {
            _canChange = false;
        }

        /// <summary>
        /// Разблокировать возможность изменения
        /// </summary>
        public void UnLockChange()
        {
            _canChange = true;
        }
    }
}

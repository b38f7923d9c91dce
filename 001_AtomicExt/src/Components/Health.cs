/*
 * Holds integer current and maximum health and announces changes through events. Compose binds the
 * public atomic functions to read the private fields, and Setup sets both values. Later changes go
 * through SetCurrentHealth or SetMaxHealth, which clamp the value and then raise the matching
 * value event followed by OnStateChanged.
 */
using System;
using Atomic.Elements;
using UnityEngine;

namespace AtomicExt.Components
{
    [Serializable]
    public sealed class Health
    {
        private int _currentHealth;
        private int _maxHealth;

        public AtomicFunction<int> currentHealth;
        public AtomicFunction<int> maxHealth;

        public event Action OnStateChanged;
        public event Action<int> OnCurrentValueChanged;
        public event Action<int> OnMaxValueChanged;

        public void Compose()
        {
            currentHealth.Compose(() => _currentHealth);
            maxHealth.Compose(() => _maxHealth);
        }

        public void Setup(int current, int max)
        {
            _maxHealth = max;
            // Current is clamped into 0..max, so Setup(150, 100) stores 100; max itself is not
            // clamped here.
            _currentHealth = Mathf.Clamp(current, 0, _maxHealth);

            OnMaxValueChanged?.Invoke(_maxHealth);
            OnCurrentValueChanged?.Invoke(_currentHealth);
            OnStateChanged?.Invoke();
        }

        public void SetZero()
        {
            SetCurrentHealth(0);
        }

        public void SetFull()
        {
            SetCurrentHealth(_maxHealth);
        }

        public void AddHealth(int value)
        {
            SetCurrentHealth(_currentHealth + value);
        }

        public void RemoveHealth(int value)
        {
            SetCurrentHealth(_currentHealth - value);
        }

        public void AddMaxHealth(int value)
        {
            SetMaxHealth(_maxHealth + value);
        }

        public void RemoveMaxHealth(int value)
        {
            SetMaxHealth(_maxHealth - value);
        }

        private void SetCurrentHealth(int value)
        {
            // Events fire even when the clamped value equals the old one; with max 100 and current
            // 90, AddHealth(25) stores 100.
            value = Mathf.Clamp(value, 0, _maxHealth);
            _currentHealth = value;

            OnCurrentValueChanged?.Invoke(_currentHealth);
            OnStateChanged?.Invoke();
        }

        private void SetMaxHealth(int value)
        {
            // Max never drops below 1, and a lower max pulls current down with it. At max 100 and
            // current 80, RemoveMaxHealth(50) leaves both at 50, but only the max and state events
            // fire.
            value = Math.Max(1, value);

            if (_currentHealth > value)
            {
                _currentHealth = value;
            }

            _maxHealth = value;

            OnMaxValueChanged?.Invoke(_maxHealth);
            OnStateChanged?.Invoke();
        }

        public bool IsFull()
        {
            return _currentHealth == _maxHealth;
        }

        public bool IsAlive()
        {
            return _currentHealth > 0;
        }

        /// <summary>
        /// Current never goes below 0, so this is always the opposite of IsAlive.
        /// </summary>
        public bool IsDead()
        {
            return _currentHealth == 0;
        }
    }
}

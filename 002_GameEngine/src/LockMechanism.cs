/*
 * Opens a lock once every configured KeyMechanism holds its matching correct value. Awake composes
 * the two bool functions over one shared _isUnLocked flag, wraps each key's current value in an
 * int function, and computes the starting state. TryUnLockMechanism checks the keys again. On the
 * first success it raises the inspector and C# unlock events and locks every key against further
 * change, so the lock then stays open.
 */
using System;
using System.Collections.Generic;
using Atomic.Elements;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Engine
{
    /// <summary>
    /// Базовый механизм который закрывает и открывает объекты.
    /// Для открытия механизма необходимо активировать все элементы в нужное соотношение.
    /// </summary>
    [DisallowMultipleComponent]
    public sealed class LockMechanism : MonoBehaviour
    {
        #region Editor

        [SerializeField]
        private KeyItem[] keyItems;

        [SerializeField]
        private AtomicFunction<bool> isLocked;
        
        [SerializeField]
        private AtomicFunction<bool> isUnlocked;

        [SerializeField]
        private UnityEvent onUnLock;

        #endregion

        public event EventHandler<EventArgs> OnUnLock;
        
        /// <summary>
        /// Filled in Awake with one function per key item, in keyItems order; each reads that key's
        /// current value when it is called.
        /// </summary>
        private readonly List<IAtomicFunction<int>> _keyValues = new List<IAtomicFunction<int>>();
        private bool _isUnLocked;
        
        #region Methods
        
        public void Compose()
        {
            isLocked.Compose(() => !_isUnLocked);
            isUnlocked.Compose(() => _isUnLocked);
        }

        private void Awake()
        {
            Compose();
            
            foreach (var keyItem in keyItems)
            {
                var keyValue = new AtomicFunction<int>();
                keyValue.Compose(() => keyItem.KeyMechanism.KeyValue);
                _keyValues.Add(keyValue);
            }

            // If the keys already match in Awake, the lock starts unlocked, and TryUnLockMechanism
            // then returns early without firing events or locking the keys.
            _isUnLocked = IsUnLockedCondition();
        }
        
        /// <summary>
        /// Условие, при котором механизм может открыться
        /// </summary>
        private bool IsUnLockedCondition()
        {
            // Returns false at the first key whose value differs from its correct value. With an
            // empty keyItems array the loop never runs, so the lock counts as open.
            foreach (var keyItem in keyItems)
            {
                if (keyItem.KeyMechanism.KeyValue == keyItem.correctKeyValue)
                {
                    continue;
                }

                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Попытаться открыть
        /// </summary>
        public void TryUnLockMechanism()
        {
            if (isUnlocked.Value)
            {
                return;
            }

            _isUnLocked = IsUnLockedCondition();
            
            if (isUnlocked.Value)
            {
                onUnLock?.Invoke();
                
                OnUnLock?.Invoke(this, EventArgs.Empty);
                
                // Locking each key makes its setter ignore later values, so the matching
                // combination is frozen in place.
                foreach (var item in keyItems)
                {
                    item.KeyMechanism.LockChange();
                }
            }
        }
        
        #endregion
        
        
        #region Engine

        [Serializable]
        private struct KeyItem
        {
            public int correctKeyValue;
            public KeyMechanism KeyMechanism;
        }

        #endregion
    }
}

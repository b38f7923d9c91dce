/*
 * Deals damage over time. Apply works out the total damage, stores the target and registers itself
 * as logic. Each fixed update then counts down a timer; when it expires, one portion of health is
 * removed and the timer resets. When the total runs out, completion is reported through the
 * callback set by SetCallback, and Discard unregisters from the stored target.
 */
using System;
using Atomic.Behaviours;
using Atomic.Objects;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class HealthDamageMechanicEffect : ICompletableEffect, IFixedUpdate, ILogic
    {
        [Header("Таймер, в секундах")]
        [SerializeField]
        private int timeDuration = 1;

        [Header("Размер нанесения урона на каждую частоту")]
        [SerializeField]
        private int frequencyDamage = 1;

        [Header("Частота нанесения урона, в секундах")]
        [SerializeField]
        private int frequency = 1;

        private Action<IEffect> _callback;
        private AtomicBehaviour _target;
        private int _totalDamageVolume;
        private float _currentFrequency;
        private GameObject _gameObject;

        public void Apply(AtomicBehaviour obj)
        {
            _target = obj;
            // Example: damage 2, duration 5, frequency 2 give a total of 5. Ticks at 2, 4 and 6
            // seconds leave 3, 1 and -1, so 6 damage is dealt and the effect completes on the
            // third tick.
            _totalDamageVolume = Mathf.RoundToInt(frequencyDamage * timeDuration / (float)frequency);
            _currentFrequency = frequency;
            _target.AddLogic(this);
        }

        public void Discard(AtomicBehaviour obj)
        {
            _target.RemoveLogic(this);
            _target = null;
        }

        void ICompletableEffect.SetCallback(Action<IEffect> callback)
        {
            _callback = callback;
        }

        void IFixedUpdate.OnFixedUpdate(float deltaTime)
        {
            _currentFrequency -= deltaTime;

            if (_currentFrequency <= 0 && _totalDamageVolume > 0)
            {
                _currentFrequency = frequency;
                _totalDamageVolume -= frequencyDamage;

                if (_target && _target.TryGet("Health", out AtomicExt.Components.Health health))
                {
                    health.RemoveHealth(frequencyDamage);
                }

                if (_totalDamageVolume <= 0)
                {
                    _callback?.Invoke(this);
                }
            }
        }
    }
}

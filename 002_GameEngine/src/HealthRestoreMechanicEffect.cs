/*
 * Restores health over time. Apply computes the total amount, registers this effect as logic on
 * the target and starts the timer at one full period, so the first restore comes one period after
 * Apply. On each expiry the timer restarts, one portion is taken from the total and added to
 * Health if present, and completion is reported through the callback when the total is used up.
 */
using System;
using Atomic.Behaviours;
using Atomic.Objects;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class HealthRestoreMechanicEffect : ICompletableEffect, IFixedUpdate, ILogic
    {
        [Header("Таймер, в секундах")]
        [SerializeField]
        private int timeDuration = 1;

        [Header("Размер восстановления здоровья на каждую частоту")]
        [SerializeField]
        private int frequencyRestore = 1;

        [Header("Частота восстановления здоровья, в секундах")]
        [SerializeField]
        private int frequency = 1;

        private Action<IEffect> _callback;
        private AtomicBehaviour _target;
        private int _totalRestoreVolume;
        private float _currentFrequency;

        public void Apply(AtomicBehaviour obj)
        {
            _target = obj;
            // Example: restore 5, frequency 2, duration 2 gives a total of 5, as one tick two seconds
            // after Apply.
            _totalRestoreVolume = Mathf.RoundToInt(frequencyRestore * timeDuration / (float)frequency);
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

            // Once the total reaches zero or less, this guard stops all further ticks, so the
            // callback fires only once.
            if (_currentFrequency <= 0 && _totalRestoreVolume > 0)
            {
                _currentFrequency = frequency;
                // The total drops even when the target has no Health entry or is destroyed, so the
                // effect still completes on schedule.
                _totalRestoreVolume -= frequencyRestore;

                if (_target && _target.TryGet("Health", out AtomicExt.Components.Health health))
                {
                    health.AddHealth(frequencyRestore);
                }

                if (_totalRestoreVolume <= 0)
                {
                    _callback?.Invoke(this);
                }
            }
        }
    }
}

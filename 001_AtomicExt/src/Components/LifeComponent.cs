/*
 * Bundles a Health with the actions, functions and events that make an atomic object lifeable, and
 * ties death to health reaching zero. Compose must run first. It binds health, starts it at 100 of
 * 100, wires the alive, dead and full checks, composes the restore and take-damage actions, and
 * creates a DeathMechanic. Enable and Disable then subscribe and unsubscribe that mechanic, and
 * Dispose releases the three events.
 */
using System;
using Atomic.Behaviours;
using Atomic.Elements;
using Atomic.Objects;
using AtomicExt;
using AtomicExt.Expression;
using UnityEngine;

namespace AtomicExt.Components
{
    [Serializable]
    [Is("TypeLifeable")]
    public sealed class LifeComponent : IDisposable
    {
        [Get("Health")] public Health health;

        [Get("IsAlive", nonNull: false)]
        public AtomicFunction<bool> isAlive;

        public AtomicFunction<bool> isDead;
        public AtomicFunction<bool> isFull;

        [Space]
        [Get("TakeDamageAction", nonNull: false)]
        public TakeDamageAction takeDamageAction;

        public AtomicEvent<TakeDamageArgs> takeDamageEvent;

        [Get("TakeDamageMultiplyExpression")]
        public FloatMultiplyExpression takeDamageMultiplyExpression;

        [Space]
        [Get("DeathAction", nonNull: false)]
        public AtomicAction deathAction;

        public AtomicEvent deathEvent;

        [Space]
        public RestoreHealthAction restoreAction;

        public AtomicEvent<int> restoreEvent;

        private DeathMechanic _deathMechanic;

        public void Compose()
        {
            health.Compose();
            health.Setup(100, 100);

            isAlive.Compose(() => health.IsAlive());
            isDead.Compose(() => health.IsDead());
            isFull.Compose(() => health.IsFull());

            restoreAction.Compose(health, restoreEvent);
            takeDamageAction.Compose(health, takeDamageMultiplyExpression, takeDamageEvent);

            // Forces death only from a living state; zeroing health raises
            // OnCurrentValueChanged(0), which an enabled DeathMechanic turns into deathEvent.
            deathAction.Compose(() =>
            {
                if (health.IsAlive())
                {
                    health.SetZero();
                }
            });

            // The mechanic is handed deathEvent, not deathAction, so dying raises the event and
            // does not call back into the action.
            _deathMechanic = new DeathMechanic(health, deathEvent);
        }

        public void Enable()
        {
            _deathMechanic.Enable();
        }

        public void Disable()
        {
            _deathMechanic.Disable();
        }

        public void Dispose()
        {
            takeDamageEvent?.Dispose();
            deathEvent?.Dispose();
            restoreEvent?.Dispose();
        }
    }

    public sealed class DeathMechanic : IEnable, ILogic, IDisable
    {
        private readonly Health health;
        private readonly IAtomicAction deathAction;

        public DeathMechanic(Health health, IAtomicAction deathAction)
        {
            this.health = health;
            this.deathAction = deathAction;
        }

        public void Enable()
        {
            this.health.OnCurrentValueChanged += OnCurrentValueChanged;
        }

        public void Disable()
        {
            this.health.OnCurrentValueChanged -= OnCurrentValueChanged;
        }

        /// <summary>
        /// Runs on every current-health change that reports zero or less, so each such change
        /// invokes the death action again.
        /// </summary>
        private void OnCurrentValueChanged(int hitPoints)
        {
            if (hitPoints <= 0)
            {
                this.deathAction?.Invoke();
            }
        }
    }
}

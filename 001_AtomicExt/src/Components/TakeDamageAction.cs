/*
 * Applies positive damage to a living Health after passing it through a shared
 * FloatMultiplyExpression, then forwards the adjusted args to an optional damage action.
 */
using System;
using Atomic.Elements;
using AtomicExt.Expression;
using UnityEngine;

namespace AtomicExt.Components
{
    [Serializable]
    public sealed class TakeDamageAction : IAtomicAction<TakeDamageArgs>
    {
        private Health _health;
        private FloatMultiplyExpression _takeDamageMultiplyExpression;
        private IAtomicAction<TakeDamageArgs> _damageEvent;

        public void Compose(Health health, FloatMultiplyExpression takeDamageMultiplyExpression,
            IAtomicAction<TakeDamageArgs> damageEvent)
        {
            _health = health;
            _takeDamageMultiplyExpression = takeDamageMultiplyExpression;
            _damageEvent = damageEvent;
        }

        public void Invoke(TakeDamageArgs args)
        {
            var damage = args.damage;

            if (damage <= 0)
            {
                return;
            }

            if (_health.IsAlive() == false)
            {
                return;
            }

            // The raw damage is appended as a temporary member, the expression is evaluated and
            // rounded with Mathf.RoundToInt, and the member is then removed so later calls start
            // from the expression's own members.
            var atomicVariable = new AtomicValue<float>(damage);
            _takeDamageMultiplyExpression.Append(atomicVariable);
            var totalDamage = Mathf.RoundToInt(_takeDamageMultiplyExpression.Invoke());
            _takeDamageMultiplyExpression.Remove(atomicVariable);

            if (totalDamage > 0)
            {
                // args is a struct copy, so the adjusted damage reaches only the event and not the
                // caller's value.
                args.damage = totalDamage;
                _health.RemoveHealth(args.damage);
                _damageEvent?.Invoke(args);
            }
        }
    }
}

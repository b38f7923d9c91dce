/*
 * Attaches the serialized armor multiplier, 0.5 by default, to the object's
 * "TakeDamageMultiplyExpression" on Apply and removes that same value on Discard; an object
 * without that expression is left unchanged by both calls.
 */
using System;
using Atomic.Behaviours;
using Atomic.Elements;
using Atomic.Objects;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class ArmorMechanicEffect : IEffect
    {
        [SerializeField]
        private AtomicValue<float> armorMultiplier = new AtomicValue<float>(0.5f);

        public void Apply(AtomicBehaviour obj)
        {
            if (obj.TryGet("TakeDamageMultiplyExpression", out AtomicExt.Expression.FloatMultiplyExpression expression))
            {
                expression.Append(armorMultiplier);
            }
        }

        public void Discard(AtomicBehaviour obj)
        {
            if (obj.TryGet("TakeDamageMultiplyExpression", out AtomicExt.Expression.FloatMultiplyExpression expression))
            {
                expression.Remove(armorMultiplier);
            }
        }
    }
}

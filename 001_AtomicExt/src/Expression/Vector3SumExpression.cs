/*
 * Atomic expression that adds the values of all its Vector3 members component by component and
 * returns zero when there are none; members (1,0,0) and (0,2,0) give (1,2,0).
 */
using System;
using System.Collections.Generic;
using Atomic.Elements;
using Game.Engine;
using UnityEngine;

namespace AtomicExt.Expression
{
    [Serializable]
    public sealed class Vector3SumExpression : AtomicExpression<Vector3>
    {
        protected override Vector3 Invoke(IReadOnlyList<IAtomicValue<Vector3>> members)
        {
            var sum = Vector3.zero;
            for (int i = 0, count = members.Count; i < count; i++)
            {
                var member = members[i];
                sum += member.Value;
            }

            return sum;
        }
    }
}

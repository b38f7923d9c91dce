/*
 * Adds all int members into a single total.
 */
using System.Collections.Generic;
using Atomic.Elements;
using Game.Engine;

namespace AtomicExt.Expression
{
    [System.Serializable]
    public sealed class IntSumExpression : AtomicExpression<int>
    {
        protected override int Invoke(IReadOnlyList<IAtomicValue<int>> members)
        {
            int output = 0;
            for (int i = 0, iCount = members.Count; i < iCount; i++)
            {
                var value = members[i];
                // Addition is unchecked by default in C#, so a total past int.MaxValue wraps to a
                // negative number.
                output += value.Value;
            }

            return output;
        }
    }
}

/*
 * Adds all float members into a single sum.
 */
using System.Collections.Generic;
using Atomic.Elements;
using Game.Engine;

namespace AtomicExt.Expression
{
    [System.Serializable]
    public sealed class FloatSumExpression : AtomicExpression<float>
    {
        protected override float Invoke(IReadOnlyList<IAtomicValue<float>> members)
        {
            // Starting at 0 means an empty list yields 0; for example, members 1.5 and 2 give 3.5.
            float output = 0;
            for (int i = 0, iCount = members.Count; i < iCount; i++)
            {
                var value = members[i];
                output += value.Value;
            }

            return output;
        }
    }
}

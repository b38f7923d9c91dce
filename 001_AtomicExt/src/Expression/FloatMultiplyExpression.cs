/*
 * Multiplies all float members into a single product.
 */
using System.Collections.Generic;
using Atomic.Elements;
using Game.Engine;

namespace AtomicExt.Expression
{
    [System.Serializable]
    public sealed class FloatMultiplyExpression : AtomicExpression<float>
    {
        protected override float Invoke(IReadOnlyList<IAtomicValue<float>> members)
        {
            // An empty list gives 0, not the 1 that the loop would otherwise return.
            if (members.Count == 0) return 0;
            float output = 1;
            for (int i = 0, iCount = members.Count; i < iCount; i++)
            {
                var value = members[i];
                output *= value.Value;
            }

            return output;
        }
    }
}

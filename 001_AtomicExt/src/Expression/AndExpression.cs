/*
 * Reduces boolean members to their logical AND, either from stored values or by calling each
 * function with one shared argument.
 */
using System.Collections.Generic;
using Atomic.Elements;
using Game.Engine;

namespace AtomicExt.Expression
{
    [System.Serializable]
    public sealed class AndExpression : AtomicExpression<bool>
    {
        protected override bool Invoke(IReadOnlyList<IAtomicValue<bool>> members)
        {
            for (int i = 0, iCount = members.Count; i < iCount; i++)
            {
                var atomicCondition = members[i];
                // Returns at the first false member, so later ones are never read; for example,
                // [true, false, true] stops after reading two members.
                if (!atomicCondition.Value) return false;
            }

            // An empty list yields true.
            return true;
        }
    }
    
    [System.Serializable]
    public sealed class AndExpression<T> : AtomicExpression<T, bool>
    {
        protected override bool Invoke(IReadOnlyList<IAtomicFunction<T, bool>> members, T args)
        {
            for (int i = 0, iCount = members.Count; i < iCount; i++)
            {
                var atomicCondition = members[i];
                // Every condition gets the same args, and the first false result skips calling the
                // rest.
                if (!atomicCondition.Invoke(args)) return false;
            }

            return true;
        }
    }
}

/*
 * Derives the current move speed and whether the body may move and is actually moving. baseSpeed
 * feeds the sum expression, which in turn feeds the multiply expression. Speed terms and factors
 * appended to those keyed expressions therefore all shape fullSpeed. Compose must run before the
 * functions are read.
 */
using System;
using Atomic.Elements;
using AtomicExt.Expression;
using Plugins.SystemExt;
using Game.Engine;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class MoveComponent : IDisposable
    {
        [Atomic.Objects.Get("MoveDirection")] public AtomicVariable<Vector3> moveDirection;
        /// <summary>
        /// Example: a base of 3.5, a sum term of 1.5 and a factor of 0.5 give a full speed of (3.5
        /// + 1.5) × 0.5 = 2.5.
        /// </summary>
        public AtomicVariable<float> baseSpeed = new AtomicVariable<float>(3.5f);
        
        public AtomicFunction<bool> canMove;
        public AtomicFunction<bool> isMoving;
        public AtomicFunction<float> fullSpeed;
        public AndExpression moveCondition;
        
        [Atomic.Objects.Get("SpeedMultiplyExpression")] public FloatMultiplyExpression speedMultiplyExpression;
        [Atomic.Objects.Get("SpeedSumExpression")] public FloatSumExpression speedSumExpression;

        public void Compose()
        {
            speedSumExpression.Append(baseSpeed);
            speedMultiplyExpression.Append(speedSumExpression);
            
            fullSpeed.Compose(() =>
            {
                return speedMultiplyExpression.Invoke();
            });
            
            canMove.Compose(() => moveCondition.Invoke());
            isMoving.Compose(() =>
            {
                if (fullSpeed.Invoke() != 0f)
                {
                    // Only the horizontal part counts, so a purely vertical direction is not
                    // moving.
                    if (VectorHelper.CreateXZ(moveDirection.Value.x, moveDirection.Value.z).sqrMagnitude > 0f)
                    {
                        return moveCondition.Invoke();
                    }
                }

                return false;
            });
        }

        public void Dispose()
        {
            moveDirection.Dispose();
            baseSpeed.Dispose();
        }
    }
}

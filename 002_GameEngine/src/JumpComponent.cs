/*
 * Builds the jump height from a chain of expressions and fires jumpEvent with it when the jump is
 * allowed. baseJumpHeight feeds the sum expression, which in turn feeds the multiply expression.
 * Terms appended to those keyed expressions therefore add to or scale the height. Compose must run
 * before jumpAction is used.
 */
using System;
using Atomic.Elements;
using AtomicExt.Expression;
using Game.Engine;

namespace Game.Engine
{
    [Serializable]
    public sealed class JumpComponent : IDisposable
    {
        public AtomicVariable<float> baseJumpHeight;
        
        [Atomic.Objects.Get("JumpAction")] public AtomicAction jumpAction;
        public AndExpression jumpCondition;
        
        [Atomic.Objects.Get("JumpHeightMultiplyExpression")] public FloatMultiplyExpression jumpHeightMultiplyExpression;
        [Atomic.Objects.Get("JumpHeightSumExpression")] public FloatSumExpression jumpHeightSumExpression;
        public AtomicFunction<float> fullJumpHeight;
        public AtomicFunction<bool> canJump;
        
        public AtomicEvent<float> jumpEvent;
        public AtomicEvent jumpEventBegin;
        public AtomicEvent jumpEventEnd;
        
        public void Compose()
        {
            // Example: a base of 1 with a sum term of 0.5 and a multiplier of 2 gives a full
            // height of (1 + 0.5) × 2 = 3.
            jumpHeightSumExpression.Append(baseJumpHeight);
            jumpHeightMultiplyExpression.Append(jumpHeightSumExpression);
            
            fullJumpHeight.Compose(() => jumpHeightMultiplyExpression.Invoke());
            
            canJump.Compose(() => jumpCondition.Invoke());

            jumpAction.Compose(() =>
            {
                if (canJump.Invoke())
                {
                    // Only the height is published; no velocity is computed here.
                    jumpEvent?.Invoke(fullJumpHeight.Value);
                }
            });
        }

        public void Dispose()
        {
            jumpEvent.Dispose();
            jumpEventBegin.Dispose();
            jumpEventEnd.Dispose();
            baseJumpHeight.Dispose();
        }
    }
}

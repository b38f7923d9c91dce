/*
 * Exposes a jump action whose only direct effect is to raise jumpEvent when jumpCondition holds.
 * JumpMechanic receives that event together with the motor, the move direction, the full jump
 * speed and the grace times. It is driven through the two PhysicMotor callbacks below, so Compose
 * must run before the motor calls them.
 */
using System;
using Atomic.Elements;
using Atomic.Objects;
using AtomicExt.Expression;
using PhysicEngine;
using UnityEngine;

namespace Plugins.PhysicEngine
{
    [Serializable]
    public sealed class JumpComponent : IDisposable
    {
        public AtomicValue<bool> enabled = new AtomicValue<bool>(true);
        
        public AtomicValue<float> jumpBaseSpeed = new AtomicValue<float>(4.5f);
        
        public AtomicValue<bool> allowJumpingWhenSliding = new AtomicValue<bool>(true);
        
        public AtomicValue<float> jumpScalableForwardSpeed = new AtomicValue<float>(0f);
        
        public AtomicValue<float> jumpPreGroundingGraceTime = new AtomicValue<float>(0f);
        
        public AtomicValue<float> jumpPostGroundingGraceTime = new AtomicValue<float>(0f);
      
        public AtomicFunction<float> jumpFullSpeed;
        
        public FloatMultiplyExpression jumpSpeedMultiplyExpression;
        
        public FloatSumExpression jumpSpeedSumExpression;
        
        public AndExpression jumpCondition;
        
        [Get("JumpAction", false)]
        public AtomicAction jumpAction;

        public AtomicEvent jumpEvent;

        private JumpMechanic _jumpMechanic;
        
        public void Compose(PhysicMotor physicMotor, IAtomicValue<Vector3> moveDirection)
        {
            // The jump speed is a pipeline: the sum starts with jumpBaseSpeed, the product starts
            // with that sum, and jumpFullSpeed returns the product. Terms appended to either
            // expression elsewhere change the speed the mechanic reads on each call.
            jumpSpeedSumExpression.Append(jumpBaseSpeed);
            
            jumpSpeedMultiplyExpression.Append(jumpSpeedSumExpression);
            
            jumpFullSpeed.Compose(() => jumpSpeedMultiplyExpression.Invoke());
            
            // The condition always includes enabled; further conditions can be appended to the
            // same expression.
            jumpCondition.Append(enabled);
            
            jumpAction.Compose(() =>
            {
                if (!jumpCondition.Invoke())
                {
                    return;
                }
                
                jumpEvent.Invoke();
            });
            
            _jumpMechanic = new JumpMechanic(physicMotor, moveDirection, jumpEvent, allowJumpingWhenSliding, jumpFullSpeed, jumpScalableForwardSpeed, jumpPreGroundingGraceTime, jumpPostGroundingGraceTime);
        }
        
        public void PhysicMotorUpdateVelocity(ref Vector3 currentVelocity, float deltaTime)
        {
            _jumpMechanic.PhysicMotorUpdateVelocity(ref currentVelocity, deltaTime);
        }

        public void PhysicMotorAfterCharacterUpdate(float deltaTime)
        {
            _jumpMechanic.PhysicMotorAfterCharacterUpdate(deltaTime);
        }
        
        public void Dispose()
        {
            // Only jumpEvent is disposed here.
            jumpEvent?.Dispose();
        }
    }
}

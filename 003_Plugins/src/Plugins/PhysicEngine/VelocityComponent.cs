/*
 * Holds the character's movement settings and live velocity readings, and passes the settings to a
 * VelocityMechanic created in Compose. Compose must run before PhysicMotorUpdateVelocity. That
 * method delegates the velocity calculation, then republishes the motor's base velocity as full,
 * horizontal and vertical values.
 */
using System;
using Atomic.Elements;
using Atomic.Extensions;
using Atomic.Objects;
using AtomicExt.Expression;
using PhysicEngine;
using UnityEngine;

namespace Plugins.PhysicEngine
{
    [Serializable]
    public sealed class VelocityComponent : IDisposable
    {
        public AtomicValue<float> capsuleRadius = new AtomicValue<float>(0.3f);
        public AtomicValue<float> capsuleHeight = new AtomicValue<float>(2f);
        public AtomicValue<float> moveSharpness = new AtomicValue<float>(15);
        /// <summary>
        /// Both air values default to 0. With these defaults the mechanic adds no air control,
        /// because the added velocity is zero and planar speed is never below a cap of 0.
        /// </summary>
        public AtomicValue<float> airMaxMoveSpeed = new AtomicValue<float>(0);
        public AtomicValue<float> airAccelerationSpeed = new AtomicValue<float>(0);
        public AtomicValue<float> airDrag = new AtomicValue<float>(0.1f);
        public AtomicValue<Vector3> gravity = new AtomicValue<Vector3>(new Vector3(0, -9.8f, 0));
        [Get("MoveDirection", false)] public AtomicVariable<Vector3> moveDirection;
        public AtomicFunction<float> moveFullSpeed;
        public AtomicVariable<Vector3> velocity;
        public AtomicVariable<float> velocityHorizontal;
        public AtomicVariable<float> velocityVertical;
        [Get("SpeedMultiplyExpression", false)] public FloatMultiplyExpression speedMultiplyExpression;
        [Get("SpeedSumExpression", false)] public FloatSumExpression speedSumExpression;
        public AndExpression velocityCondition;

        private VelocityMechanic _velocityMechanic;
        private PhysicMotor _physicMotor;

        public void Compose(PhysicMotor physicMotor)
        {
            _physicMotor = physicMotor;
            // The capsule center offset is half the height, so the default height of 2 gives 1.
            _physicMotor.SetCapsuleDimensions(capsuleRadius.Value, capsuleHeight.Value, capsuleHeight.Value * .5f);

            // Appends a constant factor of 1, which leaves a product unchanged and gives the
            // expression at least one term.
            speedMultiplyExpression.Append(new AtomicValue<float>(1f));

            _velocityMechanic = new VelocityMechanic(_physicMotor, moveDirection, moveFullSpeed, moveSharpness,
                airMaxMoveSpeed, airAccelerationSpeed,
                airDrag, gravity);
        }

        public void PhysicMotorUpdateVelocity(ref Vector3 currentVelocity, float deltaTime)
        {
            _velocityMechanic.PhysicMotorUpdateVelocity(ref currentVelocity, deltaTime);

            velocity.Value = _physicMotor.BaseVelocity;

            // Horizontal speed ignores world Y, so (3,5,4) gives 5; the vertical value is world Y,
            // not a component along CharacterUp.
            velocityHorizontal.Value = new Vector3(velocity.Value.x, 0f, velocity.Value.z).magnitude;
            velocityVertical.Value = velocity.Value.y;
        }

        public void Dispose()
        {
            velocity.Dispose();
            velocityHorizontal.Dispose();
            velocityVertical.Dispose();
            moveDirection.Dispose();
        }
    }
}

/*
 * Builds a character's movement core from serialized components and binds them all to one
 * PhysicMotor. Compose shares values between the components: the motor's transform, plus gravity
 * and capsule size from velocityComponent. It also shares velocityComponent's moveDirection, which
 * feeds jumping and, when enabled, facing. Ground death-material events trigger the life
 * component's death action. Enable and Disable reach only lifeComponent.
 */
using System;
using Atomic.Behaviours;
using Atomic.Elements;
using Atomic.Extensions;
using Atomic.Objects;
using AtomicExt.Components;
using PhysicEngine;
using UnityEngine;

namespace Plugins.PhysicEngine
{
    [Serializable]
    public sealed class AtomicCharacterCore : IEnable, ILogic, IDisable
    {
        [Section] public TransformComponent transformComponent;
        [Section] public LifeComponent lifeComponent;
        [Section] public GroundComponent groundComponent;
        [Section] public VelocityComponent velocityComponent;
        [Section] public RotationComponent rotationComponent;
        [Section] public CrouchComponent crouchComponent;
        [Section] public JumpComponent jumpComponent;

        private PhysicMotor _physicMotor;

        public void Compose(PhysicMotor physicMotor)
        {
            _physicMotor = physicMotor;

            transformComponent.Compose(_physicMotor.transform);
            lifeComponent.Compose();
            groundComponent.Compose();
            // Every deathMaterialEvent raised by groundComponent invokes lifeComponent.deathAction
            // through a method-group subscription.
            groundComponent.deathMaterialEvent.Subscribe(lifeComponent.deathAction.Invoke);
            velocityComponent.Compose(_physicMotor);
            rotationComponent.Compose(_physicMotor, velocityComponent.gravity);

            // Copies each new move direction into rotateDirection while rotateAsMoveDirection is
            // true, so an input of (1,0,0) turns the character to face +X. While the flag is
            // false, rotation is left to other writers such as input.
            velocityComponent.moveDirection.Subscribe(value =>
            {
                if (rotationComponent.rotateAsMoveDirection.Value)
                    rotationComponent.rotateDirection.Value = value;
            });

            crouchComponent.Compose(_physicMotor, velocityComponent.capsuleRadius, velocityComponent.capsuleHeight);
            jumpComponent.Compose(_physicMotor, velocityComponent.moveDirection);
        }

        public void Enable() => lifeComponent.Enable();

        public void Disable() => lifeComponent.Disable();

        public void Dispose()
        {
            lifeComponent.Dispose();
            jumpComponent.Dispose();
            rotationComponent.Dispose();
            velocityComponent.Dispose();
            groundComponent.Dispose();
            crouchComponent.Dispose();
        }
    }
}

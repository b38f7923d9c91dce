/*
 * Turns the character toward rotateDirection through a RotationMechanic built in Compose from the
 * motor, gravity and rotateSharpness, which defaults to 15. AtomicCharacter reads
 * rotateOnlyOnGround to skip rotation while airborne; rotateAsMoveDirection is not read in this
 * class.
 */
using System;
using Atomic.Elements;
using Atomic.Objects;
using PhysicEngine;
using UnityEngine;

namespace Plugins.PhysicEngine
{
    [Serializable]
    public sealed class RotationComponent : IDisposable
    {
        public AtomicValue< bool > rotateOnlyOnGround = new AtomicValue< bool >(false);
        [Get("RotateDirection", false)]
        public AtomicVariable< Vector3 > rotateDirection;
        public AtomicValue< bool > rotateAsMoveDirection = new AtomicValue< bool >(true);
        
        [SerializeField]
        private AtomicValue< float > rotateSharpness = new AtomicValue< float >(15f);
        
        private RotationMechanic _rotationMechanic;
        
        public void Compose(PhysicMotor physicMotor, IAtomicValue< Vector3 > gravity)
        {
            _rotationMechanic = new RotationMechanic(physicMotor, gravity, rotateDirection, rotateSharpness);
        }
        
        public void PhysicMotorUpdateRotation(ref Quaternion currentRotation, float deltaTime)
        {
            _rotationMechanic.PhysicMotorUpdateRotation(ref currentRotation, deltaTime);
        }
        
        public void Dispose()
        {
            rotateDirection.Dispose();
        }
    }
}

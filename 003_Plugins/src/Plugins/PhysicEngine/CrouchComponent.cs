/*
 * Provides crouch actions for a character: a toggle, an explicit crouch and an explicit uncrouch.
 * All three are gated by crouchCondition, which starts with the enabled flag. shouldBeChange holds
 * the requested state; isChanged holds the applied state, which isCrouching reports and which
 * raises crouchEvent or unCrouchEvent. Crouching resizes the motor capsule at once, and the flags,
 * the default and crouched dimensions and the motor go to a CapsuleChangeMechanic that runs after
 * each character update. Compose must be called before PhysicMotorAfterCharacterUpdate.
 */
using System;
using Atomic.Elements;
using AtomicExt.Expression;
using PhysicEngine;
using UnityEngine;

namespace Plugins.PhysicEngine
{
    [Serializable]
    public sealed class CrouchComponent : IDisposable
    {
        [SerializeField]
        private AtomicValue<bool> enabled = new AtomicValue<bool>(true);
        
        [SerializeField]
        private AtomicValue<float> capsuleRadius = new AtomicValue<float>(0.5f);
        
        [SerializeField]
        private AtomicValue<float> capsuleHeight = new AtomicValue<float>(1f);
        
        public AtomicFunction< bool > isCrouching;
        
        public AndExpression crouchCondition;
        
        public AtomicAction crouchToggleAction;

        public AtomicAction crouchAction;

        public AtomicAction unCrouchAction;

        public AtomicEvent crouchEvent;

        public AtomicEvent unCrouchEvent;
        
        [SerializeField]
        [HideInInspector]
        private AtomicVariable<bool> shouldBeChange;
        
        [SerializeField]
        [HideInInspector]
        private AtomicVariable< bool > isChanged;

        private CapsuleChangeMechanic _capsuleChangeMechanic;
        
        private bool _crouchToggle;
        
        public void Compose(PhysicMotor physicMotor, IAtomicValue< float > defaultCapsuleRadius, IAtomicValue< float > defaultCapsuleHeight)
        {
            crouchCondition.Append(enabled);
            
            isCrouching.Compose(() => isChanged.Value);
            
            crouchToggleAction.Compose(() =>
            {
                if (!crouchCondition.Invoke())
                {
                    return;
                }

                // _crouchToggle is flipped only here, so direct calls to crouchAction or
                // unCrouchAction leave it at its old value; a failed condition leaves it unflipped
                // too.
                _crouchToggle = !_crouchToggle;

                if (_crouchToggle)
                {
                    crouchAction.Invoke();
                }
                else
                {
                    unCrouchAction.Invoke();
                }
            });

            crouchAction.Compose(() =>
            {
                if (!crouchCondition.Invoke())
                {
                    return;
                }
                
                // The request is recorded even when the capsule is already changed, so repeated
                // calls keep shouldBeChange true.
                shouldBeChange.Value = true;

                if (isChanged.Value)
                {
                    return;
                }
                
                // Setting isChanged raises crouchEvent through the subscription below, before the
                // capsule is resized.
                isChanged.Value = true;
                
                // The vertical offset is half the crouched height: with the defaults of radius 0.5
                // and height 1, the call is (0.5, 1, 0.5).
                physicMotor.SetCapsuleDimensions(capsuleRadius.Value, capsuleHeight.Value, capsuleHeight.Value * 0.5f);
            });

            unCrouchAction.Compose(() =>
            {
                if (!crouchCondition.Invoke())
                {
                    return;
                }
                
                // Uncrouching only clears the request; isChanged and the capsule size are left to
                // the CapsuleChangeMechanic, so this action does not raise unCrouchEvent itself.
                shouldBeChange.Value = false;
            });

            _capsuleChangeMechanic = new CapsuleChangeMechanic(physicMotor, shouldBeChange, isChanged, defaultCapsuleRadius, defaultCapsuleHeight, capsuleRadius, capsuleHeight);
            
            // Maps isChanged values to events: true raises crouchEvent and false raises
            // unCrouchEvent.
            isChanged.Subscribe(value =>
            {
                if (value)
                {
                    crouchEvent?.Invoke();
                }
                else
                {
                    unCrouchEvent?.Invoke();
                }
            });
        }

        public void PhysicMotorAfterCharacterUpdate(float deltaTime)
        {
            _capsuleChangeMechanic.PhysicMotorAfterCharacterUpdate(deltaTime);
        }
        
        public void Dispose()
        {
            isChanged.Dispose();

            shouldBeChange.Dispose();

            crouchEvent.Dispose();

            unCrouchEvent.Dispose();
        }
    }
}

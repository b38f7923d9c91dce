/*
 * Joins a PhysicMotor to the character's input, core, anim, fsm and view sections. The class
 * registers itself as the motor's connector, builds the sections, and answers the motor's per-step
 * callbacks by forwarding them to core components. Awake fetches the motor, registers the
 * connector and composes the sections, so it must run before any motor callback. Update drives the
 * base behaviour and then the state machine, and OnDestroy disposes every section. Grounding
 * changes reported by the motor become ground and air events and the isGrounded and groundMaterial
 * values that other components read.
 */
using System;
using System.Collections.Generic;
using Atomic.Behaviours;
using Atomic.Extensions;
using PhysicEngine;
using Atomic.Objects;
using UnityEngine;

namespace Plugins.PhysicEngine
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(PhysicMotor))]
    [Is("TypeIsAtomicCharacter", "TypeIsPhysicMotor")]
    public sealed class AtomicCharacter : AtomicBehaviour, IDisposable, IPhysicMotorConnector
    {
        /// <summary>
        /// Colliders in this list are rejected by IsPhysicMotorColliderValidForCollisions; the list
        /// starts empty.
        /// </summary>
        [HideInInspector]
        public List< Collider > ignoredColliders = new List< Collider >();
        
        /// <summary>
        /// Assigned in Awake from the PhysicMotor that RequireComponent places on the same object.
        /// </summary>
        [Get("PhysicMotor", false)]
        private PhysicMotor _physicMotor;

        public PhysicMotor Motor => _physicMotor;

        [Section]
        public AtomicCharacterInput input;
        
        [Section]
        public AtomicCharacterCore core;
        
        [Section]
        public AtomicCharacterAnim anim;
        
        [Section]
        public AtomicCharacterFsm fsm;
        
        [Section]
        public AtomicCharacterView view;
        
        
        /// <summary>
        /// Order matters: core is built first from the motor, fsm needs core and anim, input needs
        /// core, fsm and anim, and view needs core; base.Compose runs only after every section
        /// exists.
        /// </summary>
        public override void Compose()
        {
            core.Compose(_physicMotor);

            anim.Compose();

            fsm.Compose(core, anim);

            input.Compose(core, fsm, anim);

            view.Compose(core);
            
            base.Compose();
        }

        private void Awake()
        {
            _physicMotor = GetComponent<PhysicMotor>();
            
            // From here on, the motor sends its rotation, velocity, grounding and hit callbacks to
            // this object.
            _physicMotor.physicMotorConnector = this;
            
            Compose();
        }

        private void Update()
        {
            var deltaTime = Time.deltaTime;
            
            // The base update runs before the state machine update within the same frame.
            OnUpdate(deltaTime);

            fsm.OnUpdate(deltaTime);
        }

        private void OnEnable()
        {
            Enable();

            core.Enable();
        }

        private void OnDisable()
        {
            Disable();

            core.Disable();
        }

        public void Dispose()
        {
            core.Dispose();

            anim.Dispose();

            fsm.Dispose();

            input.Dispose();

            view.Dispose();
        }

        private void OnDestroy()
        {
            Dispose();
        }
        
        /// <summary>
        /// This is called when the motor wants to know what its rotation should be right now
        /// </summary>
        public void PhysicMotorUpdateRotation(ref Quaternion currentRotation, float deltaTime)
        {
            // With rotateOnlyOnGround set, currentRotation is passed through untouched while
            // airborne, so the character keeps its facing in the air.
            if (core.rotationComponent.rotateOnlyOnGround.Value)
            {
                if (core.groundComponent.isGrounded.Value)
                {
                    core.rotationComponent.PhysicMotorUpdateRotation(ref currentRotation, deltaTime);
                }
            }
            else
            {
                core.rotationComponent.PhysicMotorUpdateRotation(ref currentRotation, deltaTime);
            }
        }

        /// <summary>
        /// This is called when the motor wants to know what its velocity should be right now
        /// </summary>
        public void PhysicMotorUpdateVelocity(ref Vector3 currentVelocity, float deltaTime)
        {
            // Velocity is computed first and the jump component then adjusts the same vector, so
            // jump changes apply on top of movement velocity.
            core.velocityComponent.PhysicMotorUpdateVelocity(ref currentVelocity, deltaTime);

            core.jumpComponent.PhysicMotorUpdateVelocity(ref currentVelocity, deltaTime);
        }
        
        /// <summary>
        /// (Called before the character begins its movement update)
        /// </summary>
        public void PhysicMotorBeforeCharacterUpdate(float deltaTime)
        {
        }

        /// <summary>
        /// (Called after the character has finished its grounding check)
        /// </summary>
        public void PhysicMotorPostGroundingUpdate(float deltaTime)
        {
            // Only transitions are handled. On landing (stable now, not stable on the previous
            // step) groundEvent fires before isGrounded is set. On leaving the ground airEvent
            // fires, then isGrounded and the ground material are cleared. Steps with no change do
            // nothing.
            if (_physicMotor.GroundingStatus.IsStableOnGround && !_physicMotor.LastGroundingStatus.IsStableOnGround)
            {
                core.groundComponent.groundEvent?.Invoke();
                
                core.groundComponent.isGrounded.Value = true;
            }
            else if (!_physicMotor.GroundingStatus.IsStableOnGround && _physicMotor.LastGroundingStatus.IsStableOnGround)
            {
                core.groundComponent.airEvent?.Invoke();
                
                core.groundComponent.isGrounded.Value = false;
                
                core.groundComponent.groundMaterial.Value = null;
            }
        }
        
        /// <summary>
        /// (Called after the character update loop has completed)
        /// </summary>
        public void PhysicMotorAfterCharacterUpdate(float deltaTime)
        {
            // Crouch capsule handling runs before the jump's after-update step.
            core.crouchComponent.PhysicMotorAfterCharacterUpdate(deltaTime);

            core.jumpComponent.PhysicMotorAfterCharacterUpdate(deltaTime);
        }

        public bool IsPhysicMotorColliderValidForCollisions(Collider coll)
        {
            // Every collider is valid unless it is listed in ignoredColliders; the empty check
            // only skips the search.
            if (ignoredColliders.Count == 0)
            {
                return true;
            }

            if (ignoredColliders.Contains(coll))
            {
                return false;
            }
            return true;
        }

        public void OnPhysicMotorGroundHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref PhysicMotorHitStabilityReportStruct physicMotorHitStabilityReportStruct)
        {
            // The material is written only when it differs from the stored one, so repeated hits
            // on the same surface cause no write.
            if (core.groundComponent.groundMaterial.Value != hitCollider.sharedMaterial)
            {
                core.groundComponent.groundMaterial.Value = hitCollider.sharedMaterial;
            }
        }

        public void OnPhysicMotorMovementHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref PhysicMotorHitStabilityReportStruct physicMotorHitStabilityReportStruct)
        {
        }

        public void PhysicMotorProcessHitStabilityReport(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref PhysicMotorHitStabilityReportStruct physicMotorHitStabilityReportStruct)
        {
        }

        public void OnPhysicMotorDiscreteCollisionDetected(Collider hitCollider)
        {
        }
    }
}

/*
 * Turns a jump request into a velocity change, with two grace windows. A request is kept for up to
 * the pre-grounding time while the character is airborne, and a jump is still allowed for up to
 * the post-grounding time after leaving the ground. The constructor subscribes to jumpEvent to
 * record requests. PhysicMotorUpdateVelocity applies them, and PhysicMotorAfterCharacterUpdate
 * expires them and tracks grounding. _jumpedThisFrame is set in the first method and read in the
 * second, so the two must run in that order within a step.
 */
using Atomic.Elements;
using PhysicEngine;
using UnityEngine;

namespace Plugins.PhysicEngine
{
    public class JumpMechanic
    {
        private readonly PhysicMotor _physicMotor;
        private readonly IAtomicValue<Vector3> _moveDirection;
        private readonly IAtomicValue<bool> _allowJumpingWhenSliding;
        private readonly IAtomicValue<float> _jumpFullSpeed;
        private readonly IAtomicValue<float> _jumpScalableForwardSpeed;
        private readonly IAtomicValue<float> _jumpPreGroundingGraceTime;
        private readonly IAtomicValue<float> _jumpPostGroundingGraceTime;

        private bool _jumpRequested;
        /// <summary>
        /// Set when a jump is applied and cleared only when a later step finds ground, so each
        /// landing allows one jump.
        /// </summary>
        private bool _jumpConsumed;
        private bool _jumpedThisFrame;
        /// <summary>
        /// Starts at infinity so no request counts as recent before the first jumpEvent.
        /// </summary>
        private float _timeSinceJumpRequested = Mathf.Infinity;
        private float _timeSinceLastAbleToJump;

        public JumpMechanic(PhysicMotor physicMotor, IAtomicValue<Vector3> moveDirection, IAtomicEvent jumpEvent,
            IAtomicValue<bool> allowJumpingWhenSliding, IAtomicValue<float> jumpFullSpeed,
            IAtomicValue<float> jumpScalableForwardSpeed, IAtomicValue<float> jumpPreGroundingGraceTime,
            IAtomicValue<float> jumpPostGroundingGraceTime)
        {
            _physicMotor = physicMotor;
            _moveDirection = moveDirection;
            _allowJumpingWhenSliding = allowJumpingWhenSliding;
            _jumpFullSpeed = jumpFullSpeed;
            _jumpScalableForwardSpeed = jumpScalableForwardSpeed;
            _jumpPreGroundingGraceTime = jumpPreGroundingGraceTime;
            _jumpPostGroundingGraceTime = jumpPostGroundingGraceTime;

            jumpEvent.Subscribe(() =>
            {
                _timeSinceJumpRequested = 0;
                _jumpRequested = true;
            });
        }

        public void PhysicMotorUpdateVelocity(ref Vector3 currentVelocity, float deltaTime)
        {
            _jumpedThisFrame = false;
            _timeSinceJumpRequested += deltaTime;

            if (_jumpRequested && !_jumpConsumed)
            {
                // Ground means any contact when sliding jumps are allowed, and only stable ground
                // otherwise. For example, with a post-grounding grace of 0.1, a request 0.05 s
                // after walking off a ledge still jumps.
                if ((_allowJumpingWhenSliding.Value
                        ? _physicMotor.GroundingStatus.FoundAnyGround
                        : _physicMotor.GroundingStatus.IsStableOnGround) ||
                    _timeSinceLastAbleToJump <= _jumpPostGroundingGraceTime.Value)
                {
                    // On unstable ground the jump pushes along the ground normal instead of
                    // straight up.
                    var jumpDirection = _physicMotor.CharacterUp;
                    if (_physicMotor.GroundingStatus.FoundAnyGround &&
                        !_physicMotor.GroundingStatus.IsStableOnGround)
                        jumpDirection = _physicMotor.GroundingStatus.GroundNormal;

                    _physicMotor.ForceUnground(0.1f);

                    // Replaces the velocity along CharacterUp with the jump speed. For example,
                    // velocity (3,-2,0), up (0,1,0) and speed 5 give (3,-2,0) + (0,5,0) - (0,-2,0)
                    // = (3,5,0).
                    currentVelocity +=
                        (jumpDirection * _jumpFullSpeed.Value) -
                        Vector3.Project(currentVelocity, _physicMotor.CharacterUp);
                    currentVelocity += _moveDirection.Value * _jumpScalableForwardSpeed.Value;
                    _jumpRequested = false;
                    _jumpConsumed = true;
                    _jumpedThisFrame = true;
                }
            }
        }

        public void PhysicMotorAfterCharacterUpdate(float deltaTime)
        {
            if (_jumpRequested)
            {
                if (_timeSinceJumpRequested > _jumpPreGroundingGraceTime.Value)
                    _jumpRequested = false;
            }

            if (_allowJumpingWhenSliding.Value
                    ? _physicMotor.GroundingStatus.FoundAnyGround
                    : _physicMotor.GroundingStatus.IsStableOnGround)
            {
                // Skipped on the step the jump was applied, when the motor may still report
                // ground, so the jump just made is not released again at once.
                if (!_jumpedThisFrame)
                    _jumpConsumed = false;
                _timeSinceLastAbleToJump = 0f;
            }
            else
            {
                _timeSinceLastAbleToJump += deltaTime;
            }
        }
    }
}

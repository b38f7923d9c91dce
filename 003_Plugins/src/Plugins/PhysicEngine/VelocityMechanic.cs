/*
 * Computes the character's velocity each physics step from move input, in one of two modes chosen
 * by stable grounding. On stable ground, the current speed is bent onto the slope and eased toward
 * full speed in the input direction. In the air, input adds acceleration capped at a planar
 * maximum and is kept from pushing up sloped walls; gravity and drag are applied after.
 */
using Atomic.Elements;
using PhysicEngine;
using UnityEngine;

namespace Plugins.PhysicEngine
{
    public class VelocityMechanic
    {
        private readonly PhysicMotor _physicMotor;
        private readonly IAtomicValue<Vector3> _moveDirection;
        private readonly IAtomicValue<float> _moveFullSpeed;
        private readonly IAtomicValue<float> _moveSharpness;
        private readonly IAtomicValue<float> _airMaxMoveSpeed;
        private readonly IAtomicValue<float> _airAccelerationSpeed;
        private readonly IAtomicValue<float> _airDrag;
        private readonly IAtomicValue<Vector3> _gravity;

        public VelocityMechanic(PhysicMotor physicMotor,
            IAtomicValue<Vector3> moveDirection,
            IAtomicValue<float> moveFullSpeed, IAtomicValue<float> moveSharpness, IAtomicValue<float> airMaxMoveSpeed,
            IAtomicValue<float> airAccelerationSpeed, IAtomicValue<float> airDrag, IAtomicValue<Vector3> gravity)
        {
            _physicMotor = physicMotor;
            _moveDirection = moveDirection;
            _moveFullSpeed = moveFullSpeed;
            _moveSharpness = moveSharpness;
            _airMaxMoveSpeed = airMaxMoveSpeed;
            _airAccelerationSpeed = airAccelerationSpeed;
            _airDrag = airDrag;
            _gravity = gravity;
        }

        public void PhysicMotorUpdateVelocity(ref Vector3 currentVelocity, float deltaTime)
        {
            // Ground movement
            if (_physicMotor.GroundingStatus.IsStableOnGround)
            {
                // The speed is saved before reorienting, so only the direction bends onto the
                // slope: 4 m/s down a ramp stays 4 m/s along it.
                var currentVelocityMagnitude = currentVelocity.magnitude;
                var groundNormal = _physicMotor.GroundingStatus.GroundNormal;

                // Reorient velocity on slope
                currentVelocity = _physicMotor.GetDirectionTangentToSurface(currentVelocity, groundNormal) *
                                  currentVelocityMagnitude;

                // Calculate target velocity
                var inputRight = Vector3.Cross(_moveDirection.Value, _physicMotor.CharacterUp);
                // The two cross products yield an input direction lying in the ground plane, at
                // right angles to the input's right vector.
                var reorientedInput =
                    Vector3.Cross(groundNormal, inputRight).normalized * _moveDirection.Value.magnitude;
                // Normalizing again drops the input magnitude, so any non-zero input targets full
                // speed and zero input targets a stop. The ease factor 1 - exp(-sharpness * dt) is
                // about 0.26 for sharpness 15 at dt 0.02.
                var targetMovementVelocity = reorientedInput.normalized * _moveFullSpeed.Value;

                // Smooth movement Velocity
                currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity,
                    1f - Mathf.Exp(-_moveSharpness.Value * deltaTime));
            }
            // Air movement
            else
            {
                // Add move input
                if (_moveDirection.Value.sqrMagnitude > 0f)
                {
                    // Acceleration scales with input length and time: direction (1,0,0),
                    // acceleration 10 and dt 0.02 add 0.2.
                    var addedVelocity = _moveDirection.Value * _airAccelerationSpeed.Value * deltaTime;
                    // Only the part in the plane normal to CharacterUp is limited; vertical speed
                    // from jumping or falling is not capped here.
                    var currentVelocityOnInputsPlane = Vector3.ProjectOnPlane(currentVelocity, _physicMotor.CharacterUp);

                    // Limit air velocity from inputs
                    if (currentVelocityOnInputsPlane.magnitude < _airMaxMoveSpeed.Value)
                    {
                        // clamp addedVel to make total vel not exceed max vel on inputs plane
                        var newTotal =
                            Vector3.ClampMagnitude(currentVelocityOnInputsPlane + addedVelocity, _airMaxMoveSpeed.Value);
                        // Below the cap, the added velocity is trimmed so the planar total stops
                        // at the cap. For example, a cap of 5, a planar speed of 4.9 and an
                        // addition of 0.2 give a total of 5 and an actual addition of 0.1.
                        addedVelocity = newTotal - currentVelocityOnInputsPlane;
                    }
                    else
                    {
                        // Make sure added vel doesn't go in the direction of the already-exceeding velocity
                        if (Vector3.Dot(currentVelocityOnInputsPlane, addedVelocity) > 0f)
                            addedVelocity = Vector3.ProjectOnPlane(addedVelocity, currentVelocityOnInputsPlane.normalized);
                    }

                    // Prevent air-climbing sloped walls
                    if (_physicMotor.GroundingStatus.FoundAnyGround &&
                        Vector3.Dot(currentVelocity + addedVelocity, addedVelocity) > 0f)
                    {
                        // This is the horizontal direction of the slope facing the character;
                        // projecting it out leaves only sideways air control against the slope.
                        var perpenticularObstructionNormal = Vector3
                            .Cross(
                                Vector3.Cross(_physicMotor.CharacterUp, _physicMotor.GroundingStatus.GroundNormal),
                                _physicMotor.CharacterUp)
                            .normalized;
                        addedVelocity = Vector3.ProjectOnPlane(addedVelocity, perpenticularObstructionNormal);
                    }

                    // Gravity and drag below run whether or not there is input. Drag divides the
                    // velocity by 1 + drag * dt, so a drag of 0.1 at dt 0.02 gives a divisor of
                    // 1.002.
                    currentVelocity += addedVelocity;
                }

                // Gravity
                currentVelocity += _gravity.Value * deltaTime;

                // Drag
                currentVelocity *= (1f / (1f + (_airDrag.Value * deltaTime)));
            }
        }
    }
}

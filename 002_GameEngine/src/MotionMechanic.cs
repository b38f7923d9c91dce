/*
 * Computes each frame how a grounded or falling body should move, without moving the transform
 * itself; the result goes into outMotion. OnUpdate first probes the ground to update the grounded
 * flag and the ground hit. MoveUpdate then combines input, speed and vertical velocity, and when
 * standing still it adds the motion of the ground collider underneath. While enabled, jumps arrive
 * through jumpEvent and set the vertical velocity. Landing and lift-off update the ground material
 * and raise the grounded, material and endless-fall events.
 */
using Atomic.Behaviours;
using Atomic.Elements;
using Plugins.SystemExt;
using UnityEngine;

namespace Game.Engine
{
    public class MotionMechanic : IEnable, ILogic, IDisable, IUpdate
    {
        private readonly DebugData debugData;
        private readonly Transform transform;

        private readonly IAtomicValue<bool> canMove;
        
        private readonly IAtomicValue<Vector3> moveDirection;
        private readonly IAtomicEvent<float> jumpEvent;
        private readonly IAtomicValue<float> speed;
        private readonly IAtomicValue<float> gravity;
        private readonly IAtomicValue<float> groundMinDistance;
        private readonly IAtomicValue<float> groundMaxDistance;
        private readonly IAtomicValue<LayerMask> groundLayer;
        private readonly IAtomicValue<float> capsuleRadius;
        private readonly IAtomicValue<float> capsuleHeight;
        private readonly IAtomicValue<float> infinityFall;
        
        private readonly IAtomicVariable<bool> outIsGrounded;
        private readonly IAtomicVariable<Vector3> outMotion;
        private readonly IAtomicVariable<PhysicMaterial> outGroundPhysicMaterial;
        
        private readonly IAtomicEvent<bool> outIsGroundedChangedEvent;
        private readonly IAtomicEvent<PhysicMaterial> outGroundedPhysicMaterialChangedEvent;
        private readonly IAtomicEvent outInfinityFallEvent;

        /// <summary>
        /// Distance from the transform down to the ground, rounded to hundredths; it is 10 when
        /// nothing is found.
        /// </summary>
        private float _groundDistance;
        private RaycastHit _groundHit;
        private float _verticalVelocity;
        /// <summary>
        /// Accumulates gravity only while airborne and is not changed by jumps, so the endless-fall
        /// check measures time spent falling rather than net vertical speed.
        /// </summary>
        private float _infinityVelocity;
        private bool _infinityFallEventTriggered;
        /// <summary>
        /// Ground collider position from the previous still frame, used to carry the body along
        /// with moving ground.
        /// </summary>
        private Vector3 _lastGroundPosition;
        private bool _isFirstFrameOnGround;

        public MotionMechanic
        (
            DebugData debugData,
            Transform transform,
            
            IAtomicValue<bool> canMove,
            IAtomicValue<Vector3> moveDirection,
            
            IAtomicEvent<float> jumpEvent,
            IAtomicValue<float> speed,
            IAtomicValue<float> gravity,
            IAtomicValue<float> groundMinDistance,
            IAtomicValue<float> groundMaxDistance,
            IAtomicValue<LayerMask> groundLayer,
            IAtomicValue<float> capsuleRadius,
            IAtomicValue<float> capsuleHeight,
            IAtomicValue<float> infinityFall,

            IAtomicVariable<bool> outIsGrounded,
            IAtomicVariable<Vector3> outMotion,
            IAtomicVariable<PhysicMaterial> outGroundPhysicMaterial,

            IAtomicEvent<bool> outIsGroundedChangedEvent,
            IAtomicEvent<PhysicMaterial> outGroundedPhysicMaterialChangedEvent ,
            IAtomicEvent outInfinityFallEvent
        )
        {
            this.debugData = debugData;
            this.transform = transform;

            this.canMove = canMove;
            
            this.moveDirection = moveDirection;
            this.jumpEvent = jumpEvent;
            this.speed = speed;
            this.gravity = gravity;
            this.groundMinDistance = groundMinDistance;
            this.groundMaxDistance = groundMaxDistance;
            this.groundLayer = groundLayer;
            this.capsuleRadius = capsuleRadius;
            this.capsuleHeight = capsuleHeight;
            this.infinityFall = infinityFall;

            this.outIsGrounded = outIsGrounded;
            this.outMotion = outMotion;
            this.outGroundPhysicMaterial = outGroundPhysicMaterial;
            this.outIsGroundedChangedEvent = outIsGroundedChangedEvent;
            this.outGroundedPhysicMaterialChangedEvent = outGroundedPhysicMaterialChangedEvent;
            this.outInfinityFallEvent = outInfinityFallEvent;
        }

        public void Enable()
        {
            jumpEvent.Subscribe(OnJumpEvent);
            // Runs the current grounded state through the change handler so that listeners and the
            // ground material start in sync.
            OnGroundedChanged(outIsGrounded.Value);
        }
        
        private void OnJumpEvent(float jumpHeightValue)
        {
            // Example: a height of 1 and gravity of -9.81 give sqrt(19.62) ≈ 4.43 upward. Gravity
            // must be negative for a real root, and a jump while airborne is ignored.
            if (outIsGrounded.Value)
            {
                // y = sqrt(height * -2f * gravity)
                _verticalVelocity = Mathf.Sqrt(jumpHeightValue * -2f * gravity.Value);
            }
        }

        public void Disable()
        {
            jumpEvent.Unsubscribe(OnJumpEvent);
        }

        public void OnUpdate(float deltaTime)
        {
            // The ground check runs first so MoveUpdate sees this frame's grounded flag and ground
            // hit.
            CheckGroundUpdate();
            MoveUpdate();
        }

        private void OnGroundedChanged(bool isGroundedValue)
        {
            if (isGroundedValue)
            {
                // On landing, vertical speed becomes half of gravity (-4.905 by default), a steady
                // downward velocity while standing.
                _verticalVelocity = gravity.Value / 2f;
                // The material event fires only when the ground collider's shared material differs
                // from the stored one.
                if (_groundHit.collider != null && outGroundPhysicMaterial.Value != _groundHit.collider.sharedMaterial)
                {
                    outGroundPhysicMaterial.Value = _groundHit.collider.sharedMaterial;
                    outGroundedPhysicMaterialChangedEvent?.Invoke(outGroundPhysicMaterial.Value);
                }
            } else if (outGroundPhysicMaterial.Value != null)
            {
                outGroundPhysicMaterial.Value = null;
                outGroundedPhysicMaterialChangedEvent?.Invoke(outGroundPhysicMaterial.Value);
            }
            
            outIsGroundedChangedEvent?.Invoke(isGroundedValue);
        }

        private void CheckGroundUpdate()
        {
            CheckGroundDistance(capsuleRadius.Value, capsuleHeight.Value);
            // Example: with a minimum of 0.25, a measured 0.25 counts as grounded and 0.26 does
            // not.
            var isGroundedValue = _groundDistance <= groundMinDistance.Value;

            if (outIsGrounded.Value.Equals(isGroundedValue)) return;
            
            outIsGrounded.Value = isGroundedValue;
            OnGroundedChanged(outIsGrounded.Value);
        }
        private void CheckGroundDistance(float checkRadius, float checkHeight)
        {
            var groundDistance = 10f;
            // With a height of 2, the ray starts 1 above the transform and is 11 long, reaching 10
            // below it; trigger hits leave the distance at 10.
            var ray = new Ray(transform.position + new Vector3(0f, checkHeight / 2f, 0f), Vector3.down);
            if (Physics.Raycast(ray, out _groundHit, checkHeight / 2f + groundDistance, groundLayer.Value))
            {
                if (!_groundHit.collider.isTrigger)
                {
                    groundDistance = transform.position.y - _groundHit.point.y;
                }
            }
            
            // When the ray finds nothing within the grounded range, a sphere of 0.9 times the
            // radius is swept down from one radius above the transform. Its centre travels to
            // groundMaxDistance below the transform, and its result is kept only when it is nearer
            // than the ray's.
            if (groundDistance >= groundMinDistance.Value)
            {
                var offsetOrigin = transform.position + Vector3.up * checkRadius;
                var sphereRay = new Ray(offsetOrigin, Vector3.down);
                
                if (Physics.SphereCast(sphereRay, checkRadius * 0.9f, out _groundHit, checkRadius + groundMaxDistance.Value, groundLayer.Value))
                {
                    if (!_groundHit.collider.isTrigger)
                    {
                        const float maxDistanceUp = 0.1f;
                        const float maxDistanceDown = 0.15f;
                        
                        var point = _groundHit.point;
                        // A short vertical line through the sphere's contact point measures the
                        // real surface height there rather than the sphere's touch point; when it
                        // misses, the sphere's hit is kept.
                        if (Physics.Linecast(point + Vector3.up * maxDistanceUp, point + Vector3.down * maxDistanceDown, out var lineHit, groundLayer.Value))
                        {
                            _groundHit = lineHit;
                        }
                        var sphereCastGroundDistance = transform.position.y - _groundHit.point.y;
                        if (groundDistance > sphereCastGroundDistance)
                        {
                            groundDistance = sphereCastGroundDistance;
                        }
                    }
                }
            }
            
            // Example: rounding turns 0.254 into 0.25, which counts as grounded with the default
            // minimum of 0.25.
            _groundDistance = (float) System.Math.Round(groundDistance, 2);
        }

        public void OnDrawGizmos()
        {
        }

        private void MoveUpdate()
        {
            var deltaTime = Time.deltaTime;
            // Example: direction (1,0,0), speed 3.5 and deltaTime 0.02 give 0.07 units of
            // horizontal motion this frame.
            var motionDirection = moveDirection.Value * deltaTime;

            motionDirection *= speed.Value;
            
            if (canMove.Value == false)
            {
                motionDirection = Vector3.zero;
            }

            if (outIsGrounded.Value)
            {
                // Touching ground ends any fall, so the endless-fall event can fire again on the
                // next one.
                _infinityFallEventTriggered = false;
                _infinityVelocity = 0f;
                
                // Standing still follows the ground collider: the motion is how far the collider
                // moved since the last still frame.
                if (motionDirection == Vector3.zero)
                {
                    var currentGroundPosition = _groundHit.collider.transform.position;

                    if (_isFirstFrameOnGround)
                    {
                        if (Vector3.Distance(currentGroundPosition, _lastGroundPosition) > 0f)
                        {
                            var groundMotion = currentGroundPosition - _lastGroundPosition;
                            // Vertical speed is added only when the body is more than 0.08 above
                            // the hit or rising, so a jump from a moving platform still lifts off.
                            if (_groundDistance > 0.08f || _verticalVelocity > 0f)
                            {
                                groundMotion += VectorHelper.CreateY(_verticalVelocity) * deltaTime;
                            }

                            outMotion.Value = groundMotion;
                        }
                        else
                        {
                            outMotion.Value = VectorHelper.CreateY(_verticalVelocity) * deltaTime;
                        }
                    }
                    else
                    {
                        // The first still frame only records the ground position, because there is
                        // no earlier one to compare.
                        _isFirstFrameOnGround = true;
                    }
                    
                    _lastGroundPosition = currentGroundPosition;
                    
                    return;
                }

                // Moving by input breaks ground following; it restarts with a fresh first frame
                // when input stops.
                _isFirstFrameOnGround = false;
                outMotion.Value = motionDirection + VectorHelper.CreateY(_verticalVelocity) * deltaTime;

                return;
            }

            _isFirstFrameOnGround = false;
            _verticalVelocity += gravity.Value * deltaTime;
            _infinityVelocity += gravity.Value * deltaTime;

            // Example: with gravity of -9.81 and a limit of -15, the event triggers after about
            // 1.53 s of falling; the flag keeps it to one event per fall.
            if (_infinityVelocity < 0f && infinityFall.Value > _infinityVelocity &&  _infinityFallEventTriggered == false)
            {
                _infinityFallEventTriggered = true;
                outInfinityFallEvent?.Invoke();
            }

            outMotion.Value = motionDirection + VectorHelper.CreateY(_verticalVelocity) * deltaTime;
        }
    }
}

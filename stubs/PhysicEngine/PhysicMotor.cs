// Stand-in for the outside kinematic character motor: a plain capsule motor that simulates itself each physics step.
using System;
using UnityEngine;

namespace PhysicEngine
{
    /// <summary>
    /// What the ground probe found this step.
    /// </summary>
    public struct PhysicMotorGroundingReportStruct
    {
        public bool FoundAnyGround;
        public bool IsStableOnGround;
        public Vector3 GroundNormal;
    }

    /// <summary>
    /// Handed by ref to the connector's hit callbacks.
    /// </summary>
    public struct PhysicMotorHitStabilityReportStruct
    {
    }

    /// <summary>
    /// Moves its capsule kinematically. Each physics step (its own FixedUpdate) it calls the connector in this order:
    /// BeforeCharacterUpdate; the ground probe (LastGroundingStatus, GroundingStatus, OnPhysicMotorGroundHit) with
    /// snapping onto stable ground; PostGroundingUpdate; UpdateRotation; UpdateVelocity (with BaseVelocity); the move
    /// by velocity x step, kept on stable ground and stopped by solid colliders; AfterCharacterUpdate. No
    /// interpolation, step handling or moving platforms.
    /// </summary>
    [RequireComponent(typeof(CapsuleCollider))]
    public class PhysicMotor : MonoBehaviour
    {
        private const float MaxStableSlopeAngle = 60f;
        private const float GroundSnapDistance = 0.1f;
        private const float CollisionOffset = 0.01f;
        private const float LeavingGroundSpeed = 0.1f;
        private const int MoveIterations = 3;
        private static readonly float MinStableUpDot = MathF.Cos(MaxStableSlopeAngle * MathF.PI / 180f);

        public IPhysicMotorConnector physicMotorConnector;

        public LayerMask CollidableLayers = -1;

        public PhysicMotorGroundingReportStruct GroundingStatus;

        public PhysicMotorGroundingReportStruct LastGroundingStatus;

        public Vector3 BaseVelocity;

        private CapsuleCollider _capsule;

        private float _mustUngroundTime;

        /// <summary>
        /// The last stable surface touched (CharacterUp in the air): a velocity away from it leaves the ground.
        /// </summary>
        private Vector3 _stableNormal;

        public Vector3 TransientPosition { get; private set; }

        public Quaternion TransientRotation { get; private set; } = Quaternion.identity;

        public Vector3 CharacterUp => TransientRotation * Vector3.up;

        public Vector3 CharacterForward => TransientRotation * Vector3.forward;

        private CapsuleCollider Capsule => _capsule != null ? _capsule : _capsule = GetComponent<CapsuleCollider>();

        public void SetCapsuleDimensions(float radius, float height, float yOffset)
        {
            Capsule.radius = radius;
            Capsule.height = height;
            Capsule.center = new Vector3(0f, yOffset, 0f);
        }

        /// <summary>
        /// Counts the colliders overlapping the capsule at this pose into overlappedColliders, leaving out its own
        /// and those the connector rejects.
        /// </summary>
        public int CharacterOverlap(Vector3 position, Quaternion rotation, Collider[] overlappedColliders, LayerMask layers, QueryTriggerInteraction triggerInteraction, float inflate)
        {
            GetCapsuleSpheres(position, rotation, out Vector3 bottom, out Vector3 top);
            int count = Physics.OverlapCapsuleNonAlloc(bottom, top, Capsule.radius + inflate, overlappedColliders, layers, triggerInteraction);
            int kept = 0;
            for (int i = 0; i < count; i++)
            {
                if (IsCollidable(overlappedColliders[i]))
                {
                    overlappedColliders[kept++] = overlappedColliders[i];
                }
            }

            return kept;
        }

        /// <summary>
        /// Skips ground probing and snapping for the given time, so a jump can leave the ground.
        /// </summary>
        public void ForceUnground(float time)
        {
            _mustUngroundTime = time;
        }

        public Vector3 GetDirectionTangentToSurface(Vector3 direction, Vector3 surfaceNormal)
        {
            Vector3 right = Vector3.Cross(direction, CharacterUp);
            return Vector3.Cross(surfaceNormal, right).normalized;
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation, bool bypassInterpolation = true)
        {
            TransientPosition = position;
            TransientRotation = rotation;
            transform.position = position;
            transform.rotation = rotation;
        }

        private void FixedUpdate()
        {
            if (physicMotorConnector == null)
            {
                return;
            }

            float deltaTime = Time.fixedDeltaTime;
            TransientPosition = transform.position;
            TransientRotation = transform.rotation;

            physicMotorConnector.PhysicMotorBeforeCharacterUpdate(deltaTime);
            ProbeGround(deltaTime);
            physicMotorConnector.PhysicMotorPostGroundingUpdate(deltaTime);

            Quaternion rotation = TransientRotation;
            physicMotorConnector.PhysicMotorUpdateRotation(ref rotation, deltaTime);
            TransientRotation = rotation;

            physicMotorConnector.PhysicMotorUpdateVelocity(ref BaseVelocity, deltaTime);
            Move(deltaTime);

            transform.position = TransientPosition;
            transform.rotation = TransientRotation;
            physicMotorConnector.PhysicMotorAfterCharacterUpdate(deltaTime);
        }

        /// <summary>
        /// Casts a sphere of half the capsule radius down from the bottom sphere's centre. Ground within the snap
        /// distance below the capsule is found; it is stable when its slope is within the limit, and then the
        /// capsule is snapped onto it. Skipped while ungrounding or while the velocity leaves the ground.
        /// </summary>
        private void ProbeGround(float deltaTime)
        {
            LastGroundingStatus = GroundingStatus;
            GroundingStatus = new PhysicMotorGroundingReportStruct();
            bool leaving = Vector3.Dot(BaseVelocity, _stableNormal) > LeavingGroundSpeed;
            _stableNormal = CharacterUp;
            if (_mustUngroundTime > 0f)
            {
                _mustUngroundTime -= deltaTime;
                return;
            }

            if (leaving)
            {
                return;
            }

            float radius = Capsule.radius;
            float probeRadius = radius * 0.5f;
            GetCapsuleSpheres(TransientPosition, TransientRotation, out Vector3 bottom, out Vector3 top);
            float maxDistance = (radius - probeRadius) / MinStableUpDot + GroundSnapDistance;
            if (!Physics.SphereCast(bottom, probeRadius, -CharacterUp, out RaycastHit hit, maxDistance, CollidableLayers, QueryTriggerInteraction.Ignore)
                || !IsCollidable(hit.collider))
            {
                return;
            }

            // Gap between the capsule and the hit surface, measured along the character's up axis.
            float upDot = Math.Max(Vector3.Dot(CharacterUp, hit.normal), 0.01f);
            float gap = hit.distance - (radius - probeRadius) / upDot;
            if (gap > GroundSnapDistance)
            {
                return;
            }

            GroundingStatus.FoundAnyGround = true;
            GroundingStatus.GroundNormal = hit.normal;
            GroundingStatus.IsStableOnGround = IsStable(hit.normal);
            if (GroundingStatus.IsStableOnGround)
            {
                _stableNormal = hit.normal;
                TransientPosition -= CharacterUp * (gap - CollisionOffset / upDot);
            }

            var report = new PhysicMotorHitStabilityReportStruct();
            physicMotorConnector.PhysicMotorProcessHitStabilityReport(hit.collider, hit.normal, hit.point, TransientPosition, TransientRotation, ref report);
            physicMotorConnector.OnPhysicMotorGroundHit(hit.collider, hit.normal, hit.point, ref report);
        }

        /// <summary>
        /// On stable ground the velocity loses its into-ground part; then the capsule sweeps along velocity x step,
        /// stopping short of what it hits and sliding along it, with the velocity's into-surface part removed.
        /// </summary>
        private void Move(float deltaTime)
        {
            Vector3 groundNormal = GroundingStatus.GroundNormal;
            if (GroundingStatus.IsStableOnGround && _mustUngroundTime <= 0f && Vector3.Dot(BaseVelocity, groundNormal) < 0f)
            {
                BaseVelocity = Vector3.ProjectOnPlane(BaseVelocity, groundNormal);
            }

            Vector3 move = BaseVelocity * deltaTime;
            for (int i = 0; i < MoveIterations && move.sqrMagnitude > 0f; i++)
            {
                float distance = move.magnitude;
                Vector3 direction = move / distance;
                GetCapsuleSpheres(TransientPosition, TransientRotation, out Vector3 bottom, out Vector3 top);
                if (!Physics.CapsuleCast(bottom, top, Capsule.radius, direction, out RaycastHit hit, distance + CollisionOffset, CollidableLayers, QueryTriggerInteraction.Ignore)
                    || !IsCollidable(hit.collider))
                {
                    TransientPosition += move;
                    return;
                }

                float travel = Math.Max(hit.distance - CollisionOffset, 0f);
                TransientPosition += direction * travel;

                var report = new PhysicMotorHitStabilityReportStruct();
                physicMotorConnector.PhysicMotorProcessHitStabilityReport(hit.collider, hit.normal, hit.point, TransientPosition, TransientRotation, ref report);
                physicMotorConnector.OnPhysicMotorMovementHit(hit.collider, hit.normal, hit.point, ref report);

                if (IsStable(hit.normal))
                {
                    _stableNormal = hit.normal;
                }

                move = Vector3.ProjectOnPlane(direction * (distance - travel), hit.normal);
                if (Vector3.Dot(BaseVelocity, hit.normal) < 0f)
                {
                    BaseVelocity = Vector3.ProjectOnPlane(BaseVelocity, hit.normal);
                }
            }
        }

        /// <summary>
        /// World centres of the capsule's bottom and top spheres at a pose.
        /// </summary>
        private void GetCapsuleSpheres(Vector3 position, Quaternion rotation, out Vector3 bottom, out Vector3 top)
        {
            float half = Math.Max(Capsule.height * 0.5f - Capsule.radius, 0f);
            Vector3 center = position + rotation * Capsule.center;
            Vector3 up = rotation * Vector3.up;
            bottom = center - up * half;
            top = center + up * half;
        }

        private bool IsStable(Vector3 normal)
        {
            return Vector3.Dot(CharacterUp, normal) >= MinStableUpDot;
        }

        private bool IsCollidable(Collider other)
        {
            return other != Capsule && physicMotorConnector.IsPhysicMotorColliderValidForCollisions(other);
        }
    }
}

// Stand-in for the outside kinematic character motor: the callbacks a PhysicMotor makes to the character it moves.
using UnityEngine;

namespace PhysicEngine
{
    /// <summary>
    /// The character side of a PhysicMotor, called back every physics step (order on PhysicMotor).
    /// </summary>
    public interface IPhysicMotorConnector
    {
        void PhysicMotorUpdateRotation(ref Quaternion currentRotation, float deltaTime);

        void PhysicMotorUpdateVelocity(ref Vector3 currentVelocity, float deltaTime);

        void PhysicMotorBeforeCharacterUpdate(float deltaTime);

        void PhysicMotorPostGroundingUpdate(float deltaTime);

        void PhysicMotorAfterCharacterUpdate(float deltaTime);

        bool IsPhysicMotorColliderValidForCollisions(Collider coll);

        void OnPhysicMotorGroundHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref PhysicMotorHitStabilityReportStruct physicMotorHitStabilityReportStruct);

        void OnPhysicMotorMovementHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref PhysicMotorHitStabilityReportStruct physicMotorHitStabilityReportStruct);

        void PhysicMotorProcessHitStabilityReport(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref PhysicMotorHitStabilityReportStruct physicMotorHitStabilityReportStruct);
    }
}

/*
 * Character states for the charging walkthrough, and a per-frame input snapshot carrying movement
 * axes, camera rotation and jump, crouch and charging button flags.
 */
using UnityEngine;

namespace KinematicCharacterController.Walkthrough.ChargingState
{
    public enum CharacterState
    {
        Default,
        Charging,
    }
    public struct PlayerCharacterInputs
    {
        public float MoveAxisForward;
        public float MoveAxisRight;
        public Quaternion CameraRotation;
        public bool JumpDown;
        public bool CrouchDown;
        public bool CrouchUp;
        public bool ChargingDown;
    }
}

/*
 * Per-frame input snapshot for basic movement: forward and right axes plus the camera rotation.
 */
using UnityEngine;

namespace KinematicCharacterController.Walkthrough.BasicMovement
{
    public struct PlayerCharacterInputs
    {
        public float MoveAxisForward;
        public float MoveAxisRight;
        public Quaternion CameraRotation;
    }
}

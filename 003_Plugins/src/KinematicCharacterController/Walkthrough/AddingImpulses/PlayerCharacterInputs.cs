/*
 * Per-frame input snapshot for this walkthrough step: two movement axes, the camera rotation and a
 * jump-press flag.
 */
using UnityEngine;

namespace KinematicCharacterController.Walkthrough.AddingImpulses
{
    public struct PlayerCharacterInputs
    {
        public float MoveAxisForward;
        public float MoveAxisRight;
        public Quaternion CameraRotation;
        public bool JumpDown;
    }
}

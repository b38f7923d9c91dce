/*
 * Adds the shared movement settings to the controller base: an input direction, a camera and a
 * camera-yaw toggle.
 */
using Plugins.SystemExt;
using UnityEngine;

namespace Game.Engine
{
    public abstract class BaseMoveController : BaseController
    {
        [SerializeField] protected InputDirection moveInput;
        [SerializeField] protected Camera mainCamera;
        [SerializeField] protected bool moveAsCameraRotationByY;
    }
}

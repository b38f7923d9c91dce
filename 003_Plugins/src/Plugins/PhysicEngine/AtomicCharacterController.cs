/*
 * Reads player input each frame and forwards it to the character's Atomic object through an
 * InputInterface. Movement and aim directions can be rotated by the camera's yaw, so that input is
 * relative to the camera rather than to the world. Buttons become one-shot actions: jump, weapon
 * select and attack fire on press only. Walk, sprint and crouch in hold mode fire a start action
 * on press and a stop action on release, while crouch in toggle mode fires a single toggle action
 * on press. The InputInterface is built in Start, so Update relies on Start having already run.
 */
using UnityEngine;
using Plugins.SystemExt;
using Atomic.Extensions;
using Atomic.Objects;

namespace Plugins.PhysicEngine
{
    public class AtomicCharacterController : MonoBehaviour
    {
        [SerializeField]
        private Camera mainCamera;
        [SerializeField]
        private AtomicObject characterAtomicObject;
        [SerializeField]
        private InputDirection moveDirection;
        [SerializeField]
        private InputDirection rotateDirection;
        [SerializeField]
        private bool moveAsCameraRotationByY = true;
        [SerializeField]
        private InputButton jump;
        [SerializeField]
        private InputButton crouch;
        [SerializeField]
        private bool crouchToggleEnabled;
        [SerializeField]
        private InputButton walk;
        [SerializeField]
        private InputButton sprint;
        [SerializeField]
        private InputButton weaponSelect;
        [SerializeField]
        private InputButton weaponAttack;
        private InputInterface _inputInterface;

        #region Monobehaviour's methods

        private void Awake()
        {
            // Falls back to the scene's main camera when none is assigned in the inspector.
            if (mainCamera == null)
            {
                mainCamera = Camera.main;
            }
        }

        private void Start()
        {
            _inputInterface = new InputInterface(characterAtomicObject);
        }

        private void Update()
        {
            var direction = moveDirection.GetDirection();

            // Rotating by the camera's Y angle turns stick-forward into camera-forward: with the
            // camera yawed 90 degrees, a forward input ends up pointing along the camera's facing
            // direction.
            if (moveAsCameraRotationByY)
            {
                direction = InputHelper.InputRotate(direction, mainCamera.transform.eulerAngles.y.CreateY());
            }

            _inputInterface.inputMoveDirection.Value = direction;
            
            // The aim direction is read relative to the character's current position, unlike the
            // move direction.
            var rotate = rotateDirection.GetDirection(characterAtomicObject.transform.position);

            if (moveAsCameraRotationByY)
            {
                rotate = InputHelper.InputRotate(rotate, mainCamera.transform.eulerAngles.y.CreateY());    
            }
            
            _inputInterface.inputRotateDirection.Value = rotate;

            if (jump.GetPressDown())
            {
                _inputInterface.inputJumpAction.Invoke();
            }

            // In toggle mode a release does nothing; each press flips the crouch state instead of
            // holding it.
            if (crouchToggleEnabled)
            {
                if (crouch.GetPressDown())
                {
                    _inputInterface.inputCrouchToggleAction.Invoke();
                }
            }
            else
            {
                // Press and release are checked with else-if, so at most one crouch action is sent
                // per frame.
                if (crouch.GetPressDown())
                {
                    _inputInterface.inputCrouchAction.Invoke();
                }
                else if (crouch.GetPressUp())
                {
                    _inputInterface.inputUnCrouchAction.Invoke();
                }
            }

            if (walk.GetPressDown())
            {
                _inputInterface.inputWalkAction.Invoke();
            }
            else if (walk.GetPressUp())
            {
                _inputInterface.inputUnWalkAction.Invoke();
            }

            if (sprint.GetPressDown())
            {
                _inputInterface.inputSprintAction.Invoke();
            }
            else if (sprint.GetPressUp())
            {
                _inputInterface.inputUnSprintAction.Invoke();
            }

            if (weaponSelect.GetPressDown())
            {
                _inputInterface.inputWeaponSelectAction.Invoke();
            }

            if (weaponAttack.GetPressDown())
            {
                _inputInterface.inputWeaponAttackAction.Invoke();
            }
        }

        #endregion
    }
}

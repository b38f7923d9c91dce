/*
 * Turns and zooms one Cinemachine virtual camera toward the targets that view dispatchers supply.
 * A request starts a coroutine that, once per physics step, moves a working copy of the euler
 * angles and the framing transposer's distance by fixed steps. LateUpdate copies the working
 * angles onto the camera every frame. Only one move runs at a time, and the static property holds
 * the most recently awakened manager.
 */
using Atomic.Extensions;
using Atomic.Objects;
using Cinemachine;
using System.Collections;
using UnityEngine;

namespace Game.Engine
{

    [DisallowMultipleComponent]
    public class CinemachineVirtualCameraViewManager : MonoBehaviour
    {
        /// <summary>
        /// Private and read only by Awake's duplicate check.
        /// </summary>
        private static CinemachineVirtualCameraViewManager Instance { get; set; }

        [SerializeField]
        private CinemachineVirtualCamera targetCinemachineVirtualCamera;

        private Coroutine _coroutineRotate;
        private float _defaultCameraDistance;
        private Vector3 _newEulerAngles;
        private CinemachineFramingTransposer _cinemachineFramingTransposer;
        private AtomicObject _blockedAtomicObject;

        private void Awake()
        {
            // A second manager destroys the earlier component, not its GameObject, and logs an
            // error.
            if (Instance)
            {
                Destroy(Instance);
                Debug.LogError($"Duplication instance of [ {GetType()} ] was destroyed");
            }

            Instance = this;


            // Seeds the working angles from the camera's start rotation, since LateUpdate writes
            // them back every frame; the pitch is put in signed form, as its targets are, for
            // example 350 becomes -10.
            _newEulerAngles = targetCinemachineVirtualCamera.transform.eulerAngles;
            if (_newEulerAngles.x > 180.0f)
            {
                _newEulerAngles.x -= 360.0f;
            }
            var component = targetCinemachineVirtualCamera.GetCinemachineComponent(
                CinemachineCore.Stage.Body);

            // Distance changes need a framing transposer body; without one, the camera only
            // turns.
            if (component is CinemachineFramingTransposer)
            {
                _cinemachineFramingTransposer = component as CinemachineFramingTransposer;
                _defaultCameraDistance = _cinemachineFramingTransposer.m_CameraDistance;
            }
        }

        /// <summary>
        /// Called by the proxy when a character enters a dispatcher's trigger.
        /// </summary>
        public void RotateMoveCameraIfActive(AtomicObject atomicObject, CinemachineVirtualCameraViewDispatcher dispatcher)
        {
            // Requests for an inactive camera are dropped; a new request stops the running move so
            // two moves never fight over the angles, and releases the control that move blocked.
            if (!targetCinemachineVirtualCamera.gameObject.activeSelf) return;

            if (_coroutineRotate != null)
            {
                StopCoroutine(_coroutineRotate);
                if (_blockedAtomicObject != null)
                {
                    _blockedAtomicObject.InvokeAction("UnblockAction");
                    _blockedAtomicObject = null;
                }
            }

            _coroutineRotate = StartCoroutine(RotateMoveCameraCoroutine(atomicObject, dispatcher));
        }

        private IEnumerator RotateMoveCameraCoroutine(AtomicObject atomicObject,
            CinemachineVirtualCameraViewDispatcher dispatcher)
        {
            // -------------- CAMERA DISTANCE
            var destinationCameraDistance = _defaultCameraDistance;
            if (dispatcher.cameraDistance > 0)
            {
                destinationCameraDistance = dispatcher.cameraDistance;
            }

            // -------------- CAMERA ANGLE
            var eulerAngleVertical =
                Mathf.Clamp(dispatcher.eulerAngleVertical, -60.0f, 60);

            var eulerAngleHorizontal =
                Mathf.Clamp(dispatcher.transform.eulerAngles.y, 0.0f, 360.0f);


            // A yaw above 180 is made negative so the move takes the shorter way. For example, 270
            // becomes -90, so from a current yaw of 10 the loop steps down 100 degrees instead of
            // up 260.
            if (Mathf.FloorToInt(eulerAngleHorizontal) > 180)
            {
                eulerAngleHorizontal -= 360.0f;
            }

            // The current yaw is shifted the same way, so both angles are in one form.
            var newEulerAngleHorizontal = _newEulerAngles.y;
            if (Mathf.FloorToInt(newEulerAngleHorizontal) > 180)
            {
                newEulerAngleHorizontal -= 360.0f;
            }

            // Flipping puts both yaws back in 0..360 form, which reverses the direction: with
            // current 10 and target -90 (that is, 270) the loop instead steps up from 10 to 270.
            if (dispatcher.flipRotationMove)
            {
                if (newEulerAngleHorizontal < 0.0f)
                {
                    newEulerAngleHorizontal = 360.0f - Mathf.Abs(newEulerAngleHorizontal);
                }

                if (eulerAngleHorizontal < 0.0f)
                {
                    eulerAngleHorizontal = 360.0f - Mathf.Abs(eulerAngleHorizontal);
                }
            }


            // Control is blocked for the whole move and released when the loop ends, or by the
            // next request if that stops this move first.
            if (dispatcher.characterBlock && atomicObject.Is("TypeControllerBlockable"))
            {
                atomicObject.InvokeAction("BlockAction");
                _blockedAtomicObject = atomicObject;
            }

            // --------------
            while (
                Mathf.FloorToInt(_newEulerAngles.x) != Mathf.FloorToInt(eulerAngleVertical) ||
                Mathf.FloorToInt(newEulerAngleHorizontal) != Mathf.FloorToInt(eulerAngleHorizontal)
            )
            {
                // CameraDistance
                if (_cinemachineFramingTransposer &&
                    _cinemachineFramingTransposer.m_CameraDistance > destinationCameraDistance)
                {
                    // Distance moves by cameraDistanceStep each pass and is clamped at the target.
                    // For example, going from 10 to 7 with step 2 gives 8, then 7.
                    _cinemachineFramingTransposer.m_CameraDistance -= dispatcher.cameraDistanceStep;
                    if (_cinemachineFramingTransposer.m_CameraDistance <= destinationCameraDistance)
                    {
                        _cinemachineFramingTransposer.m_CameraDistance = destinationCameraDistance;
                    }
                }

                else if (_cinemachineFramingTransposer &&
                         _cinemachineFramingTransposer.m_CameraDistance < destinationCameraDistance)
                {
                    _cinemachineFramingTransposer.m_CameraDistance += dispatcher.cameraDistanceStep;
                    if (_cinemachineFramingTransposer.m_CameraDistance >= destinationCameraDistance)
                    {
                        _cinemachineFramingTransposer.m_CameraDistance = destinationCameraDistance;
                    }
                }


                // Pitch steps toward the target by cameraRotateStep and is clamped so it never
                // overshoots; yaw below follows the same rule.
                if (_newEulerAngles.x < eulerAngleVertical)
                {
                    _newEulerAngles.x += dispatcher.cameraRotateStep;
                    if (_newEulerAngles.x >= eulerAngleVertical)
                    {
                        _newEulerAngles.x = eulerAngleVertical;
                    }
                }
                else if (_newEulerAngles.x > eulerAngleVertical)
                {
                    _newEulerAngles.x -= dispatcher.cameraRotateStep;
                    if (_newEulerAngles.x <= eulerAngleVertical)
                    {
                        _newEulerAngles.x = eulerAngleVertical;
                    }
                }

                if (newEulerAngleHorizontal < eulerAngleHorizontal)
                {
                    newEulerAngleHorizontal += dispatcher.cameraRotateStep;
                    if (newEulerAngleHorizontal >= eulerAngleHorizontal)
                    {
                        newEulerAngleHorizontal = eulerAngleHorizontal;
                    }
                }

                else if (newEulerAngleHorizontal > eulerAngleHorizontal)
                {
                    newEulerAngleHorizontal -= dispatcher.cameraRotateStep;
                    if (newEulerAngleHorizontal <= eulerAngleHorizontal)
                    {
                        newEulerAngleHorizontal = eulerAngleHorizontal;
                    }
                }

                // Only the yaw is copied back here; the pitch was already stepped in place on
                // _newEulerAngles.
                _newEulerAngles.y = newEulerAngleHorizontal;

                // Each pass waits for one physics step, so a 100-degree turn at step 1 takes 100
                // steps. The loop runs while either angle, floored to whole degrees, differs from
                // its target, so cameraRotateStep must be positive for it to end.
                yield return new WaitForFixedUpdate();
            }

            // Sets the rotation directly to the dispatcher pitch and the target yaw with zero
            // roll. LateUpdate keeps applying the working angles, which now hold the clamped
            // targets.
            targetCinemachineVirtualCamera.transform.eulerAngles =
                new Vector3(dispatcher.eulerAngleVertical, eulerAngleHorizontal, 0.0f);

            if (_cinemachineFramingTransposer)
            {
                // Distance is not part of the loop test, so it is set to its target here.
                _cinemachineFramingTransposer.m_CameraDistance = destinationCameraDistance;
            }


            // Releases the block taken at the start and clears the stored object, so a later
            // request does not unblock it a second time.
            if (dispatcher.characterBlock && atomicObject.Is("TypeControllerBlockable"))
            {
                atomicObject.InvokeAction("UnblockAction");
                _blockedAtomicObject = null;
            }

            yield return new WaitForFixedUpdate();
        }

        /// <summary>
        /// Runs every frame, so any other rotation written to the camera is replaced by the working
        /// angles.
        /// </summary>
        private void LateUpdate()
        {
            targetCinemachineVirtualCamera.transform.eulerAngles = _newEulerAngles;
        }
    }
}

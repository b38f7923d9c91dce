/*
 * Keeps one active spawn point and at most one spawned character, and owns the whole spawn and
 * teardown sequence. Activating a point only records its position and yaw. SpawnCharacter then
 * instantiates the prefab there, places and attaches the cameras, registers the character with the
 * move, rotate, jump and interact controllers, and raises OnCharacterSpawned.
 * DestroySpawnedCharacter undoes this wiring, and a death triggers a delayed respawn through the
 * active point.
 */
using System;
using Atomic.Extensions;
using Cinemachine;
using Plugins.SystemExt;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Game.Engine
{
    [DisallowMultipleComponent]
    public class SpawnCharacterManager : MonoBehaviour
    {
        /// <summary>
        /// Chooses which camera transform is handed to the selector at each spawn.
        /// </summary>
        enum CameraType
        {
            ThirdPersonCamera,
            TopDownCamera
        }

        [SerializeField] private DebugData debugData;

        [Space]
        [SerializeField] private EngineConfig engineConfig;
        [SerializeField] private Character characterPrefab;

        [Space]
        [UnityEngine.Serialization.FormerlySerializedAs("virtualCamera")]
        [SerializeField] private CinemachineVirtualCamera topDownCamera;
        [SerializeField] private CinemachineFreeLook thirdPersonCamera;
        [SerializeField] private SelectorInputController selectorInputCameraController;

        /// <summary>
        /// Typed as the base class so that either MoveController or MoveSpeedRateController can be
        /// assigned.
        /// </summary>
        [SerializeField] private BaseMoveController moveController;
        [SerializeField] private RotateController rotateController;
        [SerializeField] private JumpController jumpController;
        [SerializeField] private InteractController interactController;

        [Space]
        [SerializeField] private CameraType initCameraType;

        [Space]
        public Character characterSpawned;

        private static SpawnCharacterManager Instance { get; set; }
        public event EventHandler<SpawnCharacterPoint> OnCharacterSpawned;

        private SpawnCharacterPoint activatedSpawnCharacterPoint;
        /// <summary>
        /// The pose the next spawn uses, with only yaw kept; a point rotated (10, 90, 5) gives (0,
        /// 90, 0), so the character spawns upright.
        /// </summary>
        private Vector3 _debugPosition;
        private Vector3 _debugEulerAngles;

        /// <summary>
        /// Held so that a second death during the wait restarts the timer instead of queuing a
        /// second respawn.
        /// </summary>
        private Coroutine _loadPointCoroutine;

        public void ActivateSpawnCharacterPoint(SpawnCharacterPoint spawnCharacterPoint)
        {
            activatedSpawnCharacterPoint = spawnCharacterPoint;

            // Copies the point's position and yaw into the spawn pose; nothing is spawned here.
            activatedSpawnCharacterPoint.transform.Let(it =>
            {
                _debugPosition = it.position;
                _debugEulerAngles = new Vector3(0, it.eulerAngles.y, 0);
            });
        }

        public void SpawnCharacterAtNewDebugPosition(Vector3 debugPosition, Vector3 debugEulerAngles)
        {
            // An activated point is still required even though the pose comes from the arguments,
            // since a later death respawns through that point.
            if (!activatedSpawnCharacterPoint)
            {
                Debug.LogError("SpawnCharacterPoint not exists for method [ SpawnCharacter ]");
                return;
            }

            _debugPosition = debugPosition;
            _debugEulerAngles = new Vector3(0, debugEulerAngles.y, 0);

            DestroySpawnedCharacter();
            SpawnCharacter();
        }

        private void Awake()
        {
            if (Instance)
            {
                // Destroy on a component removes only that earlier component, not its GameObject;
                // the newest instance becomes Instance.
                Destroy(Instance);
                Debug.LogError($"Duplication instance of [ {GetType()} ] was destroyed");
            }

            Instance = this;
        }

        public void SpawnCharacter()
        {
            if (!Application.isPlaying)
            {
                Debug.LogError("Application not isPlaying for method [ SpawnCharacter ]");
                return;
            }

            if (characterSpawned)
            {
                Debug.LogError("Character exists for method [ SpawnCharacter ]");
                return;
            }

            if (!activatedSpawnCharacterPoint)
            {
                Debug.LogError("SpawnCharacterPoint not exists for method [ SpawnCharacter ]");
                return;
            }

            characterSpawned = Instantiate(characterPrefab, _debugPosition, _debugEulerAngles.ToQ());
            characterSpawned.core.lifeComponent.deathEvent.Subscribe(CharacterDeathEvent);

            //third camera
            thirdPersonCamera.transform.gameObject.SetActive(false);
            thirdPersonCamera.Follow = null;
            thirdPersonCamera.LookAt = null;

            var characterTransform = characterSpawned.transform;

            // For a character at the origin facing +Z: p2 = (0, 0, -5), p3 = (0, 5, -5), and p4 =
            // (0, -5, 5) points from p3 back at p1. The instance has no parent, so localPosition
            // equals its world position.
            var p1 = characterTransform.localPosition;   //start position
            var p2 = p1 + characterTransform.forward * -5;  // backward -5
            var p3 = p2 + new Vector3(0, 5, 0); // up +5
            var p4 = p1 - p3;   // look at start position
            if (debugData.isDebugging)
            {
                Debug.DrawLine(p1, p2, debugData.debugColor, debugData.debugLongDuration);
                Debug.DrawLine(p2, p3, debugData.debugColor, debugData.debugLongDuration);
                Debug.DrawRay(p3, p4, debugData.debugColor, debugData.debugLongDuration);
            }

            thirdPersonCamera.transform.position = p3;

            //virtual camera
            topDownCamera.Follow = characterSpawned.view.cameraFollowTransform;
            thirdPersonCamera.Follow = characterSpawned.view.cameraFollowTransform;
            thirdPersonCamera.LookAt = characterSpawned.view.cameraFollowTransform;

            //camera selector
            selectorInputCameraController.SetActiveTransformCamera(initCameraType == CameraType.TopDownCamera
                ? topDownCamera.transform
                : thirdPersonCamera.transform);

            //controllers init
            moveController.AddTarget(characterSpawned);
            moveController.ReInitTargetList();
            
            rotateController.AddTarget(characterSpawned);
            rotateController.ReInitTargetList();

            jumpController.AddTarget(characterSpawned);
            jumpController.ReInitTargetList();
            
            interactController.AddTarget(characterSpawned);
            interactController.ReInitTargetList();

            // Raised last, once cameras and controllers are wired, with the active point as the
            // argument.
            OnCharacterSpawned?.Invoke(this, activatedSpawnCharacterPoint);
        }

        private void CharacterDeathEvent()
        {
            if (!activatedSpawnCharacterPoint)
            {
                Debug.LogError("SpawnCharacterPoint not exists for method [ CharacterDeathEvent ]");
                return;
            }

            // A delay of zero or less means there is no automatic respawn after death.
            if (engineConfig.spawnCharacterDelayAfterDeath > 0f)
            {
                if (_loadPointCoroutine != null) StopCoroutine(_loadPointCoroutine);
                _loadPointCoroutine =
                    StartCoroutine(StartRuntimeLoadPoint(engineConfig.spawnCharacterDelayAfterDeath));
            }
        }

        private System.Collections.IEnumerator StartRuntimeLoadPoint(float delay)
        {
            yield return new WaitForSeconds(delay); // wait delay time

            // Uses whichever point is active when the wait ends; that point's SpawnCharacter
            // destroys the dead character before spawning a new one.
            activatedSpawnCharacterPoint.SpawnCharacter();
        }

        public void DestroySpawnedCharacter()
        {
            if (!characterSpawned)
            {
                return;
            }

            thirdPersonCamera.Follow = null;
            thirdPersonCamera.LookAt = null;

            topDownCamera.Follow = null;

            // The death handler is unsubscribed and the character is removed from every controller
            // before the object is destroyed, mirroring the spawn wiring.
            characterSpawned.core.lifeComponent.deathEvent.Unsubscribe(CharacterDeathEvent);

            moveController.RemoveTarget(characterSpawned);
            rotateController.RemoveTarget(characterSpawned);
            jumpController.RemoveTarget(characterSpawned);
            interactController.RemoveTarget(characterSpawned);

            Destroy(characterSpawned.gameObject);
            // Destroy takes effect at the end of the frame, so the field is cleared now to let a
            // spawn in the same frame pass its guard.
            characterSpawned = null;
        }
    }
}

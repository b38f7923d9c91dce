/*
 * While enabled, acts as a free-fly camera for choosing where the character respawns. OnEnable
 * finds the SpawnCharacterManager once, places cameraTarget ahead of and offset from the spawned
 * character, turns it to the character's yaw, and blocks the character. OnDisable unblocks it.
 * Each frame a ray is cast forward and slightly down from this transform. Pressing the interact
 * input respawns the character one unit above the hit point, using the camera's rotation.
 */
using Plugins.SystemExt;
using UnityEngine;

namespace Game.Engine
{
    /// <summary>
    /// Spawn position for player point
    /// </summary>
    [DisallowMultipleComponent]
    public class SpawnCharacterFreeFlyCamera : MonoBehaviour
    {
        [SerializeField]
        private DebugData debugData;
        
        [SerializeField] 
        private Transform cameraTarget;
        
        [SerializeField] 
        private Vector3 lookOffsetPosition;
        
        [SerializeField] 
        private Vector3 cameraOffsetPosition;
        
        private SpawnCharacterManager _spawnCharacterManager;

        [SerializeField]
        private InputButton interactInput;
        
        private void OnEnable()
        {
            if (_spawnCharacterManager == null)
            {
                _spawnCharacterManager = FindObjectOfType<SpawnCharacterManager>();    
            }

            var characterTransform = _spawnCharacterManager.characterSpawned.transform;
            var characterEulerAngles = characterTransform.eulerAngles;
            var characterPosition = characterTransform.position;

            // Only cameraOffsetPosition.z runs along the character's forward; x and y are then
            // added on world axes. For example, an offset of (0, 2, -3) puts the camera 3 units
            // behind the character and 2 units above it.
            var lookPosition = characterPosition + characterTransform.forward * cameraOffsetPosition.z;
            var cameraPosition = lookPosition + new Vector3(cameraOffsetPosition.x, cameraOffsetPosition.y, 0);

            if (debugData.isDebugging)
            {
                Debug.DrawLine(characterPosition, lookPosition, debugData.debugColor, debugData.debugLongDuration);
                Debug.DrawLine(lookPosition, cameraPosition, debugData.debugColor, debugData.debugLongDuration);
            }
            
            cameraTarget.position = cameraPosition;
            cameraTarget.eulerAngles = new Vector3(0, characterEulerAngles.y, 0);

            // Paired with the unblock in OnDisable, so the character stays blocked exactly while
            // this component is enabled.
            _spawnCharacterManager.characterSpawned.core.blockingComponent.blockAction.Invoke();
        }

        private void OnDisable()
        {
            _spawnCharacterManager.characterSpawned.core.blockingComponent.unblockAction.Invoke();
        }

        
        private void Update()
        {
            var startPoint = transform.position;
            // The end point is 100 units forward and one unit down, so the ray dips slightly below
            // the view direction; the cast is limited to 100 units.
            var endPoint = startPoint + transform.forward * 100f + Vector3.down;
            var direction = endPoint - startPoint;
            
            if (Physics.Raycast(startPoint, direction, out var hit, 100))
            {
                if (debugData.isDebugging)
                {
                    DebugDrawHelper.DrawCrossNormal(hit.point, hit.normal, 1, debugData.debugColor, debugData.debugDuration);    
                }
                
                if (interactInput.GetPressDown())
                {
                    _spawnCharacterManager.SpawnCharacterAtNewDebugPosition(hit.point + new Vector3(0,1,0), cameraTarget.eulerAngles);
                }
            }
        }
    }
}

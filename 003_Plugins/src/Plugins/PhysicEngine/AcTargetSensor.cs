/*
 * Looks for a nearby character each update and stores it in the blackboard under the fixed key 15,
 * or removes that entry when nothing qualifies. The searching character and the radius come from
 * blackboard keys, and OnGizmos draws the same sphere for inspection while playing.
 */
using AIModule;
using UnityEngine;

namespace Plugins.PhysicEngine
{
    [CreateAssetMenu(fileName = "AcTargetSensor", menuName = "Config/Game Engine/AI/Character/New AcTargetSensor")]
    public class AcTargetSensor : AIMechanics, IAIGizmos
    {
        [SerializeField]
        [BlackboardKey]
        private ushort targetSensorAtomicCharacterKey;
        
        [SerializeField]
        [BlackboardKey]
        private ushort targetSensorRadiusKey;
        
        /// <summary>
        /// Only colliders on these layers are returned by the overlap query.
        /// </summary>
        [SerializeField]
        private LayerMask layerMask;

        public override void OnUpdate(IBlackboard blackboard, float deltaTime)
        {
            if (!blackboard.TryGetObject<AtomicCharacter>(targetSensorAtomicCharacterKey, out var targetSensorAtomicCharacterValue))
            {
                Debug.Log($"Key [ {targetSensorAtomicCharacterKey} ] not found in [ {blackboard.GetType()} ] for [ {GetType()} ]");
                return;
            }
            
            if (!blackboard.TryGetFloat(targetSensorRadiusKey, out var targetSensorRadiusValue))
            {
                Debug.Log($"Key [ {targetSensorRadiusKey} ] not found in [ {blackboard.GetType()} ] for [ {GetType()} ]");
                return;
            }
            
            // The buffer holds 32 colliders, so at most 32 hits are examined per update; a new
            // buffer is allocated on every call.
            var hitColliders = new Collider[32];

            var hitLength = Physics.OverlapSphereNonAlloc(targetSensorAtomicCharacterValue.transform.position, targetSensorRadiusValue, hitColliders, layerMask);

            for (var i = 0; i < hitLength; i++)
            {
                // The first hit carrying an AtomicCharacter tagged TypeLifeable is stored and ends
                // the update, so later hits in the buffer are ignored.
                if (hitColliders[i].TryGetComponent(out AtomicCharacter atomicCharacter) && atomicCharacter.Is("TypeLifeable"))
                {
                    blackboard.SetObject(15, atomicCharacter);

                    Debug.DrawLine(targetSensorAtomicCharacterValue.transform.position, atomicCharacter.transform.position, Color.red);
                    
                    return;
                }
            }
            
            // Reached only when no hit qualified, so a target that leaves the radius is cleared on
            // the next update.
            blackboard.DeleteObject(15);
        }

        public void OnGizmos(IBlackboard blackboard)
        {
            // Unlike OnUpdate, missing keys here return silently, so gizmo drawing adds no log
            // output.
            if (!blackboard.TryGetObject<AtomicCharacter>(targetSensorAtomicCharacterKey, out var targetSensorAtomicCharacterValue))
            {
                return;
            }
            
            if (!blackboard.TryGetFloat(targetSensorRadiusKey, out var targetSensorRadiusValue))
            {
                return;
            }
            
            Gizmos.color = Color.magenta;
            
            Gizmos.DrawWireSphere(targetSensorAtomicCharacterValue.transform.position, targetSensorRadiusValue);
        }
    }
}

/*
 * Steers a character along an array of transforms read from a blackboard, one point at a time.
 * Each update reads every required key and logs and returns if one is missing. It then either
 * writes move and rotate input toward the current point, or, once that point is within the
 * stopping distance, advances the stored index. At the ends of the array the index either wraps
 * around (loop mode) or bounces back by flipping the reverse flag. Reaching an end can also clear
 * the can-move flag. The index and both flags live in the blackboard, so each update continues
 * from what the previous one wrote.
 */
using AIModule;
using Plugins.PhysicEngine;
using Plugins.SystemExt;
using UnityEngine;
using UnityEngine.Assertions;

namespace Game.Engine
{
    [CreateAssetMenu(fileName = "AcMoveThrowPoints", menuName = "Config/Game Engine/AI/Character/New AcMoveThrowPoints")]
    public sealed class AcMoveThrowPoints : AIMechanics
    {
        /// <summary>
        /// Blackboard key of the AtomicCharacter whose input component receives the move and rotate
        /// directions.
        /// </summary>
        [SerializeField]
        [BlackboardKey]
        private ushort atomicCharacterKey;
        
        [SerializeField]
        [BlackboardKey]
        private ushort pointArrayKey;
        
        /// <summary>
        /// Key of the int index of the point being approached; it is written back only when that
        /// point is reached.
        /// </summary>
        [SerializeField]
        [BlackboardKey]
        private ushort pointArrayIndexKey;
        
        [SerializeField]
        [BlackboardKey]
        private ushort stoppingDistanceKey;
        
        /// <summary>
        /// Key of the bool that gates movement; it is read before anything else, and this class
        /// sets it to false at an end of the array when stopping on end is enabled.
        /// </summary>
        [SerializeField]
        [BlackboardKey]
        private ushort canMoveKey;
        
        [SerializeField]
        [BlackboardKey]
        private ushort loopMoveKey;
        
        /// <summary>
        /// Key of the direction flag; true walks the index downward, and in bounce-back mode this
        /// class flips it at each end.
        /// </summary>
        [SerializeField]
        [BlackboardKey]
        private ushort isReverseKey;
        
        [SerializeField]
        [BlackboardKey]
        private ushort enableStopOnEndOfArrayKey;

        public override void OnUpdate(IBlackboard blackboard, float deltaTime)
        {
            if (!blackboard.TryGetBool(canMoveKey, out var canMoveValue))
            {
                Debug.Log($"Key [ {canMoveKey} ] not found in [ {blackboard.GetType()} ] for [ {GetType()} ]");
                return;
            }
            
            if (!blackboard.TryGetObject<AtomicCharacter>(atomicCharacterKey, out var atomicCharacter))
            {
                Debug.Log($"Key [ {atomicCharacterKey} ] not found in [ {blackboard.GetType()} ] for [ {GetType()} ]");
                return;
            }
            
            // With movement off, both input vectors are zeroed so the character does not keep its
            // last input; the remaining keys are not read in this case.
            if (!canMoveValue)
            {
                atomicCharacter.input.inputComponent.inputMoveDirection.Value = Vector3.zero;
                
                atomicCharacter.input.inputComponent.inputRotateDirection.Value = Vector3.zero;
                
                return;
            }
            
            if (!blackboard.TryGetObject<Transform[]>(pointArrayKey, out var pointArrayValue))
            {
                Debug.Log($"Key [ {pointArrayKey} ] not found in [ {blackboard.GetType()} ] for [ {GetType()} ]");
                return;
            }

            // At least two points are required because the bounce-back branches jump to Length - 2
            // and to 1, which must both be valid indices.
            if (pointArrayValue.Length < 2)
            {
                Debug.Log($"Not insufficient length [ {pointArrayValue.Length} ] in [ {blackboard.GetType()} ] for [ {GetType()} ]");
                return;
            }
            
            if (!blackboard.TryGetInt(pointArrayIndexKey, out var pointArrayIndex))
            {
                Debug.Log($"Key [ {pointArrayIndexKey} ] not found in [ {blackboard.GetType()} ] for [ {GetType()} ]");
                return;
            }

            if (!blackboard.TryGetFloat(stoppingDistanceKey, out var stoppingDistanceValue))
            {
                Debug.Log($"Key [ {stoppingDistanceKey} ] not found in [ {blackboard.GetType()} ] for [ {GetType()} ]");
                return;
            }
            
            if (!blackboard.TryGetBool(loopMoveKey, out var loopMoveValue))
            {
                Debug.Log($"Key [ {loopMoveKey} ] not found in [ {blackboard.GetType()} ] for [ {GetType()} ]");
                return;
            }
            
            if (!blackboard.TryGetBool(isReverseKey, out var isReverseValue))
            {
                Debug.Log($"Key [ {isReverseKey} ] not found in [ {blackboard.GetType()} ] for [ {GetType()} ]");
                return;
            }
            
            if (!blackboard.TryGetBool(enableStopOnEndOfArrayKey, out var enableStopOnEndOfArrayValue))
            {
                Debug.Log($"Key [ {enableStopOnEndOfArrayKey} ] not found in [ {blackboard.GetType()} ] for [ {GetType()} ]");
                return;
            }
            
            // Both positions pass through TruncateY, so the character and the point are treated
            // the same way before the offset is taken.
            var currentPosition = atomicCharacter.transform.position.TruncateY();
            
            var directionTarget = (pointArrayValue[pointArrayIndex].position.TruncateY() - currentPosition);

            // Squared lengths avoid a square root: a stopping distance of 0.5 gives a limit of
            // 0.25, so an offset of (0.3, 0, 0.4) counts as reached. In this branch no input is
            // written, so move and rotate input keep their previous values.
            if (directionTarget.sqrMagnitude <= stoppingDistanceValue * stoppingDistanceValue)
            {
                //check loop, if forward array[0] to array[n], rollback 0, check stop on end, reset
                //else reverse, array[n] to array[0], rollback n, check stop on end, reset
                if (loopMoveValue)
                {
                    // Wrap-around forward: with 4 points the index goes 2, then 3; the next step
                    // gives 4, which is past the end, so the index becomes 0.
                    if (!isReverseValue)
                    {
                        if (++pointArrayIndex > pointArrayValue.Length - 1)
                        {
                            pointArrayIndex = 0;
                            
                            if (enableStopOnEndOfArrayValue)
                            {
                                blackboard.SetBool(canMoveKey, false);
                            }
                        }
                    }
                    else
                    {
                        // Wrap-around backward: from 0 the decrement gives -1, so the index
                        // becomes Length - 1, which is 3 for 4 points.
                        if (--pointArrayIndex < 0)
                        {
                            pointArrayIndex = pointArrayValue.Length - 1;
                            
                            if (enableStopOnEndOfArrayValue)
                            {
                                blackboard.SetBool(canMoveKey, false);
                            }
                        }
                    }
                }
                else if (!isReverseValue)
                {
                    // Bounce-back forward: with 4 points, stepping past index 3 sets the index to
                    // 2 and the reverse flag to true, so the last point is not targeted twice in a
                    // row.
                    if (++pointArrayIndex > pointArrayValue.Length - 1)
                    {
                        pointArrayIndex = pointArrayValue.Length - 2;
                        
                        blackboard.SetBool(isReverseKey, true);
                        
                        if (enableStopOnEndOfArrayValue)
                        {
                            blackboard.SetBool(canMoveKey, false);
                        }
                    }
                }
                else
                {
                    // Bounce-back backward: stepping below 0 sets the index to 1 and clears the
                    // reverse flag, so the next pass runs forward from the second point.
                    if (--pointArrayIndex < 0)
                    {
                        pointArrayIndex = 1;
                        
                        blackboard.SetBool(isReverseKey, false);
                        
                        if (enableStopOnEndOfArrayValue)
                        {
                            blackboard.SetBool(canMoveKey, false);
                        }
                    }
                }
                    
                // The new index is stored once for all branches; the reverse and can-move flags
                // written above take effect on the next update, when they are read back.
                blackboard.SetInt(pointArrayIndexKey, pointArrayIndex);
            }
            else
            {
                // The offset is non-zero here because its squared length exceeds the limit, so
                // normalizing it gives a unit move direction. The rotate input copies that
                // direction so the character faces where it walks.
                atomicCharacter.input.inputComponent.inputMoveDirection.Value = directionTarget.normalized;
                
                atomicCharacter.input.inputComponent.inputRotateDirection.Value = atomicCharacter.input.inputComponent.inputMoveDirection.Value;
            }
        }
    }
}

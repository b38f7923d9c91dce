/*
 * Moves a target transform through an array of waypoints held on the blackboard, one step per
 * update. It reads every required value first and stops at the first missing one. It then either
 * steps the target toward the current point, turning it to face the point, or, once the point is
 * reached, picks the next index. Past either end the index wraps around or reverses, depending on
 * loopMove, and canMove can be cleared there so the target halts. The chosen index and direction
 * are written back to the blackboard for the next call.
 */
using AIModule;
using UnityEngine;

namespace Game.Engine
{
    /// <summary>
    /// Механика.
    ///
    /// Цель: Перемещать цель по координатам из массива точек.
    /// </summary>
    [CreateAssetMenu(
        fileName = "MoveTargetThrowPoints",
        menuName = "Config/Game Engine/AI/Mechanics/Transform/New MoveTargetThrowPoints")]
    public sealed class MoveTargetThrowPoints : AIMechanics
    {
        /// <summary>
        /// Each key names a blackboard entry whose value is read fresh on every update, so changes
        /// on the blackboard take effect on the next frame.
        /// </summary>
        [SerializeField, BlackboardKey]
        private ushort targetKey;

        [SerializeField, BlackboardKey]
        private ushort pointArrayKey;

        [SerializeField, BlackboardKey]
        private ushort pointArrayIndexKey;

        [SerializeField, BlackboardKey]
        private ushort stoppingDistanceKey;

        [SerializeField, BlackboardKey]
        private ushort canMoveKey;

        [SerializeField, BlackboardKey]
        private ushort moveSpeedKey;

        [SerializeField, BlackboardKey]
        private ushort canRotateKey;

        [SerializeField, BlackboardKey]
        private ushort rotateSpeedKey;

        [SerializeField, BlackboardKey]
        private ushort loopMoveKey;

        [SerializeField, BlackboardKey]
        private ushort isReverseKey;

        [SerializeField, BlackboardKey]
        private ushort enableStopOnEndOfArrayKey;
        
        public override void OnUpdate(IBlackboard blackboard, float deltaTime)
        {
            if (blackboard.TryGetObject(targetKey, out Transform target) == false)
            {
                Debug.Log($"Key [ {targetKey} ] not found in [ {blackboard.GetType()} ] for [ {GetType()} ]");

                return;
            }

            if (blackboard.TryGetObject(pointArrayKey, out Transform[] points) == false)
            {
                Debug.Log($"Key [ {pointArrayKey} ] not found in [ {blackboard.GetType()} ] for [ {GetType()} ]");

                return;
            }

            // At least two points are needed because the reversing path turns around to index
            // Length - 2 or 1.
            if (points.Length < 2)
            {
                Debug.Log($"Not insufficient length [ {points.Length} ] in [ {blackboard.GetType()} ] for [ {GetType()} ]");

                return;
            }

            // The stored index is used directly to read the array, so it must lie between 0 and
            // Length - 1.
            if (blackboard.TryGetInt(pointArrayIndexKey, out int index) == false)
            {
                Debug.Log($"Key [ {pointArrayIndexKey} ] not found in [ {blackboard.GetType()} ] for [ {GetType()} ]");

                return;
            }

            if (blackboard.TryGetFloat(stoppingDistanceKey, out float stoppingDistance) == false)
            {
                Debug.Log($"Key [ {stoppingDistanceKey} ] not found in [ {blackboard.GetType()} ] for [ {GetType()} ]");

                return;
            }

            if (blackboard.TryGetFloat(moveSpeedKey, out float moveSpeed) == false)
            {
                Debug.Log($"Key [ {moveSpeedKey} ] not found in [ {blackboard.GetType()} ] for [ {GetType()} ]");

                return;
            }

            if (blackboard.TryGetFloat(rotateSpeedKey, out float rotateSpeed) == false)
            {
                Debug.Log($"Key [ {rotateSpeedKey} ] not found in [ {blackboard.GetType()} ] for [ {GetType()} ]");

                return;
            }

            if (blackboard.TryGetBool(loopMoveKey, out bool loopMove) == false)
            {
                Debug.Log($"Key [ {loopMoveKey} ] not found in [ {blackboard.GetType()} ] for [ {GetType()} ]");

                return;
            }
            
            if (blackboard.TryGetBool(isReverseKey, out bool isReverse) == false)
            {
                Debug.Log($"Key [ {isReverseKey} ] not found in [ {blackboard.GetType()} ] for [ {GetType()} ]");

                return;
            }

            if (blackboard.TryGetBool(canMoveKey, out bool canMove) == false)
            {
                Debug.Log($"Key [ {canMoveKey} ] not found in [ {blackboard.GetType()} ] for [ {GetType()} ]");

                return;
            }

            if (blackboard.TryGetBool(canRotateKey, out bool canRotate) == false)
            {
                Debug.Log($"Key [ {canRotateKey} ] not found in [ {blackboard.GetType()} ] for [ {GetType()} ]");

                return;
            }

            if (blackboard.TryGetBool(enableStopOnEndOfArrayKey, out bool enableStopOnEndOfArray) == false)
            {
                Debug.Log($"Key [ {enableStopOnEndOfArrayKey} ] not found in [ {blackboard.GetType()} ] for [ {GetType()} ]");

                return;
            }
            
            // With movement off, the target neither moves nor advances its index, though every key
            // has still been checked.
            if (canMove == false)
            {
                return;
            }

            Vector3 targetPosition = target.position;
            Vector3 direction = points[index].position - targetPosition;
            
            // Squared lengths avoid a square root; a stopping distance of 0.5 counts the point as
            // reached within sqrMagnitude 0.25.
            if (direction.sqrMagnitude <= stoppingDistance * stoppingDistance)
            {
                // Looping with 4 points: going forward from index 3 wraps to 0 and going backward
                // from 0 wraps to 3, and isReverse is left unchanged.
                if (loopMove)
                {
                    if (isReverse == false)
                    {
                        index++;

                        if (index > points.Length - 1)
                        {
                            index = 0;

                            // canMove is cleared only at the wrap, after the index is already set,
                            // so turning movement back on resumes from the wrapped index.
                            if (enableStopOnEndOfArray)
                            {
                                blackboard.SetBool(canMoveKey, false);
                            }
                        }
                    }
                    else
                    {
                        index--;

                        if (index < 0)
                        {
                            index = points.Length - 1;

                            if (enableStopOnEndOfArray)
                            {
                                blackboard.SetBool(canMoveKey, false);
                            }
                        }     
                    }
                }
                else
                {
                    // Back and forth with 4 points: stepping forward past index 3 goes to 2 and
                    // sets isReverse, and stepping back below 0 goes to 1 and clears it, so the
                    // end point is not visited twice in a row.
                    if (isReverse == false)
                    {
                        index++;

                        if (index > points.Length - 1)
                        {
                            index = points.Length - 2;
                            blackboard.SetBool(isReverseKey, true);

                            if (enableStopOnEndOfArray)
                            {
                                blackboard.SetBool(canMoveKey, false);
                            }
                        }
                    }
                    else
                    {
                        index--;

                        if (index < 0)
                        {
                            index = 1;
                            blackboard.SetBool(isReverseKey, false);

                            if (enableStopOnEndOfArray)
                            {
                                blackboard.SetBool(canMoveKey, false);
                            }
                        }
                    }
                }
                // Arrival frames only store the index and return, so movement toward the new point
                // starts on the next call.
                blackboard.SetInt(pointArrayIndexKey, index);

                return;
            }
            
            // Example: moveSpeed 3 at deltaTime 0.02 moves the target 0.06 units straight toward
            // the point.
            target.position += direction.normalized * moveSpeed * deltaTime;

            if (canRotate)
            {
                // direction is never zero here, because a zero offset always passes the arrival
                // check above.
                Quaternion lookRotation = Quaternion.LookRotation(direction, Vector3.up);
                float rotateSpeedDeltaTime = rotateSpeed * deltaTime;
                // rotateSpeed times deltaTime is the fraction of the remaining turn taken this
                // frame, and Slerp clamps it to 0..1. So 5 at deltaTime 0.02 closes 10% of the
                // gap, and values of 1 or more snap the target to face the point.
                target.rotation = Quaternion.Slerp(target.rotation, lookRotation, rotateSpeedDeltaTime);
            }
        }
    }
}

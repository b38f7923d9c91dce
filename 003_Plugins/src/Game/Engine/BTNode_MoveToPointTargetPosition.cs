/*
 * Behaviour tree node that steers a character toward a position stored on the blackboard. Each
 * tick it writes a normalized direction into the character's input component. It stays Continuos
 * until the distance falls within the stopping distance read from the blackboard, then returns
 * Complete; a missing key returns Error. OnEnable and OnDisable both zero the move and rotate
 * inputs, so the character does not keep a stale direction when the node starts or is left.
 */
using System;

using AIModule;

using Plugins.PhysicEngine;
using Plugins.SystemExt;

using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class BTNode_MoveToPointTargetPosition : BTNode
    {
        public override string Name => "Move To Point Target Position";

        [SerializeField]
        [BlackboardKey]
        private ushort atomicCharacterKey;
        [SerializeField]
        [BlackboardKey]
        private ushort pointTargetPositionKey;
        [SerializeField]
        [BlackboardKey]
        private ushort stoppingDistanceKey;

        protected override BTState OnUpdate(IBlackboard blackboard, float deltaTime)
        {
            if (
                !blackboard.TryGetObject(atomicCharacterKey, out AtomicCharacter selfCharacter) ||
                !blackboard.TryGetVector3(pointTargetPositionKey, out var targetPosition) ||
                !blackboard.TryGetFloat(stoppingDistanceKey, out float stoppingDistance)
                )
            {
                return BTState.Error;
            }

            // Arrive the target position.
            var selfPosition = selfCharacter.transform.position.TruncateY();
            // The self position goes through TruncateY while the stored target is used unchanged,
            // so the target should be stored the same way, as
            // BTNode_AssignPointFromPointArrayByIndex does.
            var vectorToTarget = targetPosition - selfPosition;
            // Squared lengths avoid a square root: self (0,0,0), target (3,0,4), stop 5 gives 25
            // <= 25, so the node completes; with stop 4, 25 > 16 and it keeps moving.
            if (vectorToTarget.sqrMagnitude <= stoppingDistance * stoppingDistance)
            {
                // Stop moving.
                return BTState.Complete;
            }

            // Draw debug.
            UnityEngine.Debug.DrawLine(selfPosition, targetPosition, UnityEngine.Color.green);

            // Not yet arrived so continue moving.
            selfCharacter.input.inputComponent.inputMoveDirection.Value = vectorToTarget.normalized;
            // Rotation copies the move direction so the character faces the way it walks.
            selfCharacter.input.inputComponent.inputRotateDirection.Value = selfCharacter.input.inputComponent.inputMoveDirection.Value;

            return BTState.Continuos;
        }

        /// <summary>
        /// Clears any direction left by an earlier node before this one starts writing.
        /// </summary>
        protected override void OnEnable(IBlackboard blackboard)
        {
            if (!blackboard.TryGetObject(atomicCharacterKey, out AtomicCharacter character)) { return; }

            character.input.inputComponent.inputMoveDirection.Value = UnityEngine.Vector3.zero;
            character.input.inputComponent.inputRotateDirection.Value = UnityEngine.Vector3.zero;
        }

        protected override void OnDisable(IBlackboard blackboard)
        {
            if (!blackboard.TryGetObject(atomicCharacterKey, out AtomicCharacter character)) { return; }

            character.input.inputComponent.inputMoveDirection.Value = UnityEngine.Vector3.zero;
            character.input.inputComponent.inputRotateDirection.Value = UnityEngine.Vector3.zero;
        }
    }
}

/*
 * Behaviour tree node that chases the character held in the sensor-target key by writing
 * normalized move and rotate directions into the acting character's input each tick. Unlike the
 * point-target variant, the stopping distance is fixed in the inspector. The target's position is
 * re-read every tick, so a moving target is followed. Returns Error if either character is
 * missing, Continuos while out of range and Complete once within range. Input is zeroed on enable
 * and disable.
 */
using System;

using AIModule;

using Plugins.PhysicEngine;
using Plugins.SystemExt;

using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class BTNode_MoveToTargetSensorTarget : BTNode
    {
        public override string Name => "Move To Target Sensor Target Position";

        /// <summary>
        /// Default 0.2 units, compared squared against the distance.
        /// </summary>
        [SerializeField]
        private float stoppingDistance = 0.2f;
        [SerializeField]
        [BlackboardKey]
        private ushort atomicCharacterKey;
        [SerializeField]
        [BlackboardKey]
        private ushort targetSensorTargetKey;

        protected override BTState OnUpdate(IBlackboard blackboard, float deltaTime)
        {
            if (
                !blackboard.TryGetObject(atomicCharacterKey, out AtomicCharacter selfCharacter) ||
                !blackboard.TryGetObject(targetSensorTargetKey, out AtomicCharacter targetCharacter)
                )
            {
                return BTState.Error;
            }

            // Arrive the target position.
            var selfPosition = selfCharacter.transform.position.TruncateY();
            // Both positions go through TruncateY, so the range check and the direction are
            // measured on the same terms for both characters.
            var targetPosition = targetCharacter.transform.position.TruncateY();
            var vectorToTarget = targetPosition - selfPosition;
            // With stoppingDistance 0.2 the bound is 0.04: a target 0.15 away (0.0225) completes,
            // one 0.3 away (0.09) continues.
            if (vectorToTarget.sqrMagnitude <= stoppingDistance * stoppingDistance)
            {
                // Stop moving.
                return BTState.Complete;
            }

            // Draw debug.
            UnityEngine.Debug.DrawLine(selfPosition, targetPosition, Color.green);

            // Not yet arrived so continue moving.
            selfCharacter.input.inputComponent.inputMoveDirection.Value = vectorToTarget.normalized;
            selfCharacter.input.inputComponent.inputRotateDirection.Value = selfCharacter.input.inputComponent.inputMoveDirection.Value;

            return BTState.Continuos;
        }

        protected override void OnEnable(IBlackboard blackboard)
        {
            if (!blackboard.TryGetObject(atomicCharacterKey, out AtomicCharacter character)) { return; }

            character.input.inputComponent.inputMoveDirection.Value = Vector3.zero;
            character.input.inputComponent.inputRotateDirection.Value = Vector3.zero;
        }

        /// <summary>
        /// Zeroing here stops the character when the node is disabled, instead of leaving the last
        /// chase direction in its input.
        /// </summary>
        protected override void OnDisable(IBlackboard blackboard)
        {
            if (!blackboard.TryGetObject(atomicCharacterKey, out AtomicCharacter character)) { return; }

            character.input.inputComponent.inputMoveDirection.Value = Vector3.zero;
            character.input.inputComponent.inputRotateDirection.Value = Vector3.zero;
        }
    }
}

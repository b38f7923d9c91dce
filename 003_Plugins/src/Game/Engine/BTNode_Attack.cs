/*
 * Behaviour tree node that fires the character's weapon attack input once and completes in the
 * same tick. It returns Error unless both the acting character and the sensor target resolve as
 * AtomicCharacter from the blackboard.
 */
using System;

using AIModule;

using Plugins.PhysicEngine;

using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class BTNode_Attack : BTNode
    {
        public override string Name => "Attack";

        [SerializeField]
        [BlackboardKey]
        private ushort atomicCharacterKey;
        [SerializeField]
        [BlackboardKey]
        private ushort targetSensorTargetKey;

        protected override BTState OnUpdate(IBlackboard blackboard, float deltaTime)
        {
            // The target is fetched only to require that one exists; it is not passed to the
            // attack input.
            if (
                !blackboard.TryGetObject(atomicCharacterKey, out AtomicCharacter selfCharacter) ||
                !blackboard.TryGetObject(targetSensorTargetKey, out AtomicCharacter targetCharacter)
                )
            {
                return BTState.Error;
            }

            // Actions.
            selfCharacter.input.inputComponent.inputWeaponAttackAction.Invoke();

            return BTState.Complete;
        }

        protected override void OnEnable(IBlackboard blackboard)
        {
        }

        protected override void OnDisable(IBlackboard blackboard)
        {
        }
    }
}

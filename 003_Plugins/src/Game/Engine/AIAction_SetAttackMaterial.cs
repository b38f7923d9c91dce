/*
 * AI action asset that switches a character's view to the attack material set in the inspector.
 * The character is read from the blackboard by key, and nothing happens when that key yields no
 * AtomicCharacter.
 */
using AIModule;

using Plugins.PhysicEngine;

using UnityEngine;

namespace Game.Engine
{
    [CreateAssetMenu(fileName = "AIAction_SetAttackMaterial", menuName = "Config/Game Engine/AI/Character/New AIAction_SetAttackMaterial")]
    public class AIAction_SetAttackMaterial : AIAction
    {
        [SerializeField]
        [BlackboardKey]
        private ushort atomicCharacterKey;
        [SerializeField] private Material attackMaterial = default;

        public override void Perform(IBlackboard blackboard)
        {
            if (!blackboard.TryGetObject(atomicCharacterKey, out AtomicCharacter character)) { return; }

            character.view.SetAttackMaterial(attackMaterial);
        }
    }
}

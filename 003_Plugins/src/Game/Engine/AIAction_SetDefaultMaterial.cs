/*
 * AI action asset that tells a character's view to restore its default material. The character is
 * read from the blackboard by key, and nothing happens when it cannot be resolved.
 */
using AIModule;

using Plugins.PhysicEngine;

using UnityEngine;

namespace Game.Engine
{
    [CreateAssetMenu(fileName = "AIAction_SetDefaultMaterial", menuName = "Config/Game Engine/AI/Character/New AIAction_SetDefaultMaterial")]
    public class AIAction_SetDefaultMaterial : AIAction
    {
        [SerializeField]
        [BlackboardKey]
        private ushort atomicCharacterKey;

        public override void Perform(IBlackboard blackboard)
        {
            if (!blackboard.TryGetObject(atomicCharacterKey, out AtomicCharacter character)) { return; }

            character.view.SetDefaultMaterial();
        }
    }
}

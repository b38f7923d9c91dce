/*
 * AI action asset that looks up a GameObject on the blackboard by key and activates or deactivates
 * it according to the configured flag. If the key yields no GameObject, it does nothing.
 */
using AIModule;

using UnityEngine;

namespace Game.Engine
{
    [CreateAssetMenu(fileName = "AIAction_SetActiveGameObject", menuName = "Config/Game Engine/AI/Character/New AIAction_SetActiveGameObject")]
    public class AIAction_SetActiveGameObject : AIAction
    {
        [BlackboardKey][SerializeField] private ushort gameObjectKey;
        [SerializeField] private bool active;

        public override void Perform(IBlackboard blackboard)
        {
            if (!blackboard.TryGetObject(gameObjectKey, out GameObject go)) { return; }

            go.SetActive(active);
        }
    }
}

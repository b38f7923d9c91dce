/*
 * Collects string keys for interaction. They cover a passive-interactable type, the active
 * interact action, and the passive interact object with its interact, enter and exit actions.
 */
using Atomic.Behaviours;
using Atomic.Objects;
using Game.Engine.Interact;

namespace Game.Engine
{
    public static class InteractAPI
    {
        public const string TypePassiveInteractable = "TypePassiveInteractable";
        
        public const string ActiveInteractAction = "ActiveInteractAction";
        
        public const string PassiveInteractObject = "PassiveInteractObject";
        
        public const string PassiveInteractAction = "PassiveInteractAction";
        
        public const string PassiveInteractEnterAction = "PassiveInteractEnterAction";
        
        public const string PassiveInteractExitAction = "PassiveInteractExitAction";
    }
}

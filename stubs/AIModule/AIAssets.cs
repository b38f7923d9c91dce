// Replaces the outside AIModule library: the assets an AIBehaviour runs (mechanics, actions, conditions).
using UnityEngine;

namespace AIModule
{
    /// <summary>
    /// Per-frame logic ticked by an AIBehaviour; a shared asset, so its state lives in the blackboard.
    /// </summary>
    public abstract class AIMechanics : ScriptableObject
    {
        public abstract void OnUpdate(IBlackboard blackboard, float deltaTime);
    }

    /// <summary>
    /// A one-shot action, performed by the tree's BTNode_Action.
    /// </summary>
    public abstract class AIAction : ScriptableObject
    {
        public abstract void Perform(IBlackboard blackboard);
    }

    /// <summary>
    /// A predicate, checked by the tree's BTNode_Condition.
    /// </summary>
    public abstract class AICondition : ScriptableObject
    {
        public abstract bool Check(IBlackboard blackboard);
    }

    /// <summary>
    /// Mechanics that draw gizmos; AIBehaviour.OnGizmos calls them.
    /// </summary>
    public interface IAIGizmos
    {
        void OnGizmos(IBlackboard blackboard);
    }
}

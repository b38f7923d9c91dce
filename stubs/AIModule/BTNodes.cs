// Replaces the outside AIModule library: the plain sequence, condition and action nodes of a behaviour tree.
using System;
using UnityEngine;

namespace AIModule
{
    /// <summary>
    /// Runs its children in order while they complete: Complete when every child completes, Error at the first
    /// child's Error; a run resumes at the child that answered Continuos.
    /// </summary>
    [Serializable]
    public sealed class BTNode_Sequence : BTNode
    {
        [SerializeReference]
        private BTNode[] children = new BTNode[0];

        [NonSerialized]
        private int current;

        public override string Name => "Sequence";

        protected override void OnEnable(IBlackboard blackboard)
        {
            current = 0;
        }

        protected override BTState OnUpdate(IBlackboard blackboard, float deltaTime)
        {
            for (; current < children.Length; current++)
            {
                BTState state = children[current].Run(blackboard, deltaTime);
                if (state != BTState.Complete)
                {
                    return state;
                }
            }

            return BTState.Complete;
        }

        protected override void OnDisable(IBlackboard blackboard)
        {
            if (current < children.Length)
            {
                children[current].Abort(blackboard);
            }
        }
    }

    /// <summary>
    /// Complete when its condition holds, Error otherwise.
    /// </summary>
    [Serializable]
    public sealed class BTNode_Condition : BTNode
    {
        [SerializeField]
        private AICondition condition;

        public override string Name => "Condition";

        protected override BTState OnUpdate(IBlackboard blackboard, float deltaTime)
        {
            return condition.Check(blackboard) ? BTState.Complete : BTState.Error;
        }
    }

    /// <summary>
    /// Performs its action and completes.
    /// </summary>
    [Serializable]
    public sealed class BTNode_Action : BTNode
    {
        [SerializeField]
        private AIAction action;

        public override string Name => "Action";

        protected override BTState OnUpdate(IBlackboard blackboard, float deltaTime)
        {
            action.Perform(blackboard);
            return BTState.Complete;
        }
    }
}

// Replaces the outside AIModule library: the behaviour-tree node and its run lifecycle.
using System;

namespace AIModule
{
    /// <summary>
    /// Result of a node's tick: Continuos (still running), Complete (success) or Error (failure).
    /// </summary>
    public enum BTState
    {
        Continuos,
        Complete,
        Error
    }

    /// <summary>
    /// A behaviour-tree node, a serializable class held by [SerializeReference]. A run calls OnEnable on its first
    /// tick, OnUpdate every tick while it answers Continuos, and OnDisable once when it answers Complete or Error or
    /// is aborted; the next run starts with OnEnable again.
    /// </summary>
    [Serializable]
    public abstract class BTNode
    {
        [NonSerialized]
        private bool isRunning;

        public abstract string Name { get; }

        public BTState Run(IBlackboard blackboard, float deltaTime)
        {
            if (!isRunning)
            {
                isRunning = true;
                OnEnable(blackboard);
            }

            BTState state = OnUpdate(blackboard, deltaTime);
            if (state != BTState.Continuos)
            {
                isRunning = false;
                OnDisable(blackboard);
            }

            return state;
        }

        /// <summary>
        /// Ends a run that is still going, calling OnDisable.
        /// </summary>
        public void Abort(IBlackboard blackboard)
        {
            if (isRunning)
            {
                isRunning = false;
                OnDisable(blackboard);
            }
        }

        protected abstract BTState OnUpdate(IBlackboard blackboard, float deltaTime);

        protected virtual void OnEnable(IBlackboard blackboard)
        {
        }

        protected virtual void OnDisable(IBlackboard blackboard)
        {
        }
    }
}

// Replaces the outside AIModule library: the AI behaviour that ticks mechanics and runs a behaviour tree.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AIModule
{
    /// <summary>
    /// An AI held by its component (AIContainer, AiAtomicCharacterController), which forwards its lifecycle. Between
    /// OnStart and OnStop each OnUpdate ticks the mechanics in order and then runs the tree once; a tree that ends
    /// starts a new run on the next update. OnStop aborts a run still going.
    /// </summary>
    [Serializable]
    public sealed class AIBehaviour
    {
        [SerializeField]
        private Blackboard blackboard;

        [SerializeField]
        private List<AIMechanics> mechanics = new List<AIMechanics>();

        [SerializeReference]
        private BTNode root;

        [NonSerialized]
        private bool isStarted;

        public void OnStart()
        {
            isStarted = true;
        }

        public void OnStop()
        {
            isStarted = false;
            root?.Abort(blackboard);
        }

        public void OnUpdate(float deltaTime)
        {
            if (!isStarted)
            {
                return;
            }

            foreach (AIMechanics mechanic in mechanics)
            {
                mechanic.OnUpdate(blackboard, deltaTime);
            }

            root?.Run(blackboard, deltaTime);
        }

        public void OnGizmos()
        {
            foreach (AIMechanics mechanic in mechanics)
            {
                if (mechanic is IAIGizmos gizmos)
                {
                    gizmos.OnGizmos(blackboard);
                }
            }
        }
    }
}

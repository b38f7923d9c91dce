/*
 * Behaviour tree node that returns Continuos until the configured duration of game time has passed
 * since it was enabled, then returns Complete.
 */
using System;

using AIModule;

using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class BTNode_WaitForSeconds : BTNode
    {
        public override string Name => "Wait For Seconds";

        [SerializeField]
        private float duration = 1f;
        [SerializeField]
        [HideInInspector]
        private float startTime;

        protected override void OnEnable(IBlackboard blackboard)
        {
            base.OnEnable(blackboard);

            // Reset on each enable, so every activation waits the full duration again.
            startTime = Time.time;
        }

        protected override BTState OnUpdate(IBlackboard blackboard, float deltaTime)
        {
            // Time.time is scaled game time, so pausing via timeScale also pauses the wait.
            return Time.time - startTime >= duration ? BTState.Complete : BTState.Continuos;
        }
    }
}

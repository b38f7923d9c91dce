/*
 * Behaviour tree node that advances the stored point index by one, wrapping around the point
 * array, and writes it back to the blackboard in a single tick.
 */
using System;

using AIModule;

using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class BTNode_NextPointArrayIndex : BTNode
    {
        public override string Name => "Next Point Array Index";

        [SerializeField]
        [BlackboardKey]
        private ushort pointArrayKey;

        [SerializeField]
        [BlackboardKey]
        private ushort pointArrayIndexKey;

        protected override BTState OnUpdate(IBlackboard blackboard, float deltaTime)
        {
            if (
                !blackboard.TryGetObject(pointArrayKey, out Transform[] pointArray) ||
                !blackboard.TryGetInt(pointArrayIndexKey, out int currentPointIndex)
                )
            {
                return BTState.Error;
            }

            currentPointIndex++;
            // With 4 points, index 3 becomes 4 % 4 = 0. An empty array makes the integer modulo
            // throw DivideByZeroException.
            currentPointIndex %= pointArray.Length;
            blackboard.SetInt(pointArrayIndexKey, currentPointIndex);
            return BTState.Complete;
        }
    }
}

/*
 * Behaviour tree node that reads a Transform array and an index from the blackboard. It passes the
 * indexed point's position through TruncateY and writes it to a target-position key, completing in
 * one tick, so that a movement node reading that key can steer toward it.
 */
using System;

using AIModule;

using Plugins.SystemExt;

using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class BTNode_AssignPointFromPointArrayByIndex : BTNode
    {
        public override string Name => "Assign Point From Point Array by Index";

        [SerializeField]
        [BlackboardKey]
        private ushort pointArrayKey;

        [SerializeField]
        [BlackboardKey]
        private ushort pointArrayIndexKey;

        [SerializeField]
        [BlackboardKey]
        private ushort pointTargetPositionKey;


        protected override BTState OnUpdate(IBlackboard blackboard, float deltaTime)
        {
            if (
                !blackboard.TryGetObject(pointArrayKey, out Transform[] targetTransformArray) ||
                !blackboard.TryGetInt(pointArrayIndexKey, out int currentPointIndex)
                )
            {
                return BTState.Error;
            }

            // Precondition: the index must lie in 0..Length-1, which BTNode_NextPointArrayIndex
            // keeps by wrapping with a modulo.
            Vector3 pointPosition = targetTransformArray[currentPointIndex].position.TruncateY();

            blackboard.SetVector3(pointTargetPositionKey, pointPosition);

            return BTState.Complete;
        }
    }
}

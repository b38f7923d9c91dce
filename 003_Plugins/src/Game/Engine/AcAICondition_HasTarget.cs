/*
 * AI condition asset that reports whether the blackboard holds a target whose "IsAlive" value is
 * true, optionally inverted.
 */
using AIModule;

using Atomic.Objects;

using UnityEngine;

namespace Game.Engine
{
    [CreateAssetMenu(fileName = "AcAICondition_HasTarget", menuName = "Config/Game Engine/AI/Character/New AcAICondition_HasTarget")]
    public sealed class AcAICondition_HasTarget : AICondition
    {
        [SerializeField]
        [BlackboardKey]
        private ushort targetSensorTargetKey;
        [SerializeField]
        private bool notApplier = false;

        public override bool Check(IBlackboard blackboard)
        {
            // Short-circuits to false when the target is missing, has no "IsAlive"
            // IAtomicValue<bool>, or that value is false, so a missing target and a dead one give
            // the same result.
            var result = blackboard.TryGetObject(targetSensorTargetKey, out IAtomicObject target) &&
                target.TryGet("IsAlive", out Atomic.Elements.IAtomicValue<bool> isAlive) &&
                isAlive.Value;

            // With notApplier set, the condition means "no living target", e.g. true when the key
            // is empty.
            if (notApplier)
            {
                result = !result;
            }

            return result;
        }
    }
}

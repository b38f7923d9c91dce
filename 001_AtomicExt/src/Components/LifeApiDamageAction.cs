/*
 * Applies damage to the target atomic object passed to Invoke. The damage is packed with optional
 * owner, hit point, normal and tag sources set in Compose. Only the damage source is required; any
 * source left null gives a null field in TakeDamageArgs through the null-conditional reads.
 */
using System;
using Atomic.Elements;
using Atomic.Extensions;
using Atomic.Objects;
using UnityEngine;

namespace AtomicExt.Components
{
    [Serializable]
    public sealed class LifeApiDamageAction : IAtomicAction<IAtomicObject>
    {
        private IAtomicValue<IAtomicObject> owner;
        private IAtomicValue<int> damage;
        private IAtomicValue<Vector3> point;
        private IAtomicValue<Vector3> normal;
        private IAtomicEvent<IAtomicObject> damageEvent;
        private IAtomicValue<string> tag;

        public void Compose(IAtomicValue<int> damageRef,
            IAtomicValue<IAtomicObject> ownerRef = null, IAtomicEvent<IAtomicObject> damageEventRef = null,
            IAtomicValue<Vector3> pointRef = null, IAtomicValue<Vector3> normalRef = null,
            IAtomicValue<string> tagRef = null)
        {
            owner = ownerRef;
            damage = damageRef;
            damageEvent = damageEventRef;
            point = pointRef;
            normal = normalRef;
            tag = tagRef;
        }

        public void Invoke(IAtomicObject target)
        {
            var args = new TakeDamageArgs(damage.Value, point?.Value, normal?.Value, owner?.Value, tag?.Value);
            target.InvokeAction("TakeDamageAction", args);
            // The event receives the target after its "TakeDamageAction" has been invoked,
            // whatever that action did with the damage.
            damageEvent?.Invoke(target);
        }
    }
}

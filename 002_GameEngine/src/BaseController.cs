/*
 * Common base for controllers that hold a serialized set of AtomicObject targets and let other
 * code add, remove and rebind them.
 */
using Atomic.Objects;
using UnityEngine;

namespace Game.Engine
{
    public abstract class BaseController : MonoBehaviour
    {
        [SerializeField] protected AtomicObject[] targets;

        public abstract void AddTarget(AtomicObject newTarget);

        public abstract void RemoveTarget(AtomicObject removeTarget);

        public abstract void ReInitTargetList();
    }
}

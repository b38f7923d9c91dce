/*
 * Base for effects authored as assets: subclasses define Apply and Discard on a target
 * AtomicBehaviour.
 */
using Atomic.Behaviours;

namespace Game.Engine
{
    public abstract class ScriptableEffect : UnityEngine.ScriptableObject, IEffect
    {
        public abstract void Apply(AtomicBehaviour obj);
        public abstract void Discard(AtomicBehaviour obj);
    }
}

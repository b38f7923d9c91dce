/*
 * Describes an effect that can be applied to and discarded from an AtomicBehaviour.
 */
using Atomic.Behaviours;

namespace Game.Engine
{
    public interface IEffect
    {
        void Apply(AtomicBehaviour obj);
        
        void Discard(AtomicBehaviour obj);
    }
}

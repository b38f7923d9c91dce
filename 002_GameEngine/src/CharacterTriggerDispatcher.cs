using Atomic.Objects;
using UnityEngine;

namespace Game.Engine
{
    /// <summary>
    /// Passes on only the enters of objects marked TypeCharacter.
    /// </summary>
    public sealed class CharacterTriggerDispatcher : TriggerDispatcher
    {
        protected override bool CanDispatch(Collider other)
        {
            return other.TryGetComponent(out AtomicObject atomicObject) && atomicObject.Is("TypeCharacter");
        }
    }
}

using System;
using System.Collections.Generic;
using Atomic.Behaviours;

namespace Game.Engine
{
    /// <summary>
    /// Applies effects to its owner and keeps them until they are discarded. A completable effect
    /// is discarded when it reports completion. Applying a kept effect again, or discarding one
    /// that is not kept, does nothing.
    /// </summary>
    [Serializable]
    public sealed class EffectManager
    {
        private readonly List<IEffect> _effects = new List<IEffect>();
        private AtomicBehaviour _owner;

        public void Compose(AtomicBehaviour owner)
        {
            _owner = owner;
        }

        public void ApplyEffect(IEffect effect)
        {
            if (_effects.Contains(effect))
            {
                return;
            }

            _effects.Add(effect);
            // The callback is set before Apply, so an effect that completes at once is discarded.
            if (effect is ICompletableEffect completableEffect)
            {
                completableEffect.SetCallback(DiscardEffect);
            }

            effect.Apply(_owner);
        }

        public void DiscardEffect(IEffect effect)
        {
            if (!_effects.Remove(effect))
            {
                return;
            }

            effect.Discard(_owner);
        }
    }
}

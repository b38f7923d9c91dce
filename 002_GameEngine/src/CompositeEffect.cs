using System;
using Atomic.Behaviours;
using UnityEngine;

namespace Game.Engine
{
    /// <summary>
    /// A prefab holding several effects that are applied and discarded together. When one of them
    /// completes, the whole composite completes; discarding it destroys its object.
    /// </summary>
    public sealed class CompositeEffect : MonoBehaviour, ICompletableEffect
    {
        [SerializeReference] private IEffect[] effects;

        private Action<IEffect> _callback;

        void ICompletableEffect.SetCallback(Action<IEffect> callback) => _callback = callback;

        public void Apply(AtomicBehaviour obj)
        {
            foreach (var effect in effects)
            {
                if (effect is ICompletableEffect completableEffect)
                {
                    completableEffect.SetCallback(OnEffectCompleted);
                }

                effect.Apply(obj);
            }
        }

        public void Discard(AtomicBehaviour obj)
        {
            foreach (var effect in effects)
            {
                effect.Discard(obj);
            }

            Destroy(gameObject);
        }

        private void OnEffectCompleted(IEffect effect)
        {
            _callback?.Invoke(this);
        }
    }
}

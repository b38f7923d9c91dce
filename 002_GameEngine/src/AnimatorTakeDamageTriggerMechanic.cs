/*
 * Fires the animator's TakeDamageTrigger each time the take-damage event is raised while this
 * mechanic is enabled. Enable subscribes and Disable unsubscribes, and they must be called in
 * pairs.
 */
using System;
using Atomic.Behaviours;
using Atomic.Elements;
using AtomicExt.Components;

namespace Game.Engine
{
    public sealed class AnimatorTakeDamageTriggerMechanic : IEnable, ILogic, IDisable
    {
        private static readonly string TakeDamageTrigger = "TakeDamageTrigger";
        private readonly UnityEngine.Animator _animator;
        private readonly IAtomicEvent<TakeDamageArgs> _takeDamageEvent;
        
        public AnimatorTakeDamageTriggerMechanic(UnityEngine.Animator animator, IAtomicEvent<TakeDamageArgs> takeDamageEvent)
        {
            _animator = animator;
            _takeDamageEvent = takeDamageEvent;
        }

        public void Enable()
        {
            _takeDamageEvent.Subscribe(OnTakeDamageEvent);
        }
        
        /// <summary>
        /// The damage arguments are ignored, so every hit fires the same trigger, whatever it
        /// carries.
        /// </summary>
        private void OnTakeDamageEvent(TakeDamageArgs obj)
        {
            // Passes the trigger by name, which Unity hashes on every call.
            _animator.SetTrigger(TakeDamageTrigger);
        }

        public void Disable()
        {
            _takeDamageEvent.Unsubscribe(OnTakeDamageEvent);
        }
    }
}

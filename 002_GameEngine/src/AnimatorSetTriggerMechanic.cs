/*
 * Turns values from an observable of AnimatorTriggerEnum into animator triggers, remembering the
 * most recent one in a shared variable. Enable subscribes and Disable unsubscribes, so triggers
 * arriving while it is disabled are neither stored nor fired.
 */
using System;
using Atomic.Behaviours;
using Atomic.Elements;
using UnityEngine;
using UnityEngine.Serialization;

namespace Game.Engine
{
    public sealed class AnimatorSetTriggerMechanic : IEnable, ILogic, IDisable
    {
        private readonly Animator _animator;
        private readonly IAtomicObservable<AnimatorTriggerEnum> _eventTrigger;
        private readonly IAtomicVariable<AnimatorTriggerEnum> _currentAnimatorTrigger;

        public AnimatorSetTriggerMechanic(Animator animator, IAtomicObservable<AnimatorTriggerEnum> eventTrigger, IAtomicVariable<AnimatorTriggerEnum> currentAnimatorTrigger)
        {
            _animator = animator;
            _eventTrigger = eventTrigger;
            _currentAnimatorTrigger = currentAnimatorTrigger;
        }

        public void Enable()
        {
            _eventTrigger.Subscribe(OnEventTrigger);
        }

        private void OnEventTrigger(AnimatorTriggerEnum value)
        {
            // Stored before the trigger is set, so readers of the variable, such as
            // AnimatorTriggerComponent's currentTriggerName, already see the new trigger.
            _currentAnimatorTrigger.Value = value;
            // The trigger name is the enum member's ToString, so each AnimatorTriggerEnum member
            // must match an animator trigger of the same name.
            _animator.SetTrigger(_currentAnimatorTrigger.Value.ToString());
        }

        public void Disable()
        {
            _eventTrigger.Unsubscribe(OnEventTrigger);
        }
    }
}

/*
 * Serializable bundle that owns the atomic events for animator triggers and wires them to three
 * helpers. Compose builds the set-trigger mechanic, which fires requested triggers and records the
 * last one, plus two dispatcher observers that fan animation-event names out to the begin,
 * trigger, end and footstep events. Compose must run before Enable and Disable, because those
 * calls dereference the helpers it creates. Enable and Disable forward to all three helpers in the
 * same order.
 */
using System;
using Atomic.Behaviours;
using Atomic.Elements;
using Plugins.SystemExt;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class AnimatorTriggerComponent : IDisposable, IEnable, ILogic, IDisable
    {
        /// <summary>
        /// Exposes the name of the most recent trigger once Compose has bound it.
        /// </summary>
        public AtomicFunction<string> currentTriggerName;
        
        /// <summary>
        /// Shared by the composed name function and the set-trigger mechanic, which writes it
        /// before firing each trigger.
        /// </summary>
        [HideInInspector] public AtomicVariable<AnimatorTriggerEnum> currentAnimatorTrigger;
        [HideInInspector] public AtomicEvent<AnimatorTriggerEnum> animSetTriggerEvent;

        [HideInInspector] public AtomicEvent isAnimationBeginEvent;
        [HideInInspector] public AtomicEvent isAnimationTriggerEvent;
        [HideInInspector] public AtomicEvent isAnimationEndEvent;
        [HideInInspector] public AtomicEvent isAnimationFootstepRightEvent;
        [HideInInspector] public AtomicEvent isAnimationFootstepLeftEvent;


        private AnimatorSetTriggerMechanic _animatorSetTriggerMechanic;
        private AnimatorBeginEndTriggerObserver _animatorBeginEndTriggerObserver;
        private AnimatorFootstepTriggerObserver _animatorFootstepTriggerObserver;

        /// <summary>
        /// The animator and dispatcher are passed to the helpers here; building them again replaces
        /// the old helpers without unsubscribing them.
        /// </summary>
        public void Compose(Animator animator, AnimatorDispatcher dispatcher)
        {
            // The lambda reads the variable on every call instead of caching it, so the name
            // always follows the latest trigger.
            currentTriggerName.Compose(() => currentAnimatorTrigger.Value.ToString());
            
            // The serialized event and variable instances are passed in directly, so raising
            // animSetTriggerEvent from elsewhere reaches the animator.
            _animatorSetTriggerMechanic = new AnimatorSetTriggerMechanic(animator, animSetTriggerEvent, currentAnimatorTrigger);
            _animatorBeginEndTriggerObserver = new AnimatorBeginEndTriggerObserver(dispatcher, isAnimationBeginEvent, isAnimationTriggerEvent, isAnimationEndEvent);
            _animatorFootstepTriggerObserver = new AnimatorFootstepTriggerObserver(dispatcher, isAnimationFootstepRightEvent, isAnimationFootstepLeftEvent);
        }

        public void Enable()
        {
            _animatorSetTriggerMechanic.Enable();
            _animatorBeginEndTriggerObserver.Enable();
            _animatorFootstepTriggerObserver.Enable();
        }

        public void Disable()
        {
            _animatorSetTriggerMechanic.Disable();
            _animatorBeginEndTriggerObserver.Disable();
            _animatorFootstepTriggerObserver.Disable();
        }

        /// <summary>
        /// Releases the trigger variable and, if it is assigned, the set-trigger event.
        /// </summary>
        public void Dispose()
        {
            currentAnimatorTrigger.Dispose();
            animSetTriggerEvent?.Dispose();
        }
    }
}

/*
 * Routes the right and left footstep names sent by an AnimatorDispatcher to two atomic events.
 * Enable subscribes to OnAnimEvent and Disable unsubscribes, and the two must be paired to avoid a
 * duplicate handler.
 */
using System;
using Atomic.Behaviours;
using Atomic.Elements;
using Plugins.SystemExt;

namespace Game.Engine
{
    public sealed class AnimatorFootstepTriggerObserver : IEnable, ILogic, IDisable
    {
        /// <summary>
        /// Matched ordinally and case-sensitively against the name the dispatcher passes.
        /// </summary>
        private static readonly string IsAnimationFootstepRight = "IsAnimationFootstepRight";
        private static readonly string IsAnimationFootstepLeft = "IsAnimationFootstepLeft";

        private readonly AnimatorDispatcher dispatcher;

        private readonly IAtomicEvent isAnimationFootstepRightEvent;
        private readonly IAtomicEvent isAnimationFootstepLeftEvent;

        public AnimatorFootstepTriggerObserver(AnimatorDispatcher dispatcher, IAtomicEvent isAnimationFootstepRightEvent, IAtomicEvent isAnimationFootstepLeftEvent)
        {
            this.dispatcher = dispatcher;
            this.isAnimationFootstepRightEvent = isAnimationFootstepRightEvent;
            this.isAnimationFootstepLeftEvent = isAnimationFootstepLeftEvent;
        }

        public void Enable()
        {
            dispatcher.OnAnimEvent += OnDispatcherAnimEvent;
        }

        /// <summary>
        /// At most one event fires per name, and other names are ignored, so this observer can
        /// share a dispatcher with the begin/end observer.
        /// </summary>
        private void OnDispatcherAnimEvent(string animEvent)
        {
            if (animEvent.Equals(IsAnimationFootstepRight))
            {
                // An unassigned event is skipped rather than throwing.
                isAnimationFootstepRightEvent?.Invoke();
                return;
            }

            if (animEvent.Equals(IsAnimationFootstepLeft))
            {
                isAnimationFootstepLeftEvent?.Invoke();
            }
        }

        public void Disable()
        {
            dispatcher.OnAnimEvent -= OnDispatcherAnimEvent;
        }
    }
}

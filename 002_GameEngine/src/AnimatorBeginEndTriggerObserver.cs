/*
 * Routes animator event names from an AnimatorDispatcher to three atomic events: animation begin,
 * mid-animation trigger and animation end. Enable attaches the handler to the dispatcher's
 * OnAnimEvent and Disable detaches it. The two calls must be paired, because a second Enable
 * without Disable adds the handler a second time and each name would then fire twice.
 */
using System;
using Atomic.Behaviours;
using Atomic.Elements;
using Plugins.SystemExt;

namespace Game.Engine
{
    public sealed class AnimatorBeginEndTriggerObserver : IEnable, ILogic, IDisable
    {
        /// <summary>
        /// Names the dispatcher must send exactly; string.Equals compares them ordinally and
        /// case-sensitively.
        /// </summary>
        private static readonly string IsAnimationBegin = "IsAnimationBegin";
        private static readonly string IsAnimationEnd = "IsAnimationEnd";
        private static readonly string IsAnimationTrigger = "IsAnimationTrigger";

        private readonly AnimatorDispatcher dispatcher;
        
        private readonly IAtomicEvent isAnimationBeginEvent;
        private readonly IAtomicEvent isAnimationTriggerEvent;
        private readonly IAtomicEvent isAnimationEndEvent;

        public AnimatorBeginEndTriggerObserver(AnimatorDispatcher dispatcher, IAtomicEvent isAnimationBeginEvent, IAtomicEvent isAnimationTriggerEvent, IAtomicEvent isAnimationEndEvent)
        {
            this.dispatcher = dispatcher;
            this.isAnimationBeginEvent = isAnimationBeginEvent;
            this.isAnimationTriggerEvent = isAnimationTriggerEvent;
            this.isAnimationEndEvent = isAnimationEndEvent;
        }

        public void Enable()
        {
            dispatcher.OnAnimEvent += OnDispatcherAnimEvent;
        }

        /// <summary>
        /// Tests the three names in order and fires at most one event per call; a name matching
        /// none is ignored. animEvent must not be null, since Equals is called on it.
        /// </summary>
        private void OnDispatcherAnimEvent(string animEvent)
        {
            if (animEvent.Equals(IsAnimationBegin))
            {
                // Null-conditional, so an unassigned event consumes its name without effect.
                isAnimationBeginEvent?.Invoke();
                return;
            }
            
            if (animEvent.Equals(IsAnimationTrigger))
            {
                isAnimationTriggerEvent?.Invoke();
                return;
            }
            
            if (animEvent.Equals(IsAnimationEnd))
            {
                isAnimationEndEvent?.Invoke();
            }
        }

        public void Disable()
        {
            dispatcher.OnAnimEvent -= OnDispatcherAnimEvent;
        }
    }
}

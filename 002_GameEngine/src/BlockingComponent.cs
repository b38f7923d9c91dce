/*
 * Holds a single blocking flag and exposes it through two complementary functions, plus block and
 * unblock actions that set the flag and announce the new state on an event. Compose must run
 * before the functions or actions are invoked, because it binds their bodies.
 */
using System;
using Atomic.Elements;
using Atomic.Objects;
using Unity.Collections;

namespace Game.Engine
{
    [Serializable]
    public sealed class BlockingComponent : IDisposable
    {
        /// <summary>
        /// IsBlocked and IsActived are always opposites, since both read the same isBlocking value.
        /// </summary>
        public AtomicFunction<bool> IsBlocked;
        public AtomicFunction<bool> IsActived;
        
        [GetAttribute("BlockAction")] public AtomicAction blockAction;
        [GetAttribute("UnblockAction")] public AtomicAction unblockAction;
        public AtomicEvent<bool> blockingStateChangeEvent;

        /// <summary>
        /// Private state; other code changes it only through blockAction and unblockAction.
        /// </summary>
        [ReadOnly]
        private AtomicVariable<bool> isBlocking = new(false);

        public void Compose()
        {
            IsBlocked.Compose(() => isBlocking.Value);
            IsActived.Compose(() => !isBlocking.Value);

            blockAction.Compose(() =>
            {
                isBlocking.Value = true;
                // Fires on every call, even if the flag was already true, so listeners can receive
                // repeated equal values.
                blockingStateChangeEvent.Invoke(isBlocking.Value);
            });

            unblockAction.Compose(() =>
            {
                isBlocking.Value = false;
                blockingStateChangeEvent.Invoke(isBlocking.Value);
            });
        }

        public void Dispose()
        {
            isBlocking.Dispose();
            blockingStateChangeEvent.Dispose();
        }
    }
}

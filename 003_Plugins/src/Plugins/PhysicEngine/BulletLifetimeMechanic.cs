/*
 * Connects a countdown timer to a death event: while it is enabled, the timer finishing raises
 * deathEvent once through OnFinished. Disable removes the handler so that an inactive bullet's
 * timer cannot fire it.
 */
using Atomic.Behaviours;
using Atomic.Elements;
using Plugins.SystemExt;

namespace Plugins.PhysicEngine
{
    public class BulletLifetimeMechanic : IEnable, IDisable
    {
        private readonly TimeDown timeDown;
        private readonly IAtomicEvent deathEvent;

        public BulletLifetimeMechanic(TimeDown timeDown, IAtomicEvent deathEvent)
        {
            this.timeDown = timeDown;
            this.deathEvent = deathEvent;
        }

        public void Enable()
        {
            timeDown.OnFinished += OnCountdownFinished;
        }

        private void OnCountdownFinished()
        {
            deathEvent?.Invoke();
        }

        public void Disable()
        {
            timeDown.OnFinished -= OnCountdownFinished;
        }
    }
}

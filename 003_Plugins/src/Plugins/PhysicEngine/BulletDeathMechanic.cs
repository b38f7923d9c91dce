/*
 * Handles a bullet's death event by returning the bullet to its pool or removing it. If the object
 * has an ITransformPoolable that reports itself as poolable, it is only deactivated so it can be
 * reused; otherwise it is destroyed. Subscription lasts from Enable to Disable.
 */
using Atomic.Behaviours;
using Atomic.Elements;
using AtomicExt.Components;
using UnityEngine;

namespace Plugins.PhysicEngine
{
    public class BulletDeathMechanic : IEnable, IDisable
    {
        private readonly GameObject gameObject;
        private readonly IAtomicEvent deathEvent;

        public BulletDeathMechanic(GameObject gameObject, IAtomicEvent deathEvent)
        {
            this.gameObject = gameObject;
            this.deathEvent = deathEvent;
        }

        public void Enable()
        {
            deathEvent.Subscribe(OnDeathEvent);
        }

        private void OnDeathEvent()
        {
            if (gameObject.TryGetComponent<ITransformPoolable>(out var poolable) && poolable.IsPoolable())
            {
                // Deactivation triggers OnDisable on the bullet, which unsubscribes this handler
                // until the bullet is spawned again.
                gameObject.SetActive(false);
            }                        
            else
            {
                Object.Destroy(gameObject);
            }
        }

        public void Disable()
        {
            deathEvent.Unsubscribe(OnDeathEvent);
        }
    }
}

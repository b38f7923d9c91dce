/*
 * Base for pooled projectiles: it moves forward along its own facing each frame, counts down a
 * lifetime, and ends on collision or timeout. Three mechanics share one deathEvent: collision
 * applies damage and raises it, lifetime expiry raises it, and the death mechanic either
 * deactivates the bullet for reuse or destroys it. The mechanics subscribe in OnEnable and
 * unsubscribe in OnDisable, so only active bullets react. Awake composes everything and loads
 * speed and lifetime from the config before the first OnEnable.
 */
using AtomicExt.Components;
using Atomic.Extensions;
using Atomic.Behaviours;
using Atomic.Objects;
using UnityEngine;
using Atomic.Elements;
using Plugins.SystemExt;

namespace Plugins.PhysicEngine
{
    public abstract class BulletBase : AtomicBehaviour, ITransformPoolable
    {
        [SerializeField]
        private BulletConfig bulletConfig;
        [Section]
        public TransformComponent transformComponent;
        [Section]
        public TransformMoveComponent transformMoveComponent;
        /// <summary>
        /// Countdown that starts at bulletConfig.lifeDuration; when it finishes, the lifetime
        /// mechanic raises deathEvent.
        /// </summary>
        public TimeDown lifeTime;
        [SerializeField]
        private AtomicEvent deathEvent;
        /// <summary>
        /// Raised from OnCollisionEnter; the collision mechanic listens to it.
        /// </summary>
        [SerializeField]
        private AtomicEvent<Collision> collisionEnter;
        private BulletCollisionMechanic _bulletCollisionMechanic;
        private BulletLifetimeMechanic _bulletLifetimeMechanic;
        private BulletDeathMechanic _bulletDeathMechanic;

        #region AtomicBehaviour

        public override void Compose()
        {
            transformComponent.Compose(transform);
            transformMoveComponent.Compose(transformComponent.transform);
            
            // The damage is captured as a value once, at compose time, from the config.
            _bulletCollisionMechanic = new BulletCollisionMechanic(collisionEnter, bulletConfig.damage.AsValue(), deathEvent);
            _bulletLifetimeMechanic = new BulletLifetimeMechanic(lifeTime, deathEvent);
            _bulletDeathMechanic = new BulletDeathMechanic(transformComponent.transform.gameObject, deathEvent);

            base.Compose();
        }

        private void Awake()
        {
            Compose();
            // Speed and lifetime are applied after Compose because they are written into the
            // components Compose sets up.
            transformMoveComponent.moveSpeed.Value = bulletConfig.speed;
            lifeTime.currentTime = bulletConfig.lifeDuration;
            lifeTime.duration = bulletConfig.lifeDuration;
        }

        private void Update()
        {
            var deltaTime = Time.deltaTime;
            OnUpdate(deltaTime);
            // The timer is ticked before movement, so a bullet whose time runs out this frame can
            // be deactivated before it moves again.
            lifeTime.Tick(deltaTime);
            // Direction is re-read from the transform every frame, so a rotated bullet keeps
            // flying straight ahead along its new facing.
            transformMoveComponent.moveDirection.Value = transformComponent.transform.forward;
            transformMoveComponent.OnUpdate(deltaTime);
        }

        private void OnEnable()
        {
            Enable();
            // A reused bullet from the pool starts again with its full lifetime instead of
            // whatever was left from its previous flight.
            lifeTime.Reset();
            _bulletLifetimeMechanic.Enable();
            _bulletCollisionMechanic.Enable();
            _bulletDeathMechanic.Enable();
        }

        private void OnDisable()
        {
            Disable();
            // Unsubscribing here keeps a deactivated pooled bullet from reacting to death or
            // collision events while it waits in the pool.
            _bulletLifetimeMechanic.Disable();
            _bulletCollisionMechanic.Disable();
            _bulletDeathMechanic.Disable();
        }

        private void Dispose()
        {
            transformMoveComponent.Dispose();
            deathEvent?.Dispose();
        }

        private void OnDestroy()
        {
            Dispose();
        }
        #endregion

        #region MonoBehaviour system's methods

        private void OnCollisionEnter(Collision other)
        {
            collisionEnter?.Invoke(other);
        }

        #endregion

        #region ITransformPoolable

        /// <summary>
        /// Set by whoever spawns the bullet; when it is true, death deactivates the bullet instead
        /// of destroying it.
        /// </summary>
        private bool _isPoolable;
        
        public void SetPoolable(bool value)
        {
            _isPoolable = value;
        }

        public bool IsPoolable()
        {
            return _isPoolable;
        }

        #endregion
    }
}

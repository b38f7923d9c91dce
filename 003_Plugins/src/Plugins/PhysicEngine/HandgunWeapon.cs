/*
 * Handgun weapon that fires pooled bullets from a nozzle and is limited by an ammo count taken
 * from its config. Compose orders the setup: the ammo component first, then the base attack
 * action, then the ammo check as an extra attack condition, and finally the pool and the per-shot
 * handler. Each accepted attack spends one round, restarts the muzzle sound and particles, and
 * spawns a bullet at the nozzle.
 */
using AtomicExt.Components;
using UnityEngine;

namespace Plugins.PhysicEngine
{
    public sealed class HandgunWeapon : WeaponBase
    {
        [SerializeField]
        private HandgunWeaponConfig weaponConfig;
        [SerializeField]
        private Transform bulletPrefab;
        [SerializeField]
        private Transform nozzlePoint;
        [SerializeField]
        private AudioSource nozzleSfx;
        [SerializeField] 
        private ParticleSystem nozzleVfx;
        [SerializeField]
        private AmmoComponent ammoComponent;
        private TransformPoolDynamic _transformPoolDynamic;

        public override WeaponConfig WeaponConfig => weaponConfig;

        #region WeaponBase

        public override void Compose()
        {
            ammoComponent.Compose();
            // The starting ammo is copied from the config into the ammo component each time
            // Compose runs.
            ammoComponent.capacity.Value = weaponConfig.ammoCapacity;
            base.Compose();
            // attackAction stops raising attackEvent once the magazine is empty.
            attackCondition.Append(ammoComponent.notEmpty);
            _transformPoolDynamic = TransformPoolDynamic.CreateGlobalTransformPoolDynamic(
                name + "_" + bulletPrefab.name, bulletPrefab, 50, 15);
            attackEvent.Subscribe(() =>
            {
                // The round is spent before the bullet spawns; at zero ammo this handler is never
                // reached because of the condition above.
                ammoComponent.useAction.Invoke();

                if (nozzleSfx)
                {
                    nozzleSfx.Stop();
                    nozzleSfx.Play();
                }

                if (nozzleVfx)
                {
                    // Stopping the particles first lets each shot restart the muzzle flash from
                    // the beginning.
                    nozzleVfx.Stop();
                    nozzleVfx.Play();
                }

                _transformPoolDynamic.PoolSpawnPoint(nozzlePoint);
            });
        }

        /// <summary>
        /// Releases the ammo event and the base events, then destroys the bullet pool.
        /// </summary>
        public override void Dispose()
        {
            ammoComponent.Dispose();
            base.Dispose();
            Destroy(_transformPoolDynamic);
        }

        #endregion
    }
}

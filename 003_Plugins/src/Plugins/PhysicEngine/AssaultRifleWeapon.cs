/*
 * A ranged weapon that fires pooled bullets from a nozzle point while it still has ammo. Compose
 * sets up the ammo component, fills it from the config, lets the base class build attackAction,
 * and then adds an ammo check to attackCondition. The bullet pool is created and each attack is
 * wired to spend a round, restart the muzzle sound and particles, and spawn a bullet. Dispose
 * releases the ammo event, the base events and the pool.
 */
using AtomicExt.Components;
using UnityEngine;

namespace Plugins.PhysicEngine
{
    public sealed class AssaultRifleWeapon : WeaponBase
    {
        [SerializeField]
        private AssaultRifleWeaponConfig weaponConfig;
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
            // The ammo component is composed first so its notEmpty function has a body before it
            // is appended as an attack condition below.
            ammoComponent.Compose();
            ammoComponent.capacity.Value = weaponConfig.ammoCapacity;
            base.Compose();
            // Once capacity reaches 0, notEmpty returns false and attackAction stops raising
            // attackEvent.
            attackCondition.Append(ammoComponent.notEmpty);
            // The pool is named from this object's name and the bullet prefab's name, so
            // differently named rifles get differently named pools.
            _transformPoolDynamic = TransformPoolDynamic.CreateGlobalTransformPoolDynamic(
                name + "_" + bulletPrefab.name, bulletPrefab, 50, 15);
            attackEvent.Subscribe(() =>
            {
                ammoComponent.useAction.Invoke();

                // Stop before Play restarts the clip on every shot, even if the previous shot's
                // sound is still playing.
                if (nozzleSfx)
                {
                    nozzleSfx.Stop();
                    nozzleSfx.Play();
                }

                if (nozzleVfx)
                {
                    nozzleVfx.Stop();
                    nozzleVfx.Play();
                }

                // The bullet is spawned at the nozzle's transform, so it takes the nozzle's
                // position and facing.
                _transformPoolDynamic.PoolSpawnPoint(nozzlePoint);
            });
        }

        public override void Dispose()
        {
            ammoComponent.Dispose();
            base.Dispose();
            Destroy(_transformPoolDynamic);
        }

        #endregion
    }
}

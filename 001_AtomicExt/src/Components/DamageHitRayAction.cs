/*
 * Casts a ray from the nozzle transform along its forward axis and damages lifeable atomic objects
 * hit within the current distance value. Invoke builds the ray, and the mode chooses between a
 * single Physics.Raycast and a non-alloc cast into a shared 32-slot buffer. Each hit goes through
 * LifeApiDamage, which skips colliders without an atomic object or without the "TypeLifeable"
 * type.
 */
using System;
using Atomic.Elements;
using Atomic.Extensions;
using Atomic.Objects;
using UnityEngine;

namespace AtomicExt.Components
{
    [Serializable]
    public sealed class DamageHitRayAction
    {
        private static readonly RaycastHit[] BufferResults = new RaycastHit[32];

        private DamageHitMode hitMode;
        private Transform nozzlePoint;
        private IAtomicValue<float> distance;
        private IAtomicValue<int> damage;

        public void Compose(DamageHitMode hitModeRef, Transform nozzlePointRef, IAtomicValue<float> distanceRef,
            IAtomicValue<int> damageRef)
        {
            hitMode = hitModeRef;
            nozzlePoint = nozzlePointRef;
            distance = distanceRef;
            damage = damageRef;
        }

        public void Invoke()
        {
            var ray = new Ray(nozzlePoint.position, nozzlePoint.forward);
            switch (hitMode)
            {
                case DamageHitMode.First:
                    HitFirst(ray);
                    break;
                case DamageHitMode.All:
                    HitAll(ray);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Physics.Raycast reports only the nearest collider, so if that one is not lifeable
        /// nothing is damaged, even when a lifeable object lies behind it.
        /// </summary>
        private void HitFirst(Ray ray)
        {
            if (Physics.Raycast(ray, out var hit, distance.Value))
            {
                LifeApiDamage(hit);
            }
        }

        private void HitAll(Ray ray)
        {
            // Results past the 32 buffer slots are dropped, and the hits are not ordered by
            // distance.
            var size = Physics.RaycastNonAlloc(ray, BufferResults, distance.Value);
            for (int i = 0; i < size; i++)
            {
                var hit = BufferResults[i];
                LifeApiDamage(hit);
            }
        }

        private void LifeApiDamage(RaycastHit hit)
        {
            if (!hit.collider.TryGetComponent(out IAtomicObject atomicObject))
            {
                return;
            }

            if (!atomicObject.Is("TypeLifeable"))
            {
                return;
            }

            var args = new TakeDamageArgs(damage.Value);
            atomicObject.InvokeAction("TakeDamageAction", args);
        }
    }
}

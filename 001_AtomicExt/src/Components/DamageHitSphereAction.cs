/*
 * Damages lifeable atomic objects whose colliders overlap a sphere around a point that is read
 * from an atomic value on each Invoke. The overlap fills a shared 32-slot collider buffer. The hit
 * mode decides whether all lifeable entries are damaged or only the first one found, and each
 * target receives a TakeDamageArgs holding just the damage amount through its "TakeDamageAction".
 */
using System;
using Atomic.Elements;
using Atomic.Extensions;
using Atomic.Objects;
using UnityEngine;

namespace AtomicExt.Components
{
    [Serializable]
    public sealed class DamageHitSphereAction : IAtomicAction
    {
        private static readonly Collider[] BufferResults = new Collider[32];

        private DamageHitMode hitMode;
        private IAtomicValue<Vector3> hitPoint;
        private IAtomicValue<float> hitRadius;
        private IAtomicValue<int> damage;

        public void Compose(DamageHitMode hitModeRef, IAtomicValue<Vector3> hitPointRef,
            IAtomicValue<float> hitRadiusRef, IAtomicValue<int> damageRef)
        {
            hitMode = hitModeRef;
            hitPoint = hitPointRef;
            hitRadius = hitRadiusRef;
            damage = damageRef;
        }

        public void Invoke()
        {
            // The point and radius are read at call time, so the sphere follows whatever their
            // sources hold now; colliders past the 32nd are not returned.
            var size = Physics.OverlapSphereNonAlloc(hitPoint.Value, hitRadius.Value, BufferResults);
            switch (hitMode)
            {
                case DamageHitMode.First:
                    HitFirst(size);
                    break;
                case DamageHitMode.All:
                    HitAll(size);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void HitAll(int size)
        {
            for (int i = 0; i < size; i++)
            {
                var hit = BufferResults[i];
                if (hit.TryGetComponent(out IAtomicObject atomicObject) && atomicObject.Is("TypeLifeable"))
                {
                    var args = new TakeDamageArgs(damage.Value);
                    atomicObject.InvokeAction("TakeDamageAction", args);
                }
            }
        }

        /// <summary>
        /// Stops after the first lifeable collider in buffer order, which is not by distance;
        /// non-lifeable colliders before it are skipped.
        /// </summary>
        private void HitFirst(int size)
        {
            for (int i = 0; i < size; i++)
            {
                var hit = BufferResults[i];
                if (hit.TryGetComponent(out IAtomicObject atomicObject) && atomicObject.Is("TypeLifeable"))
                {
                    var args = new TakeDamageArgs(damage.Value);
                    atomicObject.InvokeAction("TakeDamageAction", args);
                    break;
                }
            }
        }
    }
}

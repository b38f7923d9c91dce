/*
 * Deals damage to lifeable atomic objects whose colliders overlap a capsule spanning two
 * transforms. Compose stores the mode, end points, radius and damage sources. Each Invoke reads
 * the current positions and radius, fills the shared static buffer with
 * Physics.OverlapCapsuleNonAlloc, then damages either every lifeable hit or only the first one.
 * Damage is sent by invoking the target's "TakeDamageAction" with a new TakeDamageArgs that
 * carries only the amount.
 */
using System;
using Atomic.Elements;
using Atomic.Extensions;
using Atomic.Objects;
using UnityEngine;

namespace AtomicExt.Components
{
    public sealed class DamageHitCapsuleAction : IAtomicAction
    {
        /// <summary>
        /// Shared by all instances and refilled on every Invoke; the non-alloc query stores at most
        /// 32 colliders, so any beyond that are not seen.
        /// </summary>
        private static readonly Collider[] bufferResults = new Collider[32];

        private DamageHitMode hitMode;
        private Transform startPoint;
        private Transform endPoint;
        private IAtomicValue<float> hitRadius;
        private IAtomicValue<int> hitDamage;

        public void Compose(DamageHitMode hitModeRef, Transform startPointRef, Transform endPointRef,
            IAtomicValue<float> hitRadiusRef, IAtomicValue<int> damageRef)
        {
            hitMode = hitModeRef;
            startPoint = startPointRef;
            endPoint = endPointRef;
            hitRadius = hitRadiusRef;
            hitDamage = damageRef;
        }

        public void Invoke()
        {
            // The returned count is how many buffer slots were filled this call; slots past it
            // still hold results from earlier calls and must not be read.
            var size = Physics.OverlapCapsuleNonAlloc(startPoint.position, endPoint.position, hitRadius.Value,
                bufferResults);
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
                if (bufferResults[i].TryGetComponent(out IAtomicObject atomicObject) &&
                    atomicObject.Is("TypeLifeable"))
                {
                    var args = new TakeDamageArgs(hitDamage.Value);
                    atomicObject.InvokeAction("TakeDamageAction", args);
                }
            }
        }

        /// <summary>
        /// "First" means the first lifeable collider in the order the overlap query returned, not
        /// the nearest one; non-lifeable colliders before it are skipped.
        /// </summary>
        private void HitFirst(int size)
        {
            for (int i = 0; i < size; i++)
            {
                if (bufferResults[i].TryGetComponent(out IAtomicObject atomicObject) &&
                    atomicObject.Is("TypeLifeable"))
                {
                    var args = new TakeDamageArgs(hitDamage.Value);
                    atomicObject.InvokeAction("TakeDamageAction", args);
                    break;
                }
            }
        }
    }
}

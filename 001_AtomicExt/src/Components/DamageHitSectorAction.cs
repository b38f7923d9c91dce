/*
 * Damages every lifeable atomic object inside a horizontal cone in front of the nozzle transform.
 * Invoke gathers colliders within the radius with a sphere overlap into a shared 32-slot buffer
 * and keeps those carrying an atomic object of type "TypeLifeable". It applies damage when the
 * flattened direction to the collider's transform lies within half the sector angle of the
 * flattened forward direction.
 */
using System;
using Atomic.Elements;
using Atomic.Extensions;
using Atomic.Objects;
using UnityEngine;

namespace AtomicExt.Components
{
    [Serializable]
    public sealed class DamageHitSectorAction : IAtomicAction
    {
        private static readonly Collider[] BufferResults = new Collider[32];

        private Transform nozzlePoint;
        private IAtomicValue<float> sectorRadius;
        private IAtomicValue<float> sectorAngle;
        private IAtomicValue<int> damage;

        public void Compose(Transform nozzlePointRef, IAtomicValue<float> sectorRadiusRef,
            IAtomicValue<float> sectorAngleRef, IAtomicValue<int> damageRef)
        {
            nozzlePoint = nozzlePointRef;
            sectorRadius = sectorRadiusRef;
            sectorAngle = sectorAngleRef;
            damage = damageRef;
        }

        public void Invoke()
        {
            // The setting is the full cone width: a value of 90 gives 45, so a target 30 degrees
            // off forward is hit and one 60 degrees off is not.
            var halfSectorAngle = sectorAngle.Value / 2.0f;

            Vector3 origin = nozzlePoint.position;
            Vector3 forwardDirection = nozzlePoint.forward;
            // Zeroing y, here and in the target direction, measures the angle in the horizontal
            // plane only.
            forwardDirection.y = 0;

            var size = Physics.OverlapSphereNonAlloc(origin, sectorRadius.Value, BufferResults);
            for (int i = 0; i < size; i++)
            {
                var hit = BufferResults[i];
                if (!hit.TryGetComponent(out IAtomicObject atomicObject))
                {
                    continue;
                }

                if (!atomicObject.Is("TypeLifeable"))
                {
                    continue;
                }

                var directionToTarget = (hit.transform.position - origin).normalized;
                directionToTarget.y = 0;

                var angle = Vector3.Angle(forwardDirection, directionToTarget);
                if (angle <= halfSectorAngle)
                {
                    var args = new TakeDamageArgs(damage.Value);
                    atomicObject.InvokeAction("TakeDamageAction", args);
                }
            }
        }
    }
}

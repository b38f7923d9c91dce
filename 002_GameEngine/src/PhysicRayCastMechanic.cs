/*
 * Casts one ray from a supplied position, direction and length and stores the result in supplied
 * variables. Compose keeps the references and an empty hit. Each PhysicsRayCast reads the current
 * source values, so changes to them apply on the next cast. It then writes true with the hit, or
 * false with the empty hit. When debugging is on, the ray is drawn first.
 */
using Atomic.Behaviours;
using Atomic.Elements;
using Plugins.SystemExt;
using UnityEngine;

namespace Game.Engine
{
    public class PhysicRayCastMechanic
    {
        public IAtomicValue<Vector3> position;

        public IAtomicValue<Vector3> rayCastDirection;

        public IAtomicValue<float> rayCastLength;

        public IAtomicVariable<bool> isRayCasted;

        public IAtomicVariable<RaycastHit> rayCastHit;

        public DebugData debugData;

        /// <summary>
        /// Written on a miss and passed by GroundMechanic as its falling-event argument; its
        /// collider is null, so callers check isRayCasted before reading it.
        /// </summary>
        public RaycastHit rayCastHitEmpty;

        public void Compose(IAtomicValue<Vector3> position, IAtomicValue<Vector3> rayCastDirection,
            IAtomicValue<float> rayCastLength,
            IAtomicVariable<bool> isRayCasted,
            IAtomicVariable<RaycastHit> rayCastHit, 
            DebugData debugData)
        {
            rayCastHitEmpty = new RaycastHit();
            this.position = position;
            this.rayCastDirection = rayCastDirection;
            this.rayCastLength = rayCastLength;
            this.isRayCasted = isRayCasted;
            this.rayCastHit = rayCastHit;
            this.debugData = debugData;
        }

        public void PhysicsRayCast()
        {
            if (debugData is {isDebugging: true})
            {
                Debug.DrawRay(position.Value,
                    rayCastDirection.Value * rayCastLength.Value, debugData.debugColor, debugData.debugDuration);
            }

            if (Physics.Raycast(position.Value,
                rayCastDirection.Value * rayCastLength.Value, out RaycastHit result, rayCastLength.Value))
            {
                isRayCasted.Value = true;
                rayCastHit.Value = result;
            }
            else
            {
                isRayCasted.Value = false;
                rayCastHit.Value = rayCastHitEmpty;
            }
        }
    }
}

/*
 * Turns a bullet collision into damage plus the bullet's death. On enable it listens to the
 * collision event. For each hit, if the other object is an Atomic object of type TypeLifeable, it
 * is sent TakeDamageAction with the current damage value; other Atomic objects only produce a log
 * line. deathEvent is raised for every collision, whether or not damage was dealt, so hitting
 * plain scenery also ends the bullet.
 */
using Atomic.Behaviours;
using Atomic.Elements;
using Atomic.Extensions;
using Atomic.Objects;
using AtomicExt.Components;
using UnityEngine;

namespace Plugins.PhysicEngine
{
    public class BulletCollisionMechanic : IEnable, IDisable
    {
        private readonly IAtomicEvent<Collision> colliderOnEnter;
        private readonly IAtomicValue<int> damageValue;
        private readonly IAtomicEvent deathEvent;

        public BulletCollisionMechanic(IAtomicEvent<Collision> colliderOnEnter, IAtomicValue<int> damageValue,
            IAtomicEvent deathEvent)
        {
            this.colliderOnEnter = colliderOnEnter;
            this.damageValue = damageValue;
            this.deathEvent = deathEvent;
        }

        public void Enable()
        {
            colliderOnEnter.Subscribe(OnColliderEnter);
        }

        private void OnColliderEnter(Collision other)
        {
            if (other.gameObject.TryGetComponent<IAtomicObject>(out var atomicObject))
            {
                if (atomicObject.Is("TypeLifeable"))
                {
                    // Only the damage amount is filled in; the other four arguments are passed as
                    // null.
                    var args = new TakeDamageArgs(damageValue.Value, null, null, null, null);
                    atomicObject.InvokeAction("TakeDamageAction", args);
                }
                else
                {
                    Debug.Log(other.gameObject.name + " not is TypeLifeable");
                }
            }

            deathEvent?.Invoke();
        }

        public void Disable()
        {
            colliderOnEnter.Unsubscribe(OnColliderEnter);
        }
    }
}

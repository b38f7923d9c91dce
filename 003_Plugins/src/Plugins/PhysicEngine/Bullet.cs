/*
 * Concrete bullet that, after base setup, switches its Rigidbody to no gravity and non-kinematic
 * so that it still takes part in collisions.
 */
using UnityEngine;

namespace Plugins.PhysicEngine
{
    [RequireComponent(typeof(Rigidbody))]
    [DisallowMultipleComponent]
    public sealed class Bullet : BulletBase
    {
        public override void Compose()
        {
            base.Compose();
            GetComponent<Rigidbody>().useGravity = false;
            GetComponent<Rigidbody>().isKinematic = false;
        }
    }
}

/*
 * Exposes a Unity Transform and its world and local position, rotation and forward direction as
 * atomic functions. Compose stores the owner transform and binds each function to a lambda that
 * reads the field at call time. The values are therefore current on every read and follow any
 * later reassignment of the field.
 */
using System;
using Atomic.Elements;
using Atomic.Objects;
using UnityEngine;

namespace AtomicExt.Components
{
    [Serializable]
    public sealed class TransformComponent
    {
        [Get("Transform")] public Transform transform;

        public AtomicFunction<Vector3> position;
        public AtomicFunction<Quaternion> rotation;
        public AtomicFunction<Vector3> forward;

        public AtomicFunction<Vector3> localPosition;
        public AtomicFunction<Quaternion> localRotation;

        public void Compose(Transform owner)
        {
            transform = owner;
            
            position.Compose(() => transform.position);
            rotation.Compose(() => transform.rotation);
            forward.Compose(() => transform.forward);

            localPosition.Compose(() => transform.localPosition);
            localRotation.Compose(() => transform.localRotation);
        }
    }
}

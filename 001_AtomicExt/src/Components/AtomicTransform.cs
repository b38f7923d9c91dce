/*
 * A serializable struct bundling three AtomicFunction fields that supply position, rotation and
 * forward vector.
 */
using System;
using Atomic.Elements;
using UnityEngine;

namespace AtomicExt.Components
{
    [Serializable]
    public struct AtomicTransform
    {
        public AtomicFunction<Vector3> position;
        public AtomicFunction<Quaternion> rotation;
        public AtomicFunction<Vector3> forward;
    }
}

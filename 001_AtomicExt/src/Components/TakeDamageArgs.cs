/*
 * Carries one damage request: the amount plus an optional point, normal, owner and tag. A null
 * point or normal means none was supplied.
 */
using System;
using Atomic.Objects;
using UnityEngine;

namespace AtomicExt.Components
{
    [Serializable]
    public struct TakeDamageArgs
    {
        public int damage;
        public Vector3? point;
        public Vector3? normal;
        public IAtomicObject owner;
        public string tag;

        public TakeDamageArgs(int damage, Vector3? point = null, Vector3? normal = null, IAtomicObject owner = null,
            string tag = null)
        {
            this.damage = damage;
            this.point = point;
            this.normal = normal;
            this.owner = owner;
            this.tag = tag;
        }
    }
}

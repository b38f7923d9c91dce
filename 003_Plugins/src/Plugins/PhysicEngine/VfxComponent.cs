/*
 * Holds two serialized particle-system references; Compose and Dispose have empty bodies, so the
 * class does no work of its own.
 */
using System;
using UnityEngine;

namespace Plugins.PhysicEngine
{
    [Serializable]
    public sealed class VfxComponent : IDisposable
    {
        public ParticleSystem vfxDeath;
        public ParticleSystem vfxTakeDamage;


        public void Compose()
        {
        }

        public void Dispose()
        {
        }
    }
}

/*
 * Holds the death and take-damage audio sources; Compose and Dispose do nothing.
 */
using System;
using UnityEngine;

namespace Plugins.PhysicEngine
{
    [Serializable]
    public sealed class SfxComponent : IDisposable
    {
        public AudioSource sfxDeath;
        
        public AudioSource sfxTakeDamage;

        public void Compose()
        {
            
        }
        
        public void Dispose()
        {

        }
    }
}

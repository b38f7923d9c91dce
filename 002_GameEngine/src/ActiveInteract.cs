/*
 * Behaviour carrying an Is attribute of "TypeActiveInteract" and a string tag keyed
 * "ActiveInteractTag"; Awake runs the inherited Compose once when the object loads.
 */
using System;
using Atomic.Behaviours;
using Atomic.Elements;
using Atomic.Extensions;
using Atomic.Objects;
using Plugins.SystemExt;
using UnityEngine;

namespace Game.Engine
{
    [DisallowMultipleComponent]
    [Is("TypeActiveInteract")]
    public class ActiveInteract : AtomicBehaviour, IDisposable
    {
        [Get("ActiveInteractTag")] public AtomicValue<string> activeInteractTag;
        
        private void Awake()
        {
            Compose();
        }

        public void Dispose()
        {
        }
    }
}

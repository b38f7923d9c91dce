/*
 * Raises deathMaterialEvent whenever an incoming physic material's name contains the name of any
 * configured death material. Compose subscribes to the given change event and nothing unsubscribes
 * it.
 */
using System;
using Atomic.Elements;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class GroundMaterialObserverComponent : IDisposable
    {
        public PhysicMaterial[] deathMaterials;
        public AtomicEvent deathMaterialEvent;

        public void Compose(IAtomicEvent<PhysicMaterial> physicMaterialChangedEvent)
        {
            physicMaterialChangedEvent.Subscribe((material) =>
            {
                // Unity's bool conversion treats null and destroyed materials as false; unnamed
                // materials are skipped too.
                if (material && material.name != "")
                {
                    foreach (var deathMaterial in deathMaterials)
                    {
                        // Substring match, with empty death names skipped because every name
                        // contains "". The scan stops at the first hit.
                        if (deathMaterial.name != "" && material.name.Contains(deathMaterial.name))
                        {
                            deathMaterialEvent?.Invoke();
                            return;
                        }
                    }
                }
            });
        }

        public void Dispose()
        {
            deathMaterialEvent.Dispose();
        }
    }
}

/*
 * Tracks whether the character is grounded and which surface it stands on, and raises
 * deathMaterialEvent when a new ground material matches an entry of deathMaterials by name.
 */
using System;
using Atomic.Elements;
using UnityEngine;

namespace Plugins.PhysicEngine
{
    [Serializable]
    public sealed class GroundComponent : IDisposable
    {
        public PhysicMaterial[] deathMaterials;
        
        public AtomicVariable< bool > isGrounded;
        
        public AtomicVariable< PhysicMaterial > groundMaterial;

        public AtomicEvent groundEvent;

        public AtomicEvent airEvent;
        
        public AtomicEvent deathMaterialEvent;
        
        public void Compose()
        {
            groundMaterial.Subscribe(material =>
            {
                // Null or unnamed materials on either side are skipped. Matching uses a substring,
                // so a ground material named LavaRock matches a death material named Lava. Only
                // the first match raises the event.
                if (material && material.name != "")
                {
                    foreach (var deathMaterial in deathMaterials)
                    {
                        if (!deathMaterial || deathMaterial.name == "")
                        {
                            continue;
                        }
                
                        if (material.name.Contains(deathMaterial.name))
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
            groundEvent?.Dispose();
            
            airEvent?.Dispose();
            
            groundMaterial?.Dispose();
            
            isGrounded?.Dispose();
            
            deathMaterialEvent?.Dispose();
        }
    }
}

/*
 * Tracks the physic material under a transform and kills the owner when that material matches a
 * configured death material. Compose creates the private material variable, binds the public
 * function to it, builds the detector mechanic, and subscribes the death check to the change
 * event. OnUpdate only forwards to the mechanic, so Compose must run first. The mechanic writes
 * materials into _currentMaterial and reports them on changedMaterialEvent, which drives the death
 * check.
 */
using System;
using Atomic.Behaviours;
using Atomic.Elements;
using AtomicExt.Components;
using Unity.Collections;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class GroundMaterialDetectorComponent : IDisposable, IUpdate, ILogic
    {
        /// <summary>
        /// Compared by name substring, not by reference.
        /// </summary>
        [SerializeField] PhysicMaterial[] deathMaterials;
        
        /// <summary>
        /// Read-only view of the private variable below.
        /// </summary>
        public AtomicFunction<PhysicMaterial> currentMaterial;
        public AtomicEvent<PhysicMaterial> changedMaterialEvent;
        
        private AtomicVariable<PhysicMaterial> _currentMaterial;
        private PhysicMaterialDetectorMechanic _physicMaterialDetectorMechanic;
        
        public void Compose(Transform transform, LifeComponent lifeComponent, IAtomicValue<bool> isControllerGrounded)
        {
            _currentMaterial = new AtomicVariable<PhysicMaterial>();
            currentMaterial.Compose(() => _currentMaterial.Value);
            // Built with a constant Vector3.down and a constant 0.1f, the grounded flag, and the
            // variable and event it reports through.
            _physicMaterialDetectorMechanic = new PhysicMaterialDetectorMechanic(transform, isControllerGrounded, new AtomicValue<Vector3>(Vector3.down), new AtomicValue<float>(0.1f), _currentMaterial, changedMaterialEvent);
            changedMaterialEvent.Subscribe((material) =>
            {
                // Null and unnamed materials never match, so they never kill.
                if (material != null && material.name != "")
                {
                    foreach (var deathMaterial in deathMaterials)
                    {
                        // Names are matched by substring: a ground material named "Lava
                        // (Instance)" matches a death material named "Lava". Empty names are
                        // skipped because every string contains "".
                        if (deathMaterial.name != "" && material.name.Contains(deathMaterial.name))
                        {
                            // The alive check keeps repeated contact from invoking death again,
                            // and the return ends the scan after the first match either way.
                            if (lifeComponent.isAlive.Value)
                            {
                                lifeComponent.deathAction.Invoke();
                            }

                            return;
                        }
                    }
                }
            });
        }

        public void OnUpdate(float deltaTime)
        {
            _physicMaterialDetectorMechanic.OnUpdate(deltaTime);
        }

        public void Dispose()
        {
            changedMaterialEvent.Dispose();
            _currentMaterial.Dispose();
        }
    }
}

/*
 * Holds the tunable values and output variables of a ground-based mover and passes them all to a
 * MotionMechanic built in Compose. Enable, Disable, OnUpdate and OnDrawGizmos only forward to that
 * mechanic, so Compose must be called first. The mechanic reads the values each frame. It writes
 * isGrounded, motion and the ground material back into the variables held here and raises the
 * matching events.
 */
using System;
using Atomic.Behaviours;
using Atomic.Elements;
using Plugins.SystemExt;
using Game.Engine;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Game.Engine
{
    [Serializable]
    public class MotionComponent : IEnable, ILogic, IDisable, IUpdate, IDisposable
    {
        [SerializeField] private DebugData debugData;
        /// <summary>
        /// A LayerMask of 1 selects only layer 0, Unity's Default layer, for the ground checks.
        /// </summary>
        public AtomicValue<LayerMask> groundLayer = new AtomicValue<LayerMask>(1);
        public AtomicValue<float> baseGravity = new AtomicValue<float>(-9.81f);
        
        /// <summary>
        /// Ground distances at or below the minimum count as grounded; the maximum extends the
        /// sphere probe below the transform.
        /// </summary>
        public AtomicValue<float> groundMinDistance = new AtomicValue<float>(0.25f);
        public AtomicValue<float> groundMaxDistance = new AtomicValue<float>(0.5f);
        
        public AtomicVariable<float> capsuleRadius = new AtomicVariable<float>(0.5f);
        public AtomicVariable<float> capsuleHeight = new AtomicVariable<float>(2f);
        
        /// <summary>
        /// Once the accumulated falling speed drops below this negative value, infinityFallEvent is
        /// raised once per fall.
        /// </summary>
        public AtomicVariable<float> infinityFall = new AtomicVariable<float>(-15f);
        
        [Atomic.Objects.Get("Motion")] public AtomicVariable<Vector3> motion;
        public AtomicVariable<bool> isGrounded;
        public AtomicVariable<PhysicMaterial> groundedPhysicMaterial;
        
        public AtomicEvent<float> jumpEvent;
        public AtomicEvent<bool> isGroundedChangedEvent;
        public AtomicEvent<PhysicMaterial> groundedPhysicMaterialChangedEvent;
        public AtomicEvent infinityFallEvent;

        private MotionMechanic motionMechanic;
        
        public void Compose(Transform transform, IAtomicValue<bool> canMove, IAtomicValue<float> fullSpeed, IAtomicValue<Vector3> moveDirection)                        
        {
            motionMechanic = new MotionMechanic
            (
                debugData,
                transform,
                
                canMove,
                moveDirection,
                
                jumpEvent,
                fullSpeed,
                baseGravity,
                groundMinDistance,
                groundMaxDistance,
                groundLayer,
                capsuleRadius,
                capsuleHeight,
                infinityFall,
                
                isGrounded,
                motion,
                groundedPhysicMaterial,
                
                isGroundedChangedEvent,
                groundedPhysicMaterialChangedEvent,
                infinityFallEvent
            );
        }

        public void Enable()
        {
            motionMechanic.Enable();
        }

        public void Disable()
        {
            motionMechanic.Disable();
        }

        public void OnUpdate(float deltaTime)
        {
            motionMechanic.OnUpdate(deltaTime);
        }

        public void Dispose()
        {
            // Only the owned variables and events are disposed. The mechanic keeps references to
            // them, so it must not be updated after this.
            jumpEvent.Dispose();
            isGrounded.Dispose();
            capsuleRadius.Dispose();
            capsuleHeight.Dispose();
            motion.Dispose();
            groundedPhysicMaterial.Dispose();
        }
        
        public void OnDrawGizmos()
        {
            motionMechanic.OnDrawGizmos();
        }
    }
}

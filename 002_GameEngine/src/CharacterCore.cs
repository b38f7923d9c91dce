/*
 * Builds a character out of serializable sections around a CharacterController. Compose wires
 * movement, rotation, jumping, motion, life, ground material, interaction and effects to each
 * other and to the config, and the owner then drives the character through OnUpdate, Enable,
 * Disable and Dispose. Moving, jumping, rotating and interacting each get the blocking component's
 * IsActived as an extra condition. Motion sends its per-frame displacement to
 * CharacterController.Move. Falling forever or landing on a death material zeroes health and
 * clears the move direction. Compose must run before any tick.
 */
using System;
using Atomic.Behaviours;
using Atomic.Extensions;
using Atomic.Objects;
using AtomicExt.Components;
using Game.Engine;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class CharacterCore : 
        IDisposable, 
        IUpdate,
        ILogic, 
        IFixedUpdate,
        ILateUpdate,
        IEnable, IDisable
    {
        [Section] public TransformComponent transformComponent;
        [Section] public BlockingComponent blockingComponent;
        [Section] public LifeComponent lifeComponent;
        [Section] public MotionComponent motionComponent;
        [Section] public MoveComponent moveComponent;
        [Section] public RotateComponent rotateComponent;
        [Section] public JumpComponent jumpComponent;
        [Section] public GroundMaterialObserverComponent groundMaterialObserverComponent;
        [Section] public ActiveInteractComponent activeInteract;
        [Get("EffectManager")][SerializeField] private EffectManager effectManager;
        
        /// <summary>
        /// Set by Compose and hidden from the inspector; it is the same behaviour that is handed to
        /// the effect manager.
        /// </summary>
        [HideInInspector] public AtomicBehaviour owner;
        
        public void Compose(AtomicBehaviour owner, CharacterController characterController, CharacterConfig config)
        {
            this.owner = owner;
            
            transformComponent.Compose(characterController.transform);
            blockingComponent.Let(it => { it.Compose(); });
            lifeComponent.Let(it =>
            {
                it.Compose();
                it.health.Setup(config.life, config.life);
            });

            // Move is composed before motion because motion's Compose takes move's canMove,
            // fullSpeed and moveDirection values.
            moveComponent.Compose();
            moveComponent.baseSpeed.Value = config.baseSpeed;
            rotateComponent.Let(it =>
            {
                it.Compose(transformComponent.transform);
                it.rotateSpeed.Value = config.rotateSpeed;
            });
            jumpComponent.Let(it =>
            {
                it.Compose();
                it.baseJumpHeight.Value = config.baseJumpHeight;
                // The lambda reads motionComponent when a jump fires, not now, so motion can be
                // composed later in this method.
                it.jumpEvent.Subscribe((value) =>
                {
                    motionComponent.jumpEvent?.Invoke(value);
                });
            });

            motionComponent.Let(it =>
            {
                it.Compose(characterController.transform, moveComponent.canMove, 
                    moveComponent.fullSpeed, moveComponent.moveDirection);

                // When motion raises infinityFallEvent, health is set to zero and moveDirection is
                // reset so no further steering is applied.
                it.infinityFallEvent.Subscribe(() =>
                {
                    lifeComponent.health.SetZero();
                    moveComponent.moveDirection.Value = Vector3.zero;
                });
                it.capsuleRadius.Value = characterController.radius;
                it.capsuleHeight.Value = characterController.height;
                it.infinityFall.Value = config.infinityFall;
                // Motion only computes the displacement; the actual movement and collision go
                // through CharacterController.Move with each value it emits.
                it.motion.Subscribe((value) => { characterController.Move(value); });
                // Leaving the ground (false) raises jumpEventBegin and touching it (true) raises
                // jumpEventEnd, so walking off a ledge also begins a jump cycle and any landing
                // ends one.
                it.isGroundedChangedEvent.Subscribe((value) =>
                {
                    if (!value)
                    {
                        jumpComponent.jumpEventBegin?.Invoke();
                    }
                    else
                    {
                        jumpComponent.jumpEventEnd?.Invoke();
                    }
                });
            });

            groundMaterialObserverComponent.Let(it =>
            {
                // The observer listens to motion's grounded physic-material changes, so motion
                // must already be composed.
                it.Compose(motionComponent.groundedPhysicMaterialChangedEvent);
                it.deathMaterialEvent.Subscribe(() =>
                {
                    lifeComponent.health.SetZero();
                    moveComponent.moveDirection.Value = Vector3.zero;
                });
            });
            
            activeInteract.Let(it =>
            {
                // Position is passed as the transform section's value, while forward is wrapped in
                // a function so it is read fresh on each call and follows rotation.
                it.Compose(transformComponent.position, new Atomic.Elements.AtomicFunction<Vector3>(() => transformComponent.transform.forward));
            });

            effectManager.Let(it =>
            {
                it.Compose(owner);
            });

            // Appended last, after every section is composed: each of moving, jumping, rotating
            // and interacting gets blockingComponent.IsActived added to its condition.
            moveComponent.moveCondition.Append(blockingComponent.IsActived);
            jumpComponent.jumpCondition.Append(blockingComponent.IsActived);
            rotateComponent.rotateCondition.Append(blockingComponent.IsActived);
            activeInteract.interactCondition.Append(blockingComponent.IsActived);
        }

        /// <summary>
        /// Ticks motion, rotation and interaction in that order; move and jump have no per-frame
        /// tick here and act through motion's values and events.
        /// </summary>
        public void OnUpdate(float deltaTime)
        {
            motionComponent.OnUpdate(UnityEngine.Time.deltaTime);
            rotateComponent.OnUpdate(deltaTime);
            activeInteract.OnUpdate(deltaTime);
        }

        public void OnFixedUpdate(float deltaTime)
        {
        }

        public void OnLateUpdate(float deltaTime)
        {
        }

        public void Enable()
        {
            lifeComponent.Enable();
            motionComponent.Enable();
        }

        public void Disable()
        {
            lifeComponent.Disable();
            motionComponent.Disable();
        }
        
        public void Dispose()
        {
            jumpComponent.Dispose();
            groundMaterialObserverComponent.Dispose();
            rotateComponent.Dispose();
            blockingComponent.Dispose();
            activeInteract.Dispose();
            motionComponent.Dispose();
        }
        
        public void OnDrawGizmos()
        {
            motionComponent.OnDrawGizmos();
        }
    }
}

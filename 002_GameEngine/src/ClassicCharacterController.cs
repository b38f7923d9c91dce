/*
 * Standalone keyboard character built from motion, move, jump and ground-material sections on a
 * CharacterController, without health. Awake composes move first, then motion from move's values,
 * then jump and the ground observer. Update turns input into a jump action and a move direction,
 * then ticks motion, whose output goes to CharacterController.Move. Falling forever or stepping on
 * a death material only logs a message. Enabling and disabling toggle motion, and destruction
 * disposes every section.
 */
using System;
using Atomic.Elements;
using Atomic.Extensions;
using Atomic.Objects;
using Plugins.SystemExt;
using UnityEngine;

namespace Game.Engine
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(CharacterController))]
    public class ClassicCharacterController : MonoBehaviour, IDisposable
    {
        [SerializeField] private KeyboardInputDirection keyboardInputDirection;
        [SerializeField] private KeyboardInputButton keyboardInputButtonJump;
        
        [Section] public MotionComponent motionComponent;
        [Section] public MoveComponent moveComponent;
        [Section] public JumpComponent jumpComponent;
        [Section] public GroundMaterialObserverComponent groundMaterialObserverComponent;

        private CharacterController characterController;
        
        private void Awake()
        {
            characterController = GetComponent<CharacterController>();
            
            // Must come first, because motion's Compose takes move's canMove, fullSpeed and
            // moveDirection.
            moveComponent.Compose();
            motionComponent.Let(it =>
            {
                it.Compose(characterController.transform, moveComponent.canMove, moveComponent.fullSpeed, moveComponent.moveDirection);
                it.infinityFallEvent.Subscribe(() =>
                {
                    Debug.Log($"Life Set Zero");
                });
                it.capsuleRadius.Value = characterController.radius;
                it.capsuleHeight.Value = characterController.height;
                it.motion.Subscribe((value) =>
                {
                    characterController.Move(value);
                });
            });

            jumpComponent.Let(it =>
            {
                it.Compose();
                it.jumpEvent.Subscribe((value) =>
                {
                    motionComponent.jumpEvent?.Invoke(value);
                });
            });
            
            groundMaterialObserverComponent.Let(it =>
            {
                it.Compose(motionComponent.groundedPhysicMaterialChangedEvent);
                it.deathMaterialEvent.Subscribe(() =>
                {
                    Debug.Log($"Life Set Zero");
                });
            });
        }

        private void OnEnable()
        {
            motionComponent.Enable();
        }
        
        private void OnDisable()
        {
            motionComponent.Disable();
        }

        private void Update()
        {
            // Both inputs are applied before the motion tick below, so the tick works from this
            // frame's direction.
            if (keyboardInputButtonJump.GetPressDown())
            {
                jumpComponent.jumpAction.Invoke();
            }
            
            moveComponent.moveDirection.Value = keyboardInputDirection.GetDirection();
            
            
            motionComponent.OnUpdate(Time.deltaTime);
        }

        public void Dispose()
        {
            motionComponent.Dispose();
            moveComponent.Dispose();
            jumpComponent.Dispose();
            groundMaterialObserverComponent.Dispose();
        }

        private void OnDestroy()
        {
            // Dispose runs on destroy, after Unity has already called OnDisable and disabled
            // motion.
            Dispose();
        }
    }
}

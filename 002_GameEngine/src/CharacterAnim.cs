/*
 * Ties the character core's state and events to an Animator and to sounds. Compose builds
 * mechanics that copy the alive, moving, speed and grounded state into the animator each update,
 * plus a take-damage trigger mechanic. It also subscribes to the core's interact event and to the
 * trigger component's animation events. An interaction picks a push or pickup trigger; the
 * animation's begin and end events block and unblock the character, its trigger event plays a
 * sound and runs the target's passive action, and footstep events play footsteps. Compose must run
 * before Enable or OnUpdate, because both use the mechanics it creates.
 */
using Atomic.Behaviours;
using Atomic.Elements;
using Atomic.Extensions;
using Atomic.Objects;
using System;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class CharacterAnim : IDisposable, IUpdate, IFixedUpdate, ILateUpdate, IEnable, IDisable
    {
        public Animator animator;

        public Plugins.SystemExt.AnimatorDispatcher animatorDispatcher;

        public AnimatorTriggerComponent animatorTriggerComponent;

        private AnimatorDeathMechanic _animatorDeathMechanic;
        private AnimatorMoveMechanic _animatorMoveMechanic;
        private AnimatorGroundedMechanic _animatorGroundedMechanic;
        private AnimatorTakeDamageTriggerMechanic animatorTakeDamageTriggerMechanic;

        public void Compose(CharacterCore core, CharacterSound sound)
        {
            // The trigger component is composed first because every subscription below uses its
            // events.
            animatorTriggerComponent.Compose(animator, animatorDispatcher);

            _animatorDeathMechanic = new AnimatorDeathMechanic(animator, core.lifeComponent.isAlive);
            _animatorMoveMechanic =
                new AnimatorMoveMechanic(animator, core.moveComponent.isMoving, core.moveComponent.fullSpeed);
            _animatorGroundedMechanic = new AnimatorGroundedMechanic(animator, core.motionComponent.isGrounded);

            animatorTakeDamageTriggerMechanic =
                new AnimatorTakeDamageTriggerMechanic(animator, core.lifeComponent.takeDamageEvent);

            // Interact values other than push-wall and pickup-ground start no animation.
            core.activeInteract.interactEvent.Subscribe(value =>
            {
                if (value == InteractObjectEnum.InteractPushWall)
                {
                    animatorTriggerComponent.animSetTriggerEvent.Invoke(AnimatorTriggerEnum.PushTrigger);
                }
                else if (value == InteractObjectEnum.InteractPickupGround)
                {
                    animatorTriggerComponent.animSetTriggerEvent.Invoke(AnimatorTriggerEnum.PickupTrigger);
                }
            });


            // The begin and end events bracket the animation, so character control is blocked
            // between them.
            animatorTriggerComponent.isAnimationBeginEvent
                .Subscribe(() => { core.blockingComponent.blockAction.Invoke(); });

            animatorTriggerComponent.isAnimationTriggerEvent.Subscribe(() =>
            {
                // The interaction takes effect at this animation event. It is skipped if there is
                // no current interact kind, if the object is gone, or if the object has no
                // PassiveInteractAction. Any kind other than push-wall plays the pickup sound.
                if (core.activeInteract.TryGetInteractObjectEnum(out var interactObjectEnum))
                {
                    var interactObject = core.activeInteract.interactedObject.Value;

                    if (!interactObject) return;

                    if (interactObject.GetAction<AtomicObject>("PassiveInteractAction") is not
                        {
                        } interactAction)
                        return;

                    if (interactObjectEnum == InteractObjectEnum.InteractPushWall)
                    {
                        sound.soundManager.PlaySoundCharacterPush(0.1f);
                    }
                    else
                    {
                        sound.soundManager.PlaySoundCharacterPickup(0.1f);
                    }

                    // The passive action receives the character's owner object as its argument.
                    interactAction.Invoke(core.owner);
                }
            });

            animatorTriggerComponent.isAnimationEndEvent
                .Subscribe(() => { core.blockingComponent.unblockAction.Invoke(); });

            animatorTriggerComponent.isAnimationFootstepRightEvent.Subscribe(() =>
            {
                sound.soundManager.PlaySoundCharacterFootstep(0.1f);
            });

            animatorTriggerComponent.isAnimationFootstepLeftEvent.Subscribe(() =>
            {
                sound.soundManager.PlaySoundCharacterFootstep(0.1f);
            });
        }

        /// <summary>
        /// Only these two need enabling; the death, move and grounded mechanics are driven by
        /// polling in OnUpdate.
        /// </summary>
        public void Enable()
        {
            animatorTriggerComponent.Enable();
            animatorTakeDamageTriggerMechanic.Enable();
        }

        public void Disable()
        {
            animatorTriggerComponent.Disable();
            animatorTakeDamageTriggerMechanic.Disable();
        }

        public void OnUpdate(float deltaTime)
        {
            _animatorDeathMechanic.OnUpdate(deltaTime);
            _animatorMoveMechanic.OnUpdate(deltaTime);
            _animatorGroundedMechanic.OnUpdate(deltaTime);
        }

        public void OnFixedUpdate(float deltaTime)
        {
        }

        public void OnLateUpdate(float deltaTime)
        {
        }

        public void Dispose()
        {
            animatorTriggerComponent.Dispose();
        }
    }
}

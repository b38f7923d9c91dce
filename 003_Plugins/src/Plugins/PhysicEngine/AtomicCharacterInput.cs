/*
 * Connects player input to the character core, the state machine, the animator and an optional
 * weapon. Compose appends inputComponent.inputEnabled to every gating condition it touches, so
 * that one flag becomes a term of each gate, and death clears it. Input actions call core actions,
 * and core events then drive fsm state changes. Releasing walk, run or sprint falls back to
 * fsm.defaultFsmState. Compose must run before Dispose, which undoes the animator subscription
 * through the stored _anim.
 */
using System;
using Atomic.Extensions;
using Atomic.Objects;
using AtomicExt.Expression;
using Plugins.SystemExt;
using UnityEngine;
using UnityEngine.Serialization;

namespace Plugins.PhysicEngine
{
    [Serializable]
    public sealed class AtomicCharacterInput : IDisposable
    {
        [Section]
        public InputComponent inputComponent;
        
        /// <summary>
        /// Optional: every use below is guarded by a truth test, so the character still composes
        /// and moves without a weapon.
        /// </summary>
        [SerializeField] 
        private AtomicCharacterWeapon weapon;
        
        private AtomicCharacterAnim _anim;
        private AtomicCharacterFsm _fsm;

        private bool _enabled;

        public void Compose(AtomicCharacterCore core, AtomicCharacterFsm fsm, AtomicCharacterAnim anim)
        {
            _anim = anim;
            _fsm = fsm;
            // Forwards animator events to the weapon; this handler sits beside
            // AtomicCharacterAnim's own handler on the same dispatcher.
            _anim.animatorDispatcher.OnAnimEvent += AnimatorDispatcherOnOnAnimEvent;

            inputComponent.Compose();

            core.velocityComponent.velocityCondition.Append(inputComponent.inputEnabled);

            core.jumpComponent.jumpCondition.Append(inputComponent.inputEnabled);

            core.crouchComponent.crouchCondition.Append(inputComponent.inputEnabled);

            fsm.velocityWalkCondition.Append(inputComponent.inputEnabled);
            fsm.velocityRunCondition.Append(inputComponent.inputEnabled);
            fsm.velocitySprintCondition.Append(inputComponent.inputEnabled);

            if (weapon)
            {
                weapon.weaponSelectCondition.Append(inputComponent.inputEnabled);
                weapon.weaponAttackCondition.Append(inputComponent.inputEnabled);

                // Only the group state at compose time is passed; later group changes are not
                // pushed to the weapon by this call.
                weapon.SetupGroupFsmStateEnum(_fsm.groupFsmState.Value);
                
                weapon.weaponAttackEvent.Subscribe(() =>
                {
                    // Cycles the WeaponMode float through 0, 1, 2, 3: for example, 3 becomes 4,
                    // which exceeds 3 and wraps to 0. The group state integer is refreshed on
                    // every attack before the trigger is set.
                    var weaponMode = anim.animator.GetFloat(AnimatorAPI.WeaponMode);
                    weaponMode++;
                    if (weaponMode > 3) weaponMode = 0;
                    anim.animator.SetFloat(AnimatorAPI.WeaponMode, weaponMode);
                    anim.animator.SetInteger(AnimatorAPI.GroupFsmStateEnum, (int) fsm.groupFsmState.Value);
                    
                    anim.animator.SetTrigger(AnimatorAPI.AttackTrigger);
                });
            }

            inputComponent.Let(it =>
            {
                it.inputMoveDirection.Subscribe(value =>
                {
                    // The gate is checked again when input arrives, so directions sent while it is
                    // false are dropped, and the last accepted direction stays in moveDirection.
                    if (!core.velocityComponent.velocityCondition.Invoke()) return;
                    core.velocityComponent.moveDirection.Value = value;
                });

                it.inputRotateDirection.Subscribe(value =>
                {
                    if (!core.velocityComponent.velocityCondition.Invoke()) return;
                    core.rotationComponent.rotateDirection.Value = value;
                });

                // The key press only invokes jumpAction; the fsm switches to JumpState on
                // jumpEvent, on the next line, rather than on the press itself.
                it.inputJumpAction.Compose(() => { core.jumpComponent.jumpAction.Invoke(); });

                core.jumpComponent.jumpEvent.Subscribe(() => { fsm.ChangeFsmStateFromInput(FsmStateEnum.JumpState); });

                it.inputCrouchToggleAction.Compose(() => { core.crouchComponent.crouchToggleAction.Invoke(); });

                it.inputCrouchAction.Compose(() => { core.crouchComponent.crouchAction.Invoke(); });
                core.crouchComponent.crouchEvent.Subscribe(() => { fsm.ChangeFsmStateFromInput(FsmStateEnum.CrouchState); });

                it.inputUnCrouchAction.Compose(() => { core.crouchComponent.unCrouchAction.Invoke(); });
                // Un-crouching returns to fsm.defaultFsmState as read when the event fires, not to
                // a fixed state.
                core.crouchComponent.unCrouchEvent.Subscribe(() =>
                    fsm.ChangeFsmStateFromInput(fsm.defaultFsmState.Value));

                it.inputWalkAction.Compose(() =>
                {
                    if (!fsm.velocityWalkCondition.Invoke()) return;
                    fsm.ChangeFsmStateFromInput(FsmStateEnum.WalkState);
                });

                // Each release of walk, run or sprint goes to the default state without this code
                // checking the current state. For example, releasing walk while sprinting still
                // switches to the default.
                it.inputUnWalkAction.Compose(() =>
                {
                    if (!fsm.velocityWalkCondition.Invoke()) return;
                    fsm.ChangeFsmStateFromInput(fsm.defaultFsmState.Value);
                });

                it.inputRunAction.Compose(() =>
                {
                    if (!fsm.velocityRunCondition.Invoke()) return;
                    fsm.ChangeFsmStateFromInput(FsmStateEnum.RunState);
                });

                it.inputUnRunAction.Compose(() =>
                {
                    if (!fsm.velocityRunCondition.Invoke()) return;
                    fsm.ChangeFsmStateFromInput(fsm.defaultFsmState.Value);
                });

                it.inputSprintAction.Compose(() =>
                {
                    if (!fsm.velocitySprintCondition.Invoke()) return;
                    fsm.ChangeFsmStateFromInput(FsmStateEnum.SprintState);
                });

                it.inputUnSprintAction.Compose(() =>
                {
                    if (!fsm.velocitySprintCondition.Invoke()) return;
                    fsm.ChangeFsmStateFromInput(fsm.defaultFsmState.Value);
                });

                it.inputWeaponSelectAction.Compose(() =>
                {
                    if (weapon)
                        weapon.weaponSelectAction.Invoke();
                });
                
                it.inputWeaponAttackAction.Compose(() =>
                {
                    if (weapon)
                        weapon.weaponAttackAction.Invoke();
                });
            });

            // Nothing in this class sets inputEnabled back to true after death.
            core.lifeComponent.deathEvent.Subscribe(() => { inputComponent.inputEnabled.Value = false; });
        }

        private void AnimatorDispatcherOnOnAnimEvent(string animEvent)
        {
            if (!weapon) return;
            weapon.AnimatorEvent(animEvent);
        }

        public void Dispose()
        {
            // Relies on _anim set in Compose; calling Dispose before Compose throws a
            // NullReferenceException here.
            _anim.animatorDispatcher.OnAnimEvent -= AnimatorDispatcherOnOnAnimEvent;
            inputComponent.Dispose();
        }
    }
}

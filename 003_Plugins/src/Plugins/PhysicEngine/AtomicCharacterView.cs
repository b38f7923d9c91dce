/*
 * Two serializable parts of a character are composed against the same core. The view replays death
 * and damage sound and visual effects and swaps the mesh material. The state machine keeps the
 * current and previous FsmStateEnum in atomic variables, and each change of fsmState exits the old
 * BaseFsmState object and enters the one found in _dictionary. Death, ground and air events and
 * weapon group changes push states in through ChangeFsmStateFromInput, while OnUpdate lets the
 * running state ask to leave. Compose must run before OnUpdate, since it fills _dictionary and
 * wires the subscriptions.
 */
using System;
using System.Collections.Generic;
using AtomicExt.Components;
using AtomicExt.Expression;
using Atomic.Behaviours;
using Atomic.Objects;
using Atomic.Elements;
using Game.Engine;
using UnityEngine;

namespace Plugins.PhysicEngine
{
#region CharacterView
    [System.Serializable]
    public sealed class AtomicCharacterView : IDisposable
    {
        [Section]
        public SfxComponent sfx;
        [Section]
        public VfxComponent vfx;
        
        [SerializeField] private SkinnedMeshRenderer skinnedMeshRenderer;
        [SerializeField] private Material defaultMaterial;
        
        public void Compose(AtomicCharacterCore core)
        {
            // Caches the renderer's starting material so SetDefaultMaterial can restore it after
            // SetAttackMaterial; with no renderer assigned, the serialized defaultMaterial is kept
            // as is.
            if (skinnedMeshRenderer)
            {
                defaultMaterial = skinnedMeshRenderer.material;
            }
            
            sfx.Compose();
            vfx.Compose();
            // Stop before Play restarts an effect that is still running, so a repeated event plays
            // from the start; an unassigned effect is skipped by the Unity null check.
            core.lifeComponent.deathEvent.Subscribe(() =>
            {
                if (sfx.sfxDeath)
                {
                    sfx.sfxDeath.Stop();
                    sfx.sfxDeath.Play();
                }

                if (vfx.vfxDeath)
                {
                    vfx.vfxDeath.Stop();
                    vfx.vfxDeath.Play();
                }
            });
            // Damage handling mirrors death, using its own pair of effects.
            core.lifeComponent.takeDamageEvent.Subscribe((TakeDamageArgs value) =>
            {
                if (sfx.sfxTakeDamage)
                {
                    sfx.sfxTakeDamage.Stop();
                    sfx.sfxTakeDamage.Play();
                }

                if (vfx.vfxTakeDamage)
                {
                    vfx.vfxTakeDamage.Stop();
                    vfx.vfxTakeDamage.Play();
                }
            });
        }

        public void SetAttackMaterial(Material material)
        {
            // Needs skinnedMeshRenderer assigned, unlike Compose, which tolerates it being
            // missing.
            skinnedMeshRenderer.material = material;
        }

        public void SetDefaultMaterial()
        {
            skinnedMeshRenderer.material = defaultMaterial;
        }
        public void Dispose()
        {
            sfx.Dispose();
            vfx.Dispose();
        }
    }
#endregion

#region CharacterFSM
    [System.Serializable]
    public sealed class AtomicCharacterFsm : IDisposable, IUpdate, ILogic
    {
        /// <summary>
        /// Base speeds for the grounded movement states, read by moveFullSpeed.
        /// </summary>
        public Atomic.Elements.AtomicValue<float> velocityCrouchSpeed = new AtomicValue<float>(1.5f);
        public Atomic.Elements.AtomicValue<float> velocityWalkSpeed = new AtomicValue<float>(2.0f);
        public Atomic.Elements.AtomicValue<float> velocityRunSpeed = new AtomicValue<float>(3.5f);
        public Atomic.Elements.AtomicValue<float> velocitySprintSpeed = new AtomicValue<float>(5.3f);

        /// <summary>
        /// Speed gates that states block by appending their own constant false and unblock by
        /// removing it on exit.
        /// </summary>
        public AndExpression velocityWalkCondition;
        public AndExpression velocityRunCondition;
        public AndExpression velocitySprintCondition;
        
        /// <summary>
        /// State entered after each weapon group remap and after landing from any state but crouch.
        /// </summary>
        public Atomic.Elements.AtomicValue<FsmStateEnum> defaultFsmState =  new Atomic.Elements.AtomicValue<FsmStateEnum>(FsmStateEnum.RunState);
        /// <summary>
        /// Each new value remaps the state animations through UpdateChildGroupFsmStateFromInput.
        /// </summary>
        public Atomic.Elements.AtomicVariable<GroupFsmStateEnum> groupFsmState = new AtomicVariable<GroupFsmStateEnum>(GroupFsmStateEnum.GroupDefaultState);

        [SerializeField] private AtomicVariable<FsmStateEnum> fsmState;
        [SerializeField] private AtomicVariable<FsmStateEnum> prevFsmState;
        
        private Dictionary<FsmStateEnum, BaseFsmState> _dictionary = new();
        private BaseFsmState _currentFsmState;
        /// <summary>
        /// State to restore on landing, chosen when the character leaves the ground.
        /// </summary>
        private FsmStateEnum _airSaveLastFsmState;
        
        public AtomicVariable<bool> isMovingHorizontal;
        public void Compose(AtomicCharacterCore core, AtomicCharacterAnim anim)
        {
            // Seeded so a ground event that arrives before any air event lands in the default
            // state.
            _airSaveLastFsmState = defaultFsmState.Value;
            FsmVariants.InitStates(_dictionary, this, core, anim);
            // Runs before fsmState.Subscribe is registered, so these transitions do not reach
            // OnChangeFsm; the explicit OnChangeFsm call at the end of Compose enters whatever
            // state results.
            UpdateChildGroupFsmStateFromInput(groupFsmState.Value);
            groupFsmState.Subscribe((value) =>
            {
                UpdateChildGroupFsmStateFromInput(value);
            });
            core.lifeComponent.deathEvent.Subscribe(() =>
            {
                ChangeFsmStateFromInput(FsmStateEnum.DeathState);
            });
            // Speed is (state base + speedSum) × speedMultiply, e.g. RunState with a sum of 0.5
            // and a multiplier of 2 gives (3.5 + 0.5) × 2 = 8. Any state outside the four cases
            // has a base of 0, so only the sum term remains before multiplying.
            core.velocityComponent.moveFullSpeed.Compose(() =>
            {
                float result = 0.0f;
                switch (fsmState.Value)
                {
                    case FsmStateEnum.CrouchState:
                        result = velocityCrouchSpeed.Value;
                        break;
                    case FsmStateEnum.WalkState:
                        result = velocityWalkSpeed.Value;
                        break;
                    case FsmStateEnum.RunState:
                        result = velocityRunSpeed.Value;
                        break;
                    case FsmStateEnum.SprintState:
                        result = velocitySprintSpeed.Value;
                        break;
                }

                result += core.velocityComponent.speedSumExpression.Invoke();
                return result * core.velocityComponent.speedMultiplyExpression.Invoke();
            });
            
            // Crouch survives a jump or fall, and every other grounded state lands back in the
            // default state. A dead body stays in DeathState through both.
            core.groundComponent.airEvent.Subscribe(() =>
            {
                if (GetFsmState() == FsmStateEnum.DeathState)
                {
                    return;
                }

                _airSaveLastFsmState = defaultFsmState.Value;
                if (GetFsmState() == FsmStateEnum.CrouchState)
                {
                    _airSaveLastFsmState = FsmStateEnum.CrouchState;
                }
                
                
                ChangeFsmStateFromInput(FsmStateEnum.AirState);
            });
            
            // Landing restores the state saved by the air handler.
            core.groundComponent.groundEvent.Subscribe(() =>
            {
                if (GetFsmState() == FsmStateEnum.DeathState)
                {
                    return;
                }

                ChangeFsmStateFromInput(_airSaveLastFsmState);
            });
            
            core.velocityComponent.velocityHorizontal.Subscribe((value) =>
            {
                 // Writes only when the flag flips; a speed of exactly 0 counts as not moving.
                 if (isMovingHorizontal.Value != value > 0)
                 {
                     isMovingHorizontal.Value = value > 0;
                 }
                anim.animator.SetFloat(AnimatorAPI.VelocityHorizontal, value);
            });
            
            core.lifeComponent.takeDamageEvent.Subscribe((value) =>
            {
                // The group is written before the trigger so the animator already holds the
                // current weapon group when the damage trigger fires.
                anim.animator.SetInteger(AnimatorAPI.GroupFsmStateEnum, (int)groupFsmState.Value);
                anim.animator.SetTrigger(AnimatorAPI.TakeDamageTrigger);
            });
            
            // Enters the current state explicitly, then subscribes so later changes go through
            // OnChangeFsm.
            OnChangeFsm(fsmState.Value);
            fsmState.Subscribe(OnChangeFsm);
        }

        public FsmStateEnum GetPrevFsmState()
        {
            return prevFsmState.Value;
        }
        
        public FsmStateEnum GetFsmState()
        {
            return fsmState.Value;
        }

        /// <summary>
        /// Passing through NoneState before the remap makes the return to defaultFsmState a real
        /// change even when that state was already current, because ChangeFsmStateFromInput ignores
        /// same-value requests. E.g. in RunState, switching to the handgun group goes Run → None
        /// (Run exits), remaps, then None → Run (Run enters again).
        /// </summary>
        public void UpdateChildGroupFsmStateFromInput(GroupFsmStateEnum newGroupFsmStateEnum)
        {
            switch (newGroupFsmStateEnum)
            {
                case GroupFsmStateEnum.GroupMeleeOneHandState:
                    ChangeFsmStateFromInput(FsmStateEnum.NoneState);
                    FsmVariants.ReMapFsmAnimAsMeleeOneHand(_dictionary);
                    ChangeFsmStateFromInput(defaultFsmState.Value);
                    break;
                case GroupFsmStateEnum.GroupHandgunState:
                    ChangeFsmStateFromInput(FsmStateEnum.NoneState);
                    FsmVariants.ReMapFsmAnimAsHandgun(_dictionary);
                    ChangeFsmStateFromInput(defaultFsmState.Value);
                    break;
                case GroupFsmStateEnum.GroupAssaultRifleState:
                    ChangeFsmStateFromInput(FsmStateEnum.NoneState);
                    FsmVariants.ReMapFsmAnimAsAssaultRifle(_dictionary);
                    ChangeFsmStateFromInput(defaultFsmState.Value);
                    break;
                case GroupFsmStateEnum.GroupMageState:
                    ChangeFsmStateFromInput(FsmStateEnum.NoneState);
                    FsmVariants.ReMapFsmAnimAsMage(_dictionary);
                    ChangeFsmStateFromInput(defaultFsmState.Value);
                    break;
                default:
                    ChangeFsmStateFromInput(FsmStateEnum.NoneState);
                    FsmVariants.ReMapFsmAnimAsDefault(_dictionary);
                    ChangeFsmStateFromInput(defaultFsmState.Value);
                    break;
            }
        }

        /// <summary>
        /// A request for the current state is ignored, so prevFsmState records only real changes.
        /// prev is written first so that OnChangeFsm, reacting to fsmState, already reads the new
        /// previous state.
        /// </summary>
        public void ChangeFsmStateFromInput(FsmStateEnum newFsmStateEnum)
        {
            if (fsmState.Value != newFsmStateEnum)
            {
                prevFsmState.Value = fsmState.Value;
                fsmState.Value = newFsmStateEnum;
            }
        }
        /// <summary>
        /// Returns to the recorded previous state, then clears the record to NoneState.
        /// </summary>
        public void ChangeFsmStateToPrev()
        {
            if (fsmState.Value != prevFsmState.Value)
            {
                fsmState.Value = prevFsmState.Value;
                prevFsmState.Value = FsmStateEnum.NoneState;
            }
        }
        /// <summary>
        /// An enum with no entry in _dictionary leaves the running state object in place, with no
        /// OnExit or OnEnter.
        /// </summary>
        private void OnChangeFsm(FsmStateEnum fsmStateEnum)
        {
            if (_dictionary.TryGetValue(fsmStateEnum, out BaseFsmState newFsmState))
            {
                _currentFsmState?.OnExit();
                _currentFsmState = newFsmState;
                _currentFsmState?.OnEnter(GetFsmState(), GetPrevFsmState());
            }
        }
        
        /// <summary>
        /// The state's own update runs first; if it then reports HasExit, the state named by
        /// ExitState is requested, which the base class gives as NoneState.
        /// </summary>
        public void OnUpdate(float deltaTime)
        {
            _currentFsmState?.OnUpdate(deltaTime);
            
            if (_currentFsmState != null &&  _currentFsmState.HasExit())
            {
                FsmStateEnum newFsmStateEnum = _currentFsmState.ExitState();
                ChangeFsmStateFromInput(newFsmStateEnum);
            }
        }

        /// <summary>
        /// Only the four atomic variables are disposed here.
        /// </summary>
        public void Dispose()
        {
            isMovingHorizontal.Dispose();
            groupFsmState.Dispose();
            prevFsmState.Dispose();
            fsmState.Dispose();
        }
    }

#endregion

}

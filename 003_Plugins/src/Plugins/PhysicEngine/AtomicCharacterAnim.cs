/*
 * Keeps a table of Animator hashes and animation event names, and lets a character cross-fade to
 * an Animator state while routing the animator's events to a single callback. AtomicCharacterAnim
 * subscribes to its AnimatorDispatcher in Compose and unsubscribes in Dispose, so Compose must run
 * before any event can reach the callback, and the two calls should be paired. Each
 * CrossFadeCallback replaces the stored callback. That callback then receives every event string
 * until the next cross-fade or an explicit clear.
 */
using System;
using Atomic.Elements;
using Plugins.SystemExt;
using UnityEngine;

namespace Plugins.PhysicEngine
{
    public static class AnimatorAPI
    {
        public static readonly int None = -1;
        /// <summary>
        /// Hashes are computed once, when the class is first used, so per-frame Animator calls pass
        /// ints rather than hashing strings each time. Each string must match the parameter or
        /// state name in the Animator Controller exactly.
        /// </summary>
        public static readonly int VelocityHorizontal = Animator.StringToHash("VelocityHorizontal");
        public static readonly int WeaponMode = Animator.StringToHash("WeaponMode");
        public static readonly int GroupFsmStateEnum = Animator.StringToHash("GroupFsmStateEnum");
        public static readonly int TakeDamageTrigger = Animator.StringToHash("TakeDamageTrigger");
        public static readonly int AttackTrigger = Animator.StringToHash("AttackTrigger");

        public static readonly int DefaultCrouchState = Animator.StringToHash("DefaultCrouchState");
        public static readonly int DefaultMoveState = Animator.StringToHash("DefaultMoveState");
        public static readonly int DefaultJumpState = Animator.StringToHash("DefaultJumpState");
        public static readonly int DefaultAirState = Animator.StringToHash("DefaultAirState");
        public static readonly int DefaultTakeDamageState = Animator.StringToHash("DefaultTakeDamageState");
        public static readonly int DefaultDeathState = Animator.StringToHash("DefaultDeathState");

        public static readonly int MeleeOneHandMoveState = Animator.StringToHash("MeleeOneHandMoveState");
        public static readonly int MeleeOneHandDeathState = Animator.StringToHash("MeleeOneHandDeathState");

        public static readonly int AssaultRifleMoveState = Animator.StringToHash("AssaultRifleMoveState");
        public static readonly int AssaultRifleJumpState = Animator.StringToHash("AssaultRifleJumpState");
        public static readonly int AssaultRifleAirState = Animator.StringToHash("AssaultRifleAirState");
        public static readonly int AssaultRifleTakeDamageState = Animator.StringToHash("AssaultRifleTakeDamageState");
        public static readonly int AssaultRifleDeathState = Animator.StringToHash("AssaultRifleDeathState");
        public static readonly int AssaultRifleCombatAttackState = Animator.StringToHash("AssaultRifleCombatAttackState");

        public static readonly int HandgunMoveState = Animator.StringToHash("HandgunMoveState");
        public static readonly int HandgunJumpState = Animator.StringToHash("HandgunJumpState");
        public static readonly int HandgunAirState = Animator.StringToHash("HandgunAirState");
        public static readonly int HandgunTakeDamageState = Animator.StringToHash("HandgunTakeDamageState");
        public static readonly int HandgunDeathState = Animator.StringToHash("HandgunDeathState");
        public static readonly int HandgunCombatAttackState = Animator.StringToHash("HandgunCombatAttackState");

        public static readonly int MageMoveState = Animator.StringToHash("MageMoveState");
        public static readonly int MageTakeDamageState = Animator.StringToHash("MageTakeDamageState");
        public static readonly int MageDeathState = Animator.StringToHash("MageDeathState");
        public static readonly int MageCombatAttackState = Animator.StringToHash("MageCombatAttackState");

        /// <summary>
        /// These are compile-time constants equal to their own identifiers, so renaming a field
        /// changes the string value, and that value must still match the event names the dispatcher
        /// reports.
        /// </summary>
        public const string AnimationBegin = nameof(AnimationBegin);
        public const string AnimationAction = nameof(AnimationAction);
        public const string AnimationActionBegin = nameof(AnimationActionBegin);
        public const string AnimationActionEnd = nameof(AnimationActionEnd);
        public const string AnimationEnd = nameof(AnimationEnd);
    }

    [Serializable]
    public sealed class AtomicCharacterAnim : IDisposable
    {
        public Animator animator;
        public AnimatorDispatcher animatorDispatcher;

        /// <summary>
        /// Holds at most one listener; while it is null, animator events go nowhere.
        /// </summary>
        private AtomicAction<string> _crossFadeCallbackAction;

        public void Compose()
        {
            animatorDispatcher.OnAnimEvent += AnimatorDispatcherOnAnimEvent;
        }

        private void AnimatorDispatcherOnAnimEvent(string animEvent)
        {
            // The raw event string is passed on unchanged, so the callback must filter for the
            // names it cares about, such as AnimationEnd.
            _crossFadeCallbackAction?.Invoke(animEvent);
        }

        public void CrossFadeCallbackClearAction()
        {
            // Resets to null so later events stop reaching the previous callback; the state being
            // played is not changed.
            _crossFadeCallbackAction = default(AtomicAction<string>);
        }

        public void CrossFadeCallback(int stateHashName,
            AtomicAction<string> callbackEvent = null, float normalizedTransitionDuration = .1f)
        {
            // The callback is stored before the cross-fade starts, so events from the new state
            // already reach it. Passing null, the default, also clears any earlier callback.
            _crossFadeCallbackAction = callbackEvent;
            // The transition length is normalized, so the default 0.1 is a fraction of a state's
            // length, not 0.1 seconds.
            animator.CrossFade(stateHashName, normalizedTransitionDuration);
        }

        public void Dispose()
        {
            // Removes the same handler Compose added; animatorDispatcher must be assigned here, or
            // this line throws.
            animatorDispatcher.OnAnimEvent -= AnimatorDispatcherOnAnimEvent;
        }
    }
}

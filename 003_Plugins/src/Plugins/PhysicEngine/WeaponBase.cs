/*
 * Base for all weapons: attackAction raises attackEvent only when every part of attackCondition
 * holds, and subclasses add their conditions and handlers in their own Compose overrides after
 * calling this one. The four constants are the event names expected through attackAnimationEvent.
 * Unity callbacks drive the AtomicBehaviour lifecycle: Awake composes, OnEnable and OnDisable
 * toggle it, Update ticks it, and OnDestroy disposes the events.
 */
using System;
using Atomic.Behaviours;
using Atomic.Elements;
using AtomicExt.Expression;
using UnityEngine;

namespace Plugins.PhysicEngine
{
    public abstract class WeaponBase: AtomicBehaviour, IDisposable
    {
        public const string HitBegin = "HitBegin";
        public const string HitEnd = "HitEnd";
        public const string AnimationBegin = "AnimationBegin";
        public const string AnimationEnd = "AnimationEnd";
        public AtomicAction attackAction;
        /// <summary>
        /// Subclasses append their own checks here, and AtomicCharacterWeapon appends this whole
        /// expression to the character's attack condition while the weapon is equipped.
        /// </summary>
        public AndExpression attackCondition;
        public AtomicEvent attackEvent;
        /// <summary>
        /// Carries animator marker names from AtomicCharacterWeapon.AnimatorEvent to the equipped
        /// weapon.
        /// </summary>
        public AtomicEvent<string> attackAnimationEvent;
        public abstract WeaponConfig WeaponConfig { get; }

        #region MonobehaviourSystem's methods

        public override void Compose()
        {
            attackAction.Compose(() =>
            {
                if (attackCondition.Invoke())
                {
                    attackEvent.Invoke();
                }
            });
            base.Compose();
        }

        private void Awake()
        {
            // Compose runs once here, so a subclass's setup in its Compose override happens before
            // the first OnEnable.
            Compose();
        }

        protected virtual void OnEnable()
        {
            Enable();
        }

        protected virtual void Update()
        {
            OnUpdate(Time.deltaTime);
        }

        protected virtual void OnDisable()
        {
            Disable();
        }

        public virtual void Dispose()
        {
            attackEvent.Dispose();
            attackAnimationEvent.Dispose();
        }

        private void OnDestroy()
        {
            Dispose();
        }

        #endregion MonobehaviourSystem's methods
    }
}

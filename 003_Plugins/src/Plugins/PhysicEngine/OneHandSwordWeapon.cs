/*
 * Melee sword whose damage is timed by animation events rather than by the attack call itself. An
 * accepted attack only clears both state flags. Animation markers then drive the swing:
 * AnimationBegin blocks new attacks; HitBegin plays effects and runs the capsule damage between
 * the two hit points; HitEnd runs it once more; AnimationEnd clears both flags and allows attacks
 * again. The damage capsule's radius and damage are read once, when Compose runs.
 */
using Plugins.SystemExt;
using UnityEngine;
using Atomic.Elements;
using Atomic.Extensions;
using AtomicExt.Components;

namespace Plugins.PhysicEngine
{
    public sealed class OneHandSwordWeapon : WeaponBase
    {
        [SerializeField]
        private OneHandSwordWeaponConfig weaponConfig;
        [SerializeField]
        private Transform hitStartPoint;
        [SerializeField]
        private Transform hitEndPoint;
        [SerializeField]
        private AudioSource hitSfx;
        [SerializeField] 
        private ParticleSystem hitVfx;
        /// <summary>
        /// True only while no attack animation is running; it becomes part of attackCondition.
        /// </summary>
        [SerializeField]
        private AtomicFunction<bool> canAttack;
        [SerializeField]
        private AtomicVariable<bool> inAnimationAttack;
        [SerializeField]
        private AtomicVariable<bool> inHitAttack;
        private DamageHitCapsuleAction _damageHitCapsuleAction;

        public override WeaponConfig WeaponConfig => weaponConfig;

        #region WeaponBase

        public override void Compose()
        {
            // The base Compose runs first so attackAction exists before the sword adds its
            // condition and handlers.
            base.Compose();
            _damageHitCapsuleAction = new DamageHitCapsuleAction();
            // The capsule runs from hitStartPoint to hitEndPoint, so its placement follows those
            // transforms as the sword animates.
            _damageHitCapsuleAction.Compose(DamageHitMode.All, 
                hitStartPoint, hitEndPoint, weaponConfig.hitRadius.AsValue(),
                weaponConfig.hitDamage.AsValue());
            
            canAttack.Compose(() => !inAnimationAttack.Value);

            attackCondition.Append(canAttack);
            attackEvent.Subscribe(() =>
            {
                // Clears any flags left over from an earlier swing that did not reach
                // AnimationEnd.
                inHitAttack.Value = false;
                inAnimationAttack.Value = false;
            });
            attackAnimationEvent.Subscribe((eventName) =>
            {
                // Each check is a separate if, but since the four names differ, at most one branch
                // runs for a given event.
                if (eventName.Equals(AnimationBegin))
                {
                    inAnimationAttack.Value = true;
                }

                if (eventName.Equals(HitBegin))
                {
                    if (hitSfx)
                    {
                        hitSfx.Stop();
                        hitSfx.Play();
                    }

                    if (hitVfx)
                    {
                        hitVfx.Stop();
                        hitVfx.Play();
                    }

                    inHitAttack.Value = true;
                    // Damage is applied once when the hit window opens, at the blade's position at
                    // that moment.
                    _damageHitCapsuleAction.Invoke();
                }

                if (eventName.Equals(HitEnd))
                {
                    inHitAttack.Value = false;
                    // Damage is applied a second time when the window closes, so one swing can hit
                    // at both ends of its arc.
                    _damageHitCapsuleAction.Invoke();
                }

                if (eventName.Equals(AnimationEnd))
                {
                    // Clearing inAnimationAttack here is what makes canAttack true again for the
                    // next swing.
                    inAnimationAttack.Value = false;
                    inHitAttack.Value = false;
                }
            });
        }

        protected override void Update()
        {
            base.Update();
        }

        public override void Dispose()
        {
            base.Dispose();
            // The sword's two state variables are disposed after the base events.
            inHitAttack.Dispose();
            inAnimationAttack.Dispose();
        }

        #endregion
    }
}

/*
 * Each update copies the controller's grounded flag into the animator's IsGrounded bool, so the
 * animator lags the flag by at most one update.
 */
using Atomic.Behaviours;
using Atomic.Elements;
using UnityEngine;

namespace Game.Engine
{
    public class AnimatorGroundedMechanic : IUpdate, ILogic
    {
        /// <summary>
        /// Hashed once; the controller must define a bool parameter named IsGrounded.
        /// </summary>
        private static readonly int IsGrounded = Animator.StringToHash("IsGrounded");

        private readonly Animator _animator;
        private readonly IAtomicValue<bool> _isControllerGrounded;

        public AnimatorGroundedMechanic(Animator animator, IAtomicValue<bool> isControllerGrounded)
        {
            _animator = animator;
            _isControllerGrounded = isControllerGrounded;
        }

        public void OnUpdate(float deltaTime)
        {
            // Written every update, even when the value has not changed.
            _animator.SetBool(IsGrounded, _isControllerGrounded.Value);
        }
    }
}

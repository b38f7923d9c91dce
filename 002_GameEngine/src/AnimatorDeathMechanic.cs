/*
 * Each update writes the inverse of the alive flag into the animator's IsDeath bool, so the
 * parameter is true exactly while isAlive is false.
 */
using Atomic.Behaviours;
using Atomic.Elements;
using UnityEngine;

namespace Game.Engine
{
    public class AnimatorDeathMechanic : IUpdate, ILogic
    {
        /// <summary>
        /// The hash is computed once, and the controller must define a bool named IsDeath.
        /// </summary>
        private static readonly int IsDeath = Animator.StringToHash("IsDeath");
        private readonly Animator _animator;
        private readonly IAtomicValue<bool> _isAlive;
        
        public AnimatorDeathMechanic(Animator animator, IAtomicValue<bool> isAlive)
        {
            _animator = animator;
            _isAlive = isAlive;

        }

        public void OnUpdate(float deltaTime)
        {
            _animator.SetBool(IsDeath, !_isAlive.Value);
        }
    }
}

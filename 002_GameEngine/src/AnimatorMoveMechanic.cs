/*
 * Each update pushes the moving flag and the full speed value into the animator's IsMoving bool
 * and MoveSpeed float.
 */
using Atomic.Behaviours;
using Atomic.Elements;
using UnityEngine;

namespace Game.Engine
{
    public class AnimatorMoveMechanic : IUpdate, ILogic
    {
        private static readonly int IsMoving = Animator.StringToHash("IsMoving");
        /// <summary>
        /// Both hashes are computed once, and the controller must declare parameters with exactly
        /// these names and types.
        /// </summary>
        private static readonly int MoveSpeed = Animator.StringToHash("MoveSpeed");

        private readonly Animator _animator;
        private readonly IAtomicValue<bool> _isMoving;
        private readonly IAtomicValue<float> _fullSpeed;

        public AnimatorMoveMechanic(Animator animator, IAtomicValue<bool> isMoving, IAtomicValue<float> fullSpeed)
        {
            _animator = animator;
            _isMoving = isMoving;
            _fullSpeed = fullSpeed;
        }

        public void OnUpdate(float deltaTime)
        {
            // The flag and the speed are written separately, so a speed above zero while isMoving
            // is false is passed through as is.
            _animator.SetBool(IsMoving, _isMoving.Value);
            _animator.SetFloat(MoveSpeed, _fullSpeed.Value);
        }
    }
}

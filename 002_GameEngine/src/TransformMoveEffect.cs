/*
 * Moves an object in world space along moveDirection until it is maxDistance from where it stood
 * at Apply. It then optionally hides the object, resets its position and reports completion
 * through the callback. Apply records the start point and hands itself to AddLogic, and Discard
 * calls RemoveLogic.
 */
using System;
using Atomic.Behaviours;
using Atomic.Extensions;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class TransformMoveEffect : ICompletableEffect, IUpdate
    {
        /// <summary>
        /// Если true, то после того, как объект дойдёт до maxDistance, объект будет выключен
        /// </summary>
        [SerializeField] private bool  hideOnFinish;
        [SerializeField] private Vector3 moveDirection = Vector3.up;
        [SerializeField] private float moveSpeed = 1;
        [SerializeField] private float maxDistance = 1;
        [SerializeField] private bool  discardAllEffectOnFinish = true;

        /// <summary>
        /// Both fields hold the Apply position: savePosition is the reference for measuring
        /// distance, and defaultPosition is where a hidden object is returned.
        /// </summary>
        private Vector3           defaultPosition;
        private Transform         _transform;
        private Vector3           savePosition;
        private float             _flip = 1;
        private Action<IEffect>   _callback;

        void ICompletableEffect.SetCallback(Action<IEffect> callback) => _callback = callback;

        public void Apply(AtomicBehaviour obj)
        {
            _transform   = obj.Get<Transform>("Transform");
            savePosition = _transform.position;
            defaultPosition = savePosition;
            obj.AddLogic(this);
        }

        public void Discard(AtomicBehaviour obj) => obj.RemoveLogic(this);

        public void OnUpdate(float deltaTime)
        {
            var distance = Vector3.Distance(_transform.position, savePosition);
            // Distance is checked before moving, so the object can pass maxDistance by up to one
            // step. Example: with maxDistance 1 and 0.3 per step, it moves through 0.3, 0.6, 0.9
            // and stops at 1.2.
            if (distance < maxDistance)
            {
                var translation = _flip * moveDirection * moveSpeed * deltaTime;
                _transform.position += translation;
            }
            else
            {
                if (hideOnFinish)
                {
                    _transform.gameObject.SetActive(false);
                    _transform.position = defaultPosition;
                }

                if (discardAllEffectOnFinish)
                {
                    _callback?.Invoke(this);
                }
            }
        }
    }
}

/*
 * Assembles an AtomicBehaviour that exposes its transform, a move direction value and an effect
 * manager under the string keys given in their Get attributes. It forwards Unity's Update and
 * FixedUpdate, with their frame deltas, to the behaviour's update hooks. Awake runs Compose, which
 * first composes the base behaviour and then passes the behaviour itself to the effect manager.
 */
using System;
using Atomic.Behaviours;
using Atomic.Elements;
using Atomic.Objects;
using UnityEngine;

namespace Game.Engine
{
    /// <summary>
    /// Направление движения объекта
    /// </summary>
    [DisallowMultipleComponent]
    public sealed class MoveDirectionMechanism: AtomicBehaviour, IDisposable
    {
        #region Editor

        [SerializeField]
        [Get("Transform")]
        private Transform target;
        
        [SerializeField]
        [Get("MoveDirection")]
        private AtomicValue<Vector3> moveDirection;
        
        [SerializeField]
        [Get("EffectManager")]
        private EffectManager effectManager;

        #endregion

        private void Awake()
        {
            Compose();
        }
        
        public override void Compose()
        {
            base.Compose();
            
            effectManager.Compose(this);
        }

        private void Update()
        {
            OnUpdate(Time.deltaTime);
        }

        private void FixedUpdate()
        {
            OnFixedUpdate(Time.fixedDeltaTime);
        }
        
        public void Dispose()
        {
        }

        private void OnDestroy()
        {
            Dispose();
        }
    }
}

/*
 * MonoBehaviour that keeps at most one instance of a CompositeEffect prefab, parented under a
 * target transform, registered with an EffectManager. Awake composes the behaviour and the
 * manager. OnEnable rebuilds the effect when activateEffectOnStart is set, and OnDisable, Dispose
 * and OnDestroy discard it. ResetState does the same discard-then-apply cycle for external resets.
 * Update and FixedUpdate forward Unity's delta times into the atomic update pipeline.
 */
using System;
using Atomic.Behaviours;
using Atomic.Elements;
using Atomic.Objects;
using UnityEngine;
using UnityEngine.Serialization;

namespace Game.Engine
{
    public sealed class CompositePrefabEffectManager : AtomicBehaviour, IDisposable, IResetState
    {
        [SerializeField][GetAttribute("Transform")] Transform transformTarget;
        [SerializeField] CompositeEffect effectPrefab;
        [SerializeField] bool activateEffectOnStart = true;
        [SerializeField][GetAttribute("EffectManager")] private EffectManager effectManager;
        /// <summary>
        /// The single tracked instance; non-null means an effect is currently registered.
        /// </summary>
        private IEffect _effectObject;
        
        public override void Compose()
        {
            base.Compose();
            // Passes this behaviour to the manager, so Compose must run before any apply or
            // discard.
            effectManager.Compose(this);
        }


        /// <summary>
        /// Always clears the current effect; a new one is created only when activateEffectOnStart
        /// is set.
        /// </summary>
        public void ResetState()
        {
            DiscardEffect();
            if (activateEffectOnStart)
            {
                ApplyEffect();
            }
        }

        #region MonoBehaviour

        private void Awake()
        {
            Compose();
        }

        private void OnEnable()
        {
            if (activateEffectOnStart)
            {
                // Discards first, so re-enabling produces a fresh instance instead of being
                // blocked by the guard in ApplyEffect.
                DiscardEffect();
                ApplyEffect();
            }
        }

        private void OnDisable()
        {
            DiscardEffect();
        }

        public void ApplyEffect()
        {
            // Guard that keeps at most one instance; repeated calls do nothing until DiscardEffect
            // clears the field.
            if (_effectObject != null) return;
            
            _effectObject = 
                Instantiate(effectPrefab, transformTarget.position, transformTarget.rotation, transformTarget);
            effectManager.ApplyEffect(_effectObject);
        }

        public void DiscardEffect()
        {
            // Safe to call repeatedly, because an already cleared field returns immediately.
            if (_effectObject == null) return;
            
            effectManager.DiscardEffect(_effectObject);
            // Cleared after unregistering, which lets the next ApplyEffect create a new instance.
            _effectObject = null;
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
            DiscardEffect();
        }

        private void OnDestroy()
        {
            Dispose();
        }

        #endregion
    }
}

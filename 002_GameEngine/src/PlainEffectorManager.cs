/*
 * MonoBehaviour that registers one serialized IEffect with an EffectManager and exposes an action
 * to re-apply it. Awake composes the behaviour, the manager and that action. OnEnable re-applies
 * when activateEffectOnStart is set, and OnDisable discards. Unlike the composite manager it
 * creates no instances, so every call passes the same effect object.
 */
using Atomic.Behaviours;
using Atomic.Elements;
using Atomic.Objects;
using UnityEngine;
using UnityEngine.Serialization;

namespace Game.Engine
{
    public sealed class PlainEffectorManager : AtomicBehaviour
    {
        [SerializeField][GetAttribute("EffectManagerApplyAction")] AtomicAction effectManagerApplyAction;
        [SerializeField][GetAttribute("Transform")] Transform transformTarget;
        [SerializeField] bool activateEffectOnStart;
        /// <summary>
        /// Serialized by reference, so the Inspector can hold any IEffect implementation.
        /// </summary>
        [SerializeReference] private IEffect effect;
        [SerializeField][GetAttribute("EffectManager")] private EffectManager effectManager;


        public override void Compose()
        {
            base.Compose();
            effectManager.Compose(this);
            // Discards before applying, so invoking the action refreshes the effect rather than
            // stacking a second registration.
            effectManagerApplyAction.Compose(() =>
            {
                DiscardEffect();
                ApplyEffect();
            });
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
                DiscardEffect();
                ApplyEffect();
            }
        }

        private void OnDisable()
        {
            DiscardEffect();
        }

        /// <summary>
        /// No guard here; whether a repeated apply is harmless depends on the EffectManager.
        /// </summary>
        public void ApplyEffect()
        {
            effectManager.ApplyEffect(effect);
        }

        public void DiscardEffect()
        {
            effectManager.DiscardEffect(effect);
        }

        private void Update()
        {
            OnUpdate(Time.deltaTime);
        }

        private void FixedUpdate()
        {
            OnFixedUpdate(Time.fixedDeltaTime);
        }

        /// <summary>
        /// Empty; OnDestroy calls it, but cleanup is left to OnDisable's discard.
        /// </summary>
        public void Dispose()
        {
        }

        private void OnDestroy()
        {
            Dispose();
        }

        #endregion
    }
}

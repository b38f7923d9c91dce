/*
 * Spawns hidden explosion visuals under the object, then after a delay shows them and pushes each
 * rigidbody within a sphere around the object with Unity's explosion force. Apply sets up the
 * timer and the visuals and hands itself to AddLogic. OnUpdate counts down the explosion delay
 * and, after the blast, the optional discard and destroy delays. Discard destroys the spawned
 * visuals and calls RemoveLogic.
 */
using System;
using System.Collections.Generic;
using Atomic.Behaviours;
using Atomic.Elements;
using Atomic.Extensions;
using Atomic.Objects;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Engine
{
    [Serializable]
    public sealed class TransformExplosionForRigidBodyEffect : ICompletableEffect, IUpdate
    {
        [SerializeField] private float radius = 10;
        [SerializeField] private float force = 500;
        [SerializeField] private float delay = 1;
        [SerializeField] private float discardDelay = 2f;
        [SerializeField] private float destroyDelay = 2f;
        [SerializeField] private bool activateColliderEffectManager;
        [SerializeField] private bool discardOnFinish;
        [SerializeField] private bool destroyOnFinish;
        [SerializeField] private bool setUseGravity;
        [SerializeField] private bool unsetIsKinematic;
        [SerializeField] private GameObject[] explosionPrefabEffects;
        [SerializeField] private UnityEvent onFinish;

        /// <summary>
        /// Each timer counts down only while above zero, so zero means idle. The discard and
        /// destroy timers are armed only by AddExplosionForce.
        /// </summary>
        private          float                     _timer;
        private          float                     _destroyTimer;
        private          float                     _discardTimer;
        private          Transform                 _transform;
        /// <summary>
        /// The parent is kept so the effect-manager trigger can skip the object that owns this
        /// effect.
        /// </summary>
        private          AtomicBehaviour           _parentObj;
        private          Action<IEffect>           _callback;
        private readonly List<GameObject>          _explosionEffects = new();

        void ICompletableEffect.SetCallback(Action<IEffect> callback) => _callback = callback;

        public void Apply(AtomicBehaviour obj)
        {
            _parentObj = obj;
            
            _timer = delay;
            _transform = obj.Get<Transform>("Transform");

            foreach (var effect in explosionPrefabEffects)
            {
                // Unity's bool conversion skips empty or destroyed entries in the prefab array.
                if (effect)
                {
                    var explosionEffect = GameObject.Instantiate(effect, _transform.position, _transform.rotation, _transform);
                    // Instances start inactive and are shown only when the blast fires.
                    explosionEffect.SetActive(false);
                    _explosionEffects.Add(explosionEffect);
                }
            }

            obj.AddLogic(this);

            // A delay of zero or less explodes immediately during Apply. OnUpdate then skips the
            // delay branch because _timer is not positive.
            if (_timer <= 0)
            {
                AddExplosionForce();
            }
        }

        public void Discard(AtomicBehaviour obj)
        {
            foreach (var effect in _explosionEffects)
            {
                GameObject.Destroy(effect);
            }
            
            _explosionEffects.Clear();
            obj.RemoveLogic(this);
            _parentObj = null;
        }

        public void OnUpdate(float deltaTime)
        {
            if (_timer > 0)
            {
                _timer -= deltaTime;

                if (_timer <= 0)
                {
                    AddExplosionForce();
                }
            }

            // Example: with discardDelay 2 and 0.5-second steps, the callback fires on the fourth
            // decrement after the blast.
            if (_discardTimer > 0)
            {
                _discardTimer -= deltaTime;

                if (_discardTimer <= 0)
                {
                    _callback.Invoke(this);
                }
            }

            if (_destroyTimer > 0)
            {
                _destroyTimer -= deltaTime;

                if (_destroyTimer <= 0)
                {
                    // This destroys the whole GameObject, which also removes the explosion visuals
                    // parented to it.
                    GameObject.Destroy(_transform.gameObject);
                }
            }
        }

        private void AddExplosionForce()
        {
            foreach (var effect in _explosionEffects)
            {
                effect.SetActive(true);
            }
            
            // The overlap uses the object's current position, not its position at Apply.
            var colliders = Physics.OverlapSphere(_transform.position, radius);
            var pushed = new HashSet<Rigidbody>();

            AtomicObject atomicObject;
            foreach (var each in colliders)
            {
                var rigidbody = each.attachedRigidbody;

                // Colliders with no rigidbody are skipped because there is nothing to push, and a
                // rigidbody with several colliders is pushed once.
                if (rigidbody && pushed.Add(rigidbody))
                {
                    // These optional switches let bodies resting as kinematic or without gravity
                    // be moved by the force and fall afterward.
                    if (setUseGravity && !rigidbody.useGravity)
                    {
                        rigidbody.useGravity = true;
                    }

                    if (unsetIsKinematic && rigidbody.isKinematic)
                    {
                        rigidbody.isKinematic = false;
                    }
                    
                    rigidbody.AddExplosionForce(force, _transform.position, radius);
                    
                    // Hit bodies carrying an AtomicObject with an EffectManagerApplyAction get
                    // that action invoked. The comparison with _parentObj skips the owner.
                    if (activateColliderEffectManager &&
                        rigidbody.TryGetComponent(out atomicObject) &&
                        atomicObject.TryGetAction("EffectManagerApplyAction", out var action) &&
                        atomicObject != _parentObj)
                    {
                        action.Invoke();
                    }
                }
            }

            // onFinish and both follow-up timers are set only after all bodies in range have been
            // pushed.
            onFinish?.Invoke();
            
            if (discardOnFinish)
            {
                _discardTimer = discardDelay;
            }
            
            if (destroyOnFinish)
            {
                _destroyTimer = destroyDelay;
            }
        }
    }
}

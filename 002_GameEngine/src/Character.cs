/*
 * Builds a character out of four sections (core, sound, anim, view) and forwards Unity lifecycle
 * callbacks to them. Awake calls Compose, which wires up the core from the CharacterController and
 * the config, then sound, animation and view, each of which is handed the core. Update,
 * FixedUpdate and LateUpdate pass the frame delta first to the base behaviour, then to core, then
 * to anim. Enabling, disabling and disposal follow the same order, while view only draws gizmos.
 */
using System;
using Atomic.Behaviours;
using Atomic.Extensions;
using Atomic.Objects;
using UnityEngine;

namespace Game.Engine
{
    [DisallowMultipleComponent]
    [RequireComponent(
        typeof(CharacterController))]
    [Is("TypeCharacter", "TypeControllerBlockable", "TypeLifeable")]
    public class Character : AtomicBehaviour, IDisposable
    {
        [SerializeField]
        private CharacterConfig config;

        [Section]
        public CharacterCore core;
        [Section]
        public CharacterSound sound;
        [Section]
        public CharacterAnim anim;
        [Section]
        public CharacterView view;

        [HideInInspector]
        public CharacterController characterController;


        public override void Compose()
        {
            base.Compose();

            // The controller is fetched before the sections compose because the core needs it, and
            // RequireComponent makes sure one exists on this object.
            characterController = GetComponent<CharacterController>();

            // Core must be composed first, since sound, anim and view read its components.
            core.Compose(this, characterController, config);
            sound.Compose(core);
            anim.Compose(core, sound);
            view.Compose(core);
        }

        /// <summary>
        /// Unity runs Awake before OnEnable, so the sections are built by the time OnEnable enables
        /// them.
        /// </summary>
        private void Awake() => Compose();

        private void Update()
        {
            var deltaTime = Time.deltaTime;
            OnUpdate(deltaTime);
            core.OnUpdate(deltaTime);
            anim.OnUpdate(deltaTime);
        }

        private void FixedUpdate()
        {
            var deltaTime = Time.fixedDeltaTime;
            OnFixedUpdate(deltaTime);
            core.OnFixedUpdate(deltaTime);
            anim.OnFixedUpdate(deltaTime);
        }

        private void LateUpdate()
        {
            var deltaTime = Time.deltaTime;
            OnLateUpdate(deltaTime);
            core.OnLateUpdate(deltaTime);
            anim.OnLateUpdate(deltaTime);
        }

        private void OnEnable()
        {
            Enable();
            core.Enable();
            anim.Enable();
        }

        private void OnDisable()
        {
            Disable();
            core.Disable();
            anim.Disable();
        }

        public void Dispose()
        {
            core.Dispose();
            anim.Dispose();
        }

        private void OnDestroy() => Dispose();

        private void OnDrawGizmos()
        {
            view.OnDrawGizmos();
        }
    }
}

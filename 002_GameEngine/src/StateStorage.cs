/*
 * Captures selected parts of a target's state in Awake and writes them back whenever ResetState
 * runs. That happens on a direct call, from StateStorageManager, or on each character spawn when
 * autoResetOnCharacterSpawned is set. The same flags choose what is saved and what is restored:
 * position, rotation, scale, active state and two Rigidbody settings. After restoring, it can also
 * reset IResetState components above it, and then it raises onResetState.
 */
using System;
using Cinemachine;
using Plugins.SystemExt;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Engine
{
    [DisallowMultipleComponent]
    public class StateStorage : MonoBehaviour
    {
        [SerializeField] private Transform target;
        [SerializeField] private bool statePosition;
        [SerializeField] private bool stateEulerAngles;
        [SerializeField] private bool stateLocalScale;
        /// <summary>
        /// Only this flag is on by default, so a fresh component restores just the active state.
        /// </summary>
        [SerializeField] private bool stateActiveSelf = true;
        [SerializeField] private bool stateRigidBodyUseGravity;
        [SerializeField] private bool stateRigidBodyIsKinematic;
        [SerializeField] private bool resetStateForAllComponents;
        [SerializeField] private bool autoResetOnCharacterSpawned;

        /// <summary>
        /// Serialized, but any field whose flag is on is overwritten by SaveState in Awake.
        /// </summary>
        [SerializeField] private StateStorageData stateStorageData;

        [SerializeField] private UnityEvent onResetState;

        private SpawnCharacterManager _spawnCharacterManager;

        private void Awake()
        {
            _spawnCharacterManager = FindObjectOfType<SpawnCharacterManager>();
            _spawnCharacterManager.OnCharacterSpawned += SpawnCharacterManagerOnOnCharacterSpawned;

            // The snapshot is taken once, at Awake; later changes to the target are never
            // captured.
            SaveState();
        }

        private void SpawnCharacterManagerOnOnCharacterSpawned(object sender, SpawnCharacterPoint e)
        {
            if (autoResetOnCharacterSpawned)
            {
                ResetState();
            }
        }

        private void OnDestroy()
        {
            _spawnCharacterManager.OnCharacterSpawned -= SpawnCharacterManagerOnOnCharacterSpawned;
        }

        private void SaveState()
        {
            if (statePosition)
            {
                stateStorageData.position = target.position;
            }

            if (stateEulerAngles)
            {
                stateStorageData.eulerAngles = target.eulerAngles;
            }

            if (stateLocalScale)
            {
                stateStorageData.localScale = target.localScale;
            }

            if (stateActiveSelf)
            {
                stateStorageData.activeSelf = target.gameObject.activeSelf;
            }

            // Rigidbody fields are saved and restored only if the target has a Rigidbody; without
            // one, both flags do nothing.
            if (stateRigidBodyUseGravity && target.TryGetComponent<Rigidbody>(out var targetRgb))
            {
                stateStorageData.rigidBodyUseGravity = targetRgb.useGravity;
            }

            if (stateRigidBodyIsKinematic && target.TryGetComponent<Rigidbody>(out var targetRgbK))
            {
                stateStorageData.rigidBodyIsKinematic = targetRgbK.isKinematic;
            }
        }

        public void ResetState()
        {
            if (statePosition)
            {
                target.position = stateStorageData.position;
            }

            if (stateEulerAngles)
            {
                target.eulerAngles = stateStorageData.eulerAngles;
            }

            if (stateLocalScale)
            {
                target.localScale = stateStorageData.localScale;
            }

            if (stateActiveSelf)
            {
                target.gameObject.SetActive(stateStorageData.activeSelf);
            }

            if (stateRigidBodyUseGravity && target.TryGetComponent<Rigidbody>(out var targetRgb))
            {
                targetRgb.useGravity = stateStorageData.rigidBodyUseGravity;
                // Velocity is zeroed only inside the gravity branch, so it needs
                // stateRigidBodyUseGravity on.
                targetRgb.velocity = Vector3.zero;
            }

            if (stateRigidBodyIsKinematic && target.TryGetComponent<Rigidbody>(out var targetRgbK))
            {
                targetRgbK.isKinematic = stateStorageData.rigidBodyIsKinematic;
            }

            if (resetStateForAllComponents)
            {
                // Searches this component's own GameObject and its parents, not the target, and by
                // default skips inactive ones.
                var componentsGo = GetComponentsInParent<IResetState>();
                foreach (var component in componentsGo)
                {
                    component.ResetState();
                }
            }

            // Raised after every flagged restore and the optional cascade.
            onResetState?.Invoke();
        }
    }

    [Serializable]
    public class StateStorageData
    {
        public bool activeSelf;
        public Vector3 position;
        public Vector3 eulerAngles;
        public Vector3 localScale;
        public bool rigidBodyUseGravity;
        public bool rigidBodyIsKinematic;
    }
}

/*
 * Unity component that hosts a TransformPoolComponent. It composes the pool with its own transform
 * in Awake, ticks the cleanup timer in Update and destroys the pooled objects in OnDestroy. The
 * public methods forward to the component, so they work only after Awake.
 */
using System;
using UnityEngine;

namespace AtomicExt.Components
{
    [DisallowMultipleComponent]
    public sealed class TransformPool : MonoBehaviour, IDisposable
    {
        [SerializeField] private TransformPoolComponent transformPoolComponent;

        private void Awake()
        {
            transformPoolComponent.Compose(this.transform);
        }

        public void Dispose()
        {
            transformPoolComponent.Dispose();
        }

        private void OnDestroy()
        {
            Dispose();
        }

        private void Update()
        {
            transformPoolComponent.OnUpdate(Time.deltaTime);
        }

        public Transform GetTransformFromPool()
        {
            return transformPoolComponent.GetTransformFromPool();
        }

        public Transform PoolSpawnPoint(Transform spawnPoint, bool activate = true)
        {
            return transformPoolComponent.PoolSpawnPoint(spawnPoint, activate);
        }
    }
}

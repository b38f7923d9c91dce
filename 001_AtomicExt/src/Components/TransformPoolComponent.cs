/*
 * Configures a TransformPoolMechanic from serialized settings and adds spawning at a given point.
 * Compose uses the owner transform as the container when none is assigned, then creates and fills
 * the pool. OnUpdate, Dispose and GetTransformFromPool forward to the mechanic.
 */
using System;
using Atomic.Behaviours;
using UnityEngine;

namespace AtomicExt.Components
{
    [Serializable]
    public sealed class TransformPoolComponent : IDisposable, IUpdate, ILogic
    {
        [SerializeField] private Transform poolContainer;
        [SerializeField] private Transform prefab;
        [SerializeField] private int initPoolSize = 50;
        [SerializeField] private float intervalClear = 15f;

        private TransformPoolMechanic _transformPoolMechanic;

        public void Compose(Transform owner)
        {
            if (poolContainer == null)
            {
                poolContainer = owner;
            }

            _transformPoolMechanic = new TransformPoolMechanic(prefab, poolContainer, initPoolSize, intervalClear);
            _transformPoolMechanic.Compose();
        }

        public void OnUpdate(float deltaTime)
        {
            _transformPoolMechanic.OnUpdate(deltaTime);
        }

        public void Dispose()
        {
            _transformPoolMechanic.Dispose();
        }

        public Transform GetTransformFromPool()
        {
            return _transformPoolMechanic.GetTransformFromPool();
        }

        /// <summary>
        /// Takes a pooled transform, copies the spawn point's world position and rotation, and sets
        /// its active state; an object left inactive is reclaimed by the pool's next sweep.
        /// </summary>
        public Transform PoolSpawnPoint(Transform spawnPoint, bool activate = true)
        {
            var obj = _transformPoolMechanic.GetTransformFromPool();
            // Unity's object test also treats a destroyed transform as missing, so that case
            // returns null.
            if (obj)
            {
                SpawnSetup(obj, spawnPoint, activate);
                return obj;
            }

            return null;
        }

        private void SpawnSetup(Transform obj, Transform spawnPoint, bool activate = true)
        {
            obj.position = spawnPoint.position;
            obj.rotation = spawnPoint.rotation;
            obj.gameObject.SetActive(activate);
        }
    }
}

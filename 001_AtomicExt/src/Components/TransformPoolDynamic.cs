/*
 * A MonoBehaviour that wraps a TransformPoolMechanic. The static factory creates a host
 * GameObject, adds this component and composes the mechanic from the prefab, the initial size, the
 * clear interval and the component's own transform. Update forwards frame time to the mechanic,
 * and OnDestroy disposes it. Compose must run before GetTransformFromPool or PoolSpawnPoint,
 * because those call the mechanic without a null check.
 */
using AtomicExt.Api;
using Atomic.Elements;


using UnityEngine;

namespace AtomicExt.Components
{
    /// <summary>
    /// Pre spawn transform and keep pooled his in cache for future usage.
    /// </summary>
    [DisallowMultipleComponent]
    public sealed class TransformPoolDynamic : MonoBehaviour
    {
        private TransformPoolMechanic _transformPoolMechanic;

        /// <summary>
        /// For example, globalName "Bullets" yields a GameObject named
        /// TransformPoolDynamic_Bullets, with the default initial size 50 and clear interval 15.
        /// </summary>
        public static TransformPoolDynamic CreateGlobalTransformPoolDynamic(string globalName, Transform prefab, int initPoolSize = 50, float intervalClear = 15f)
        {
            var go = new GameObject("TransformPoolDynamic_" + globalName);
            var poolComponent = go.AddComponent<TransformPoolDynamic>();
            poolComponent.Compose(prefab, initPoolSize, intervalClear);
            return poolComponent;
        }
        
        void Compose(Transform prefab, int initPoolSize, float intervalClear)
        {

            _transformPoolMechanic = new TransformPoolMechanic(prefab, transform, initPoolSize, intervalClear);
            
            _transformPoolMechanic.Compose();

        }

        private void Update()
        {
            // The null-conditional call skips ticking when the component was added without
            // Compose, for example through AddComponent instead of the factory.
            _transformPoolMechanic?.OnUpdate(Time.deltaTime);
        }

        private void OnDestroy()
        {
            _transformPoolMechanic?.Dispose();
        }

        // The main function to request a free transform
        public Transform GetTransformFromPool()
        {
            return _transformPoolMechanic.GetTransformFromPool();
        }
        
        public Transform PoolSpawnPoint(Transform spawnPoint, bool activate = true)
        {
            var obj = _transformPoolMechanic.GetTransformFromPool();
            
            // Unity's bool conversion treats a null or destroyed Transform as false, so the method
            // returns null instead of placing it.
            if (obj)
            {
                SpawnSetup(obj, spawnPoint, activate);
                
                return obj;
            }

            return null;
        }

        private void SpawnSetup(Transform obj, Transform spawnPoint, bool activate = true)
        {
            // Position and rotation are set before SetActive, so an activated object appears at
            // the spawn point.
            obj.position = spawnPoint.position;
            obj.rotation = spawnPoint.rotation;
            obj.gameObject.SetActive(activate);
        }
    }
}

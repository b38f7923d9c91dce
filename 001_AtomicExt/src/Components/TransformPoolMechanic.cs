/*
 * Keeps pre-instantiated copies of a prefab in two lists: cacheList holds inactive objects ready
 * to hand out, and activeList holds objects already handed out. Objects go back to the pool when
 * they are deactivated, not through a call. Every intervalClear seconds OnUpdate sweeps activeList
 * and moves deactivated objects back to cacheList. Compose must run before use, because it starts
 * the timer and creates the first batch.
 */
using System;
using System.Collections.Generic;
using Atomic.Behaviours;
using UnityEngine;

namespace AtomicExt.Components
{
    public class TransformPoolMechanic : IDisposable, IUpdate, ILogic
    {
        private readonly List<Transform> cacheList = new();
        private readonly List<Transform> activeList = new();
        private readonly Transform prefab;
        private readonly Transform poolContainer;
        private readonly int initPoolSize;
        private readonly float intervalClear;

        private int lastId;
        private float timer;

        public TransformPoolMechanic(Transform prefab, Transform poolContainer, int initPoolSize, float intervalClear)
        {
            this.prefab = prefab;
            this.poolContainer = poolContainer;
            this.initPoolSize = initPoolSize;
            this.intervalClear = intervalClear;
        }

        public void Compose()
        {
            timer = intervalClear;
            Initialize(initPoolSize);
        }

        public void OnUpdate(float deltaTime)
        {
            timer -= deltaTime;

            if (timer < 0)
            {
                // The timer is reset rather than carried over, so with intervalClear 15 a sweep
                // happens about every 15 seconds plus a frame, and an object deactivated just
                // after a sweep waits almost the full interval.
                timer = intervalClear;
                Clear();
            }
        }

        public void Dispose()
        {
            DestroyPoolLists();
        }

        private void Initialize(int count)
        {
            for (int i = 0; i < count; i++)
            {
                // lastId only grows, so the generated names stay distinct across batches.
                lastId++;
                var transform = UnityEngine.Object.Instantiate(prefab, poolContainer);
                if (transform.TryGetComponent(out ITransformPoolable poolable))
                {
                    poolable.SetPoolable(true);
                }

                transform.name = $"{poolContainer.gameObject.name}_{prefab.name}_{lastId}";
                transform.gameObject.SetActive(false);
                this.cacheList.Add(transform);
            }
        }

        private void Clear()
        {
            for (int i = activeList.Count - 1; i >= 0; i--)
            {
                if (activeList[i].gameObject.activeSelf == false)
                {
                    MoveToCache(activeList[i]);
                }
            }
        }

        public Transform GetTransformFromPool()
        {
            // When fewer than 10 objects remain, a new batch of initPoolSize is created before one
            // is taken.
            if (cacheList.Count < 10)
            {
                Initialize(this.initPoolSize);
            }

            // The transform handed out is still inactive; if the caller has not activated it by
            // the next sweep, it returns to the cache.
            var result = cacheList[0];
            MoveToActive(result);

            return result;
        }

        private void MoveToCache(Transform obj)
        {
            activeList.Remove(obj);
            cacheList.Add(obj);
        }

        private void MoveToActive(Transform obj)
        {
            cacheList.Remove(obj);
            activeList.Add(obj);
        }

        private void DestroyPoolLists()
        {
            // Active objects are moved into the cache first so that one loop destroys them all;
            // backward iteration keeps removal indices valid, and already destroyed objects are
            // skipped.
            for (int i = activeList.Count - 1; i >= 0; i--)
            {
                MoveToCache(activeList[i]);
            }

            for (int i = cacheList.Count - 1; i >= 0; i--)
            {
                var transform = cacheList[i];
                if (transform)
                {
                    UnityEngine.Object.Destroy(transform.gameObject);
                }

                cacheList.RemoveAt(i);
            }
        }
    }
}

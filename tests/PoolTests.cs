/*
 * Fills a TransformPool with 12 crate copies, spawns two of them, returns one by deactivating it,
 * and after the clear interval checks that the pool hands out the returned copy but not the one
 * still in use. It then takes enough copies to make the pool grow.
 */
using System.Collections.Generic;
using AtomicExt.Components;
using UnityEngine;
using Xunit;

public class PoolTests : SceneTest
{
    [Fact]
    public void PoolHandsOutCopiesTakesBackTheDeactivatedOnesAndGrows()
    {
        var go = new GameObject("Pool");
        go.SetActive(false);
        var pool = go.AddComponent<TransformPool>();
        Host.Set(pool, "transformPoolComponent.prefab", EngineHost.Prefab("Crate").transform);
        Host.Set(pool, "transformPoolComponent.initPoolSize", 12);
        Host.Set(pool, "transformPoolComponent.intervalClear", 1f);
        // The fields are set while the object is inactive, so the pool starts with them;
        // activation creates 12 child copies.
        go.SetActive(true);
        Assert.Equal(12, go.transform.childCount);

        var spawn = new GameObject("Spawn").transform;
        spawn.position = new Vector3(1f, 2f, 3f);
        Transform returned = pool.PoolSpawnPoint(spawn);
        Transform kept = pool.PoolSpawnPoint(spawn);
        Assert.True(returned.gameObject.activeSelf);
        Assert.Equal(spawn.position, returned.position);

        returned.gameObject.SetActive(false);
        // 1.1 s passes the 1 s clear interval, so the deactivated copy is back in the pool.
        EngineHost.Seconds(1.1f);
        var taken = new List<Transform>();
        for (int i = 0; i < 11; i++)
        {
            taken.Add(pool.GetTransformFromPool());
        }

        Assert.Contains(returned, taken);
        Assert.DoesNotContain(kept, taken);
        // Twelve copies minus the one still in use leaves 11, and taking all 11 brings the child
        // count to 24, so the pool added another 12 copies.
        Assert.Equal(24, go.transform.childCount);
    }
}

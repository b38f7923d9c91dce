/*
 * Checks that saved object state comes back when a character spawns, either through a storage's
 * own auto-reset flag or through a manager that lists storages and spawn points, and that a full
 * reset also resets an effect manager on a parent. Each test first builds a spawn manager and a
 * spawn point. It then attaches storages whose chosen state flags decide which properties are
 * captured and restored.
 */
using Game.Engine;
using UnityEngine;
using Xunit;

public class StateStorageTests : SceneTest
{
    [Fact]
    public void SpawnRestoresTheCratesSavedState()
    {
        SpawnCharacterPoint point = SpawnScene();
        var crate = new GameObject("Crate");
        crate.transform.position = new Vector3(1f, 2f, 3f);
        var body = crate.AddComponent<Rigidbody>();
        // The storage captures the kinematic flag and the default gravity setting, so the later
        // flips of both must be undone by the spawn.
        body.isKinematic = true;
        StateStorage storage = Storage(crate.transform, "statePosition", "stateEulerAngles", "stateRigidBodyUseGravity",
            "stateRigidBodyIsKinematic", "autoResetOnCharacterSpawned");
        int resets = 0;
        // Counting invocations proves that the reset event fires exactly once for one spawn.
        Host.Get<UnityEngine.Events.UnityEvent>(storage, "onResetState").AddListener(() => resets++);

        crate.transform.position = new Vector3(5f, 0f, 0f);
        crate.transform.eulerAngles = new Vector3(0f, 90f, 0f);
        body.isKinematic = false;
        body.useGravity = false;
        body.velocity = Vector3.up;
        crate.SetActive(false);
        point.SpawnCharacter();

        Assert.True(crate.activeSelf);
        Assert.Equal(new Vector3(1f, 2f, 3f), crate.transform.position);
        // Compared to three decimals because Euler angles read back from a quaternion carry float
        // error.
        Assert.Equal(0f, crate.transform.eulerAngles.y, 3);
        Assert.True(body.isKinematic);
        Assert.True(body.useGravity);
        Assert.Equal(Vector3.zero, body.velocity);
        Assert.Equal(1, resets);
    }

    [Fact]
    public void ManagerResetsOnlyItsStoragesAndOnlyTheirChosenStatesWhenAListedPointSpawns()
    {
        SpawnCharacterPoint point = SpawnScene();
        StateStorage storage = Storage(new GameObject("Crate").transform, "statePosition");
        StateStorage unlisted = Storage(new GameObject("Barrel").transform, "statePosition");
        var manager = new GameObject("StateStorageManager");
        // The manager stays inactive until both of its lists are set, so it sees them when it
        // wakes.
        manager.SetActive(false);
        var storageManager = manager.AddComponent<StateStorageManager>();
        Host.Set(storageManager, "targets", new[] { storage });
        Host.Set(storageManager, "autoResetStateByPoints", new[] { point });
        manager.SetActive(true);

        storage.transform.position = Vector3.one;
        storage.transform.localScale = Vector3.one * 2f;
        unlisted.transform.position = Vector3.one;
        point.SpawnCharacter();

        Assert.Equal(Vector3.zero, storage.transform.position);
        Assert.Equal(Vector3.one * 2f, storage.transform.localScale);
        // The barrel's storage has no auto-reset flag and is not among the manager's targets, so
        // nothing restores it.
        Assert.Equal(Vector3.one, unlisted.transform.position);
    }

    [Fact]
    public void ResetForAllComponentsResetsTheEffectManagerAbove()
    {
        SpawnScene();
        var effectPrefab = EngineHost.Prefab("Effect").AddComponent<CompositeEffect>();
        Host.Set(effectPrefab, "effects", new IEffect[0]);
        var holder = new GameObject("Holder");
        holder.SetActive(false);
        var effects = holder.AddComponent<CompositePrefabEffectManager>();
        Host.Set(effects, "transformTarget", holder.transform);
        Host.Set(effects, "effectPrefab", effectPrefab);
        holder.SetActive(true);
        var child = new GameObject("Child");
        child.transform.SetParent(holder.transform);
        StateStorage storage = Storage(child.transform, "resetStateForAllComponents");
        // Enabling the holder already applied one effect instance under it, and this is that first
        // instance.
        CompositeEffect applied = holder.transform.GetComponentsInChildren<CompositeEffect>()[0];

        storage.ResetState();
        // Unity destroys objects at the end of a frame, so one frame must pass before the old
        // instance compares as false and its replacement is the single one left.
        EngineHost.Frame();

        Assert.False(applied);
        Assert.Single(holder.transform.GetComponentsInChildren<CompositeEffect>());
    }

    private static StateStorage Storage(Transform target, params string[] states)
    {
        // AddComponent on an inactive object defers Awake and OnEnable, so the fields set below
        // are in place before the storage first runs.
        target.gameObject.SetActive(false);
        var storage = target.gameObject.AddComponent<StateStorage>();
        Host.Set(storage, "target", target);
        foreach (string state in states)
        {
            Host.Set(storage, state, true);
        }
        target.gameObject.SetActive(true);
        return storage;
    }

    private static SpawnCharacterPoint SpawnScene()
    {
        SpawnTests.Manager();
        return new GameObject("SpawnPoint").AddComponent<SpawnCharacterPoint>();
    }
}

using Cinemachine;
using Game.Engine;
using Plugins.SystemExt;
using UnityEngine;
using Xunit;

public class StateStorageTests : SceneTest
{
    [Fact]
    public void SpawnRestoresTheCratesSavedState()
    {
        SpawnCharacterPoint point = SpawnScene();
        var crate = new GameObject("Crate");
        crate.SetActive(false);
        crate.transform.position = new Vector3(1f, 2f, 3f);
        var body = crate.AddComponent<Rigidbody>();
        body.isKinematic = true;
        var storage = crate.AddComponent<StateStorage>();
        Host.Set(storage, "target", crate.transform);
        foreach (string state in new[] { "statePosition", "stateEulerAngles", "stateRigidBodyUseGravity", "stateRigidBodyIsKinematic", "autoResetOnCharacterSpawned" })
        {
            Host.Set(storage, state, true);
        }
        int resets = 0;
        Host.Get<UnityEngine.Events.UnityEvent>(storage, "onResetState").AddListener(() => resets++);
        crate.SetActive(true);

        crate.transform.position = new Vector3(5f, 0f, 0f);
        crate.transform.eulerAngles = new Vector3(0f, 90f, 0f);
        body.isKinematic = false;
        body.useGravity = false;
        body.velocity = Vector3.up;
        crate.SetActive(false);
        point.SpawnCharacter();

        Assert.True(crate.activeSelf);
        Assert.Equal(new Vector3(1f, 2f, 3f), crate.transform.position);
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
        CompositeEffect applied = holder.transform.GetComponentsInChildren<CompositeEffect>()[0];

        storage.ResetState();
        EngineHost.Frame();

        Assert.False(applied);
        Assert.Single(holder.transform.GetComponentsInChildren<CompositeEffect>());
    }

    private static StateStorage Storage(Transform target, params string[] states)
    {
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
        Level.Floor();
        Level.Sounds();
        var prefab = EngineHost.Prefab("Player");
        var character = prefab.AddComponent<Character>();
        Host.Set(character, "config", ScriptableObject.CreateInstance<CharacterConfig>());
        Host.Set(character, "anim.animator", prefab.AddComponent<Animator>());
        Host.Set(character, "anim.animatorDispatcher", prefab.AddComponent<AnimatorDispatcher>());

        var topDownCamera = new GameObject("TopDownCamera").AddComponent<CinemachineVirtualCamera>();
        var thirdPersonCamera = new GameObject("ThirdPersonCamera").AddComponent<CinemachineFreeLook>();
        var game = new GameObject("Game");
        game.SetActive(false);
        var cameras = game.AddComponent<SelectorInputController>();
        Host.Set(cameras, "transformCameras", new[] { topDownCamera.transform, thirdPersonCamera.transform });
        var direction = game.AddComponent<KeyboardInputDirection>();
        var button = game.AddComponent<KeyboardInputButton>();
        var manager = game.AddComponent<SpawnCharacterManager>();
        Host.Set(manager, "characterPrefab", character);
        Host.Set(manager, "topDownCamera", topDownCamera);
        Host.Set(manager, "thirdPersonCamera", thirdPersonCamera);
        Host.Set(manager, "selectorInputCameraController", cameras);
        var moveController = game.AddComponent<MoveController>();
        var rotateController = game.AddComponent<RotateController>();
        Host.Set(moveController, "moveInput", direction);
        Host.Set(rotateController, "moveInput", direction);
        Host.Set(manager, "moveController", moveController);
        Host.Set(manager, "rotateController", rotateController);
        Host.Set(manager, "jumpController", game.AddComponent<JumpController>());
        Host.Set(manager, "interactController", game.AddComponent<InteractController>());
        Host.Set(manager, "jumpController.jumpInput", button);
        Host.Set(manager, "interactController.interactInput", button);
        game.SetActive(true);

        return new GameObject("SpawnPoint").AddComponent<SpawnCharacterPoint>();
    }
}

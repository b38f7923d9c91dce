/*
 * Builds a full spawn setup in code: a character template, a SpawnCharacterManager wired to two
 * Cinemachine cameras, a camera selector, keyboard-driven move, rotate, jump and interact
 * controllers, and spawn points with trigger boxes. The tests drive keys and health to check
 * several behaviours. The character spawns at the start point and, after the configured delay,
 * respawns at the last point it reached. Spawning is refused when no point is active or a
 * character is alive. Debug keys cycle through the points, and the free-fly camera respawns the
 * character where it aims.
 */
using Cinemachine;
using Game.Engine;
using Plugins.SystemExt;
using UnityEngine;
using Xunit;

public class SpawnTests : SceneTest
{
    /// <summary>
    /// Character template: a child CameraFollow transform for the cameras, a controller centred one
    /// unit up, a fresh config, and animator parts set into nested fields by dotted path.
    /// </summary>
    private static Character CharacterPrefab()
    {
        var prefab = EngineHost.Prefab("Character");
        var follow = new GameObject("CameraFollow").transform;
        follow.SetParent(prefab.transform);
        var character = prefab.AddComponent<Character>();
        // A CharacterController is already on the template at this point, since it is fetched
        // rather than added.
        prefab.GetComponent<CharacterController>().center = new Vector3(0f, 1f, 0f);
        Host.Set(character, "config", ScriptableObject.CreateInstance<CharacterConfig>());
        Host.Set(character, "anim.animator", prefab.AddComponent<Animator>());
        Host.Set(character, "anim.animatorDispatcher", prefab.AddComponent<AnimatorDispatcher>());
        Host.Set(character, "view.cameraFollowTransform", follow);
        return character;
    }

    /// <summary>
    /// Shared setup; respawnDelay becomes EngineConfig.spawnCharacterDelayAfterDeath.
    /// </summary>
    internal static SpawnCharacterManager Manager(float respawnDelay = 3f)
    {
        Level.Floor();
        Level.Sounds();
        var topDown = new GameObject("TopDownCamera").AddComponent<CinemachineVirtualCamera>();
        var thirdPerson = new GameObject("ThirdPersonCamera").AddComponent<CinemachineFreeLook>();
        var scene = new GameObject("Spawn");
        scene.SetActive(false);
        var selector = scene.AddComponent<SelectorInputController>();
        Host.Set(selector, "transformCameras", new[] { topDown.transform, thirdPerson.transform });
        var keys = scene.AddComponent<KeyboardInputDirection>();
        var manager = scene.AddComponent<SpawnCharacterManager>();
        var config = ScriptableObject.CreateInstance<EngineConfig>();
        config.spawnCharacterDelayAfterDeath = respawnDelay;
        Host.Set(manager, "engineConfig", config);
        Host.Set(manager, "characterPrefab", CharacterPrefab());
        Host.Set(manager, "topDownCamera", topDown);
        Host.Set(manager, "thirdPersonCamera", thirdPerson);
        Host.Set(manager, "selectorInputCameraController", selector);
        // Move and rotate share the one KeyboardInputDirection; jump and interact each get their
        // own key button.
        Host.Set(manager, "moveController", Controller<MoveController>(scene, "moveInput", keys));
        Host.Set(manager, "rotateController", Controller<RotateController>(scene, "moveInput", keys));
        Host.Set(manager, "jumpController",
            Controller<JumpController>(scene, "jumpInput", Button(scene, KeyCode.Space)));
        Host.Set(manager, "interactController",
            Controller<InteractController>(scene, "interactInput", Button(scene, KeyCode.E)));
        // Every reference is set before activation, so each component starts with them.
        scene.SetActive(true);
        return manager;
    }

    /// <summary>
    /// Creates a spawn point facing yaw with a 2×2×2 trigger box. anyBody selects a
    /// TriggerDispatcher instead of the CharacterTriggerDispatcher, and spawnOnStart marks the
    /// point used at startup.
    /// </summary>
    private static SpawnCharacterPoint Point(string name, Vector3 position, float yaw, bool spawnOnStart = false,
        bool anyBody = false)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.position = position;
        go.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
        var trigger = go.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.size = new Vector3(2f, 2f, 2f);
        // Raising the centre by 1 makes the box span 0 to 2 above the point, where a standing
        // character is.
        trigger.center = new Vector3(0f, 1f, 0f);
        var point = go.AddComponent<SpawnCharacterPoint>();
        if (anyBody)
        {
            Host.Set(point, "triggerDispatcher", go.AddComponent<TriggerDispatcher>());
        }
        else
        {
            Host.Set(point, "characterTriggerDispatcher", go.AddComponent<CharacterTriggerDispatcher>());
        }

        Host.Set(point, "spawnOnStart", spawnOnStart);
        go.SetActive(true);
        return point;
    }

    [Fact]
    public void PlayerSpawnsAtTheStartAndADeadPlayerRespawnsAtTheLastReachedPoint()
    {
        var manager = Manager();
        Point("Start", Vector3.zero, 0f, true);
        Point("Checkpoint", new Vector3(0f, 0f, 5f), 90f);
        EngineHost.Frame();
        // On the first frame the start point spawns the character, the third-person camera looks
        // at its follow transform, and the top-down camera is hidden.
        Character first = manager.characterSpawned;
        Assert.Equal(Vector3.zero, first.transform.position);
        var thirdPerson = Host.Get<CinemachineFreeLook>(manager, "thirdPersonCamera");
        Assert.Same(first.view.cameraFollowTransform, thirdPerson.LookAt);
        Assert.True(thirdPerson.gameObject.activeSelf);
        Assert.False(Host.Get<CinemachineVirtualCamera>(manager, "topDownCamera").gameObject.activeSelf);

        EngineHost.SetKey(KeyCode.W, true);
        // Two seconds of W walk the character into the checkpoint at z 5, which becomes the
        // respawn point.
        EngineHost.Seconds(2f);
        EngineHost.SetKey(KeyCode.W, false);
        first.core.lifeComponent.health.SetZero();
        // With the default 3 s delay, the dead character is still the spawned one at 2.9 s and has
        // been replaced by 3.1 s.
        EngineHost.Seconds(2.9f);
        Assert.Same(first, manager.characterSpawned);

        EngineHost.Seconds(0.2f);
        Character second = manager.characterSpawned;
        // Unity's overloaded == reports the destroyed first character as null.
        Assert.True(first == null);
        Assert.Equal(new Vector3(0f, 0f, 5f), second.transform.position);
        // The respawn takes the checkpoint's position and its 90-degree yaw.
        Assert.Equal(90f, second.transform.eulerAngles.y, 1);
        EngineHost.SetKey(KeyCode.W, true);
        EngineHost.Seconds(0.5f);
        // Input drives the new character: half a second of W takes it past z 6.
        Assert.True(second.transform.position.z > 6f);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void OnlyACharacterTriggerIgnoresOtherBodiesReachingThePoint(bool anyBody)
    {
        // A 0.1 s delay keeps the test short. During the first second the crate drops from 3 units
        // onto the checkpoint at x 10.
        var manager = Manager(0.1f);
        Point("Start", Vector3.zero, 0f, true);
        Point("Checkpoint", new Vector3(10f, 0f, 0f), 0f, false, anyBody);
        var crate = new GameObject("Crate");
        crate.transform.position = new Vector3(10f, 3f, 0f);
        crate.AddComponent<BoxCollider>();
        crate.AddComponent<Rigidbody>();
        EngineHost.Seconds(1f);

        manager.characterSpawned.core.lifeComponent.health.SetZero();
        EngineHost.Seconds(0.2f);
        // Only the any-body trigger lets the crate activate the checkpoint, so the respawn lands
        // at x 10; with the character trigger it stays at the start, x 0.
        Assert.Equal(anyBody ? 10f : 0f, manager.characterSpawned.transform.position.x);
    }

    [Fact]
    public void SpawnIsRefusedWithoutAPointAndWhileACharacterLives()
    {
        var manager = Manager();
        var point = Point("Start", Vector3.zero, 0f);
        EngineHost.Frame();
        // No point is active yet, so neither spawn call, including the debug one, creates a
        // character.
        manager.SpawnCharacter();
        manager.SpawnCharacterAtNewDebugPosition(Vector3.one, Vector3.zero);
        Assert.Null(manager.characterSpawned);

        point.ActivateSpawnCharacterPoint();
        manager.SpawnCharacter();
        Character first = manager.characterSpawned;
        // A spawn while the first character lives is refused: the character is unchanged and only
        // one exists in the scene.
        manager.SpawnCharacter();
        Assert.Same(first, manager.characterSpawned);
        Assert.Single(Object.FindObjectsByType<Character>(FindObjectsSortMode.None));
    }

    [Fact]
    public void WithNoRespawnDelayADeadPlayerStaysDead()
    {
        // A zero delay turns respawning off: five seconds later the dead character is still the
        // spawned one.
        var manager = Manager(0f);
        Point("Start", Vector3.zero, 0f, true);
        EngineHost.Frame();
        Character first = manager.characterSpawned;
        first.core.lifeComponent.health.SetZero();
        EngineHost.Seconds(5f);
        Assert.Same(first, manager.characterSpawned);
    }

    [Fact]
    public void KeysCycleThePointsAndTheFreeCameraRespawnsWhereItAims()
    {
        var manager = Manager();
        // Created as B, A, C with A as the start; the Right arrow then visits x 10, 20 and back to
        // 0, so cycling does not follow creation order.
        Point("B", new Vector3(10f, 0f, 0f), 0f);
        Point("A", Vector3.zero, 0f, true);
        Point("C", new Vector3(20f, 0f, 0f), 0f);
        var tools = new GameObject("DebugTools");
        tools.SetActive(false);
        var cycle = tools.AddComponent<SpawnCharacterPointsController>();
        Host.Set(cycle, "inputButtonPrev", Button(tools, KeyCode.LeftArrow));
        Host.Set(cycle, "inputButtonNext", Button(tools, KeyCode.RightArrow));
        tools.SetActive(true);
        EngineHost.Frame();

        foreach (float x in new[] { 10f, 20f, 0f })
        {
            // Each press respawns the character at the next point.
            Press(KeyCode.RightArrow);
            Assert.Equal(x, manager.characterSpawned.transform.position.x);
        }

        // Left steps back from A to C at x 20.
        Press(KeyCode.LeftArrow);
        Character aimedFrom = manager.characterSpawned;
        Assert.Equal(20f, aimedFrom.transform.position.x);

        var fly = new GameObject("FreeCamera");
        fly.SetActive(false);
        var aim = fly.AddComponent<SpawnCharacterFreeFlyCamera>();
        Host.Set(aim, "cameraTarget", fly.transform);
        Host.Set(aim, "cameraOffsetPosition", new Vector3(0f, 3f, -5f));
        Host.Set(aim, "interactInput", Button(fly, KeyCode.Return));
        fly.SetActive(true);
        // On activation the free camera sits at the current character plus the offset: (20, 0, 0)
        // + (0, 3, −5).
        Assert.Equal(new Vector3(20f, 3f, -5f), fly.transform.position);
        EngineHost.SetKey(KeyCode.W, true);
        Press(KeyCode.Return);
        EngineHost.SetKey(KeyCode.W, false);
        // With the camera level, Return keeps the same character at x 20.
        Assert.Same(aimedFrom, manager.characterSpawned);
        Assert.Equal(new Vector3(20f, 0f, 0f), aimedFrom.transform.position);

        fly.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
        Press(KeyCode.Return);
        Assert.NotSame(aimedFrom, manager.characterSpawned);
        // Tilted 45 degrees down from (20, 3, −5), the camera's forward drops 3 units over 3 units
        // ahead, reaching y 0 near z −2, close to where the new character must stand.
        Assert.True(Vector3.Distance(new Vector3(20f, 1f, -2.04f), manager.characterSpawned.transform.position) < 0.05f);
    }
}

/*
 * Checks that holding Return makes PrefabLauncher fire one copy of its Rigidbody prefab along its
 * forward axis with the given force. The copy is removed within eight seconds.
 */
using PhysicEngine;
using UnityEngine;
using Xunit;

public class LauncherTests : SceneTest
{
    [Fact]
    public void ReturnLaunchesOneCopyOfThePrefabWithItsForceAndDropsItAfterEightSeconds()
    {
        var ball = EngineHost.Prefab("Ball").AddComponent<Rigidbody>();
        ball.gameObject.AddComponent<SphereCollider>().radius = 0.2f;
        var launcher = new GameObject("Launcher").AddComponent<PrefabLauncher>();
        // A 90° yaw turns the launcher's forward to world +x, so the ball's progress is read on x.
        launcher.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        launcher.ToLaunch = ball;
        launcher.Force = 10f;

        EngineHost.SetKey(KeyCode.Return, true);
        EngineHost.Seconds(0.5f);
        Rigidbody[] launched = Object.FindObjectsByType<Rigidbody>(FindObjectsSortMode.None);
        // A single Rigidbody in the scene means only one copy was launched in half a second, even
        // with the key held.
        Assert.Single(launched);
        Assert.InRange(launched[0].transform.position.x, 4.5f, 5f);

        EngineHost.Seconds(8f);
        Assert.Null(Object.FindObjectOfType<Rigidbody>());
    }
}

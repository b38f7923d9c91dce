/*
 * Drives a bullet with a default config for set intervals and checks its straight flight, its stop
 * flag and its self-destruction.
 */
using Atomic.Extensions;
using Plugins.PhysicEngine;
using UnityEngine;
using Xunit;

public class TransformMoveTests : SceneTest
{
    [Fact]
    public void BulletMovesAlongItsForwardAtItsSpeedUntilStoppedAndDiesWhenItsLifeEnds()
    {
        var go = new GameObject("Bullet");
        go.SetActive(false);
        // Turning 90 degrees about y points its forward along +x, so one second at the default
        // speed lands at x 10.
        go.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        go.AddComponent<SphereCollider>().radius = 0.05f;
        var bullet = go.AddComponent<Bullet>();
        Host.Set(bullet, "bulletConfig", ScriptableObject.CreateInstance<BulletConfig>());
        go.SetActive(true);

        EngineHost.Seconds(1f);
        Assert.Equal(10f, go.transform.position.x, 2);
        Assert.Equal(0f, go.transform.position.z, 2);
        Assert.True(bullet.GetValue<bool>("IsMoving").Value);

        bullet.GetVariable<bool>("CanMove").Value = false;
        EngineHost.Seconds(1f);
        Assert.Equal(10f, go.transform.position.x, 2);
        Assert.False(bullet.GetValue<bool>("IsMoving").Value);

        EngineHost.Seconds(1.1f);
        // Unity's overloaded equality reports a destroyed object as null.
        Assert.True(go == null);
    }
}

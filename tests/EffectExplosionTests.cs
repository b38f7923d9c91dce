/*
 * Runs an explosion effect that waits out a delay, activates its fire prefab and pushes
 * rigidbodies within its radius. It then destroys or discards itself. A blast must also free and
 * set off a nearby bomb.
 */
using Game.Engine;
using UnityEngine;
using Xunit;

public class EffectExplosionTests : EffectSceneTest
{
    private static Rigidbody Crate(Vector3 position)
    {
        var crate = new GameObject("Crate");
        crate.transform.position = position;
        crate.AddComponent<BoxCollider>();
        return crate.AddComponent<Rigidbody>();
    }

    /// <summary>
    /// Defaults to radius 5, a 0.5 s delay and one fire prefab; the name and value pairs in fields
    /// are then passed to Set.
    /// </summary>
    private static TransformExplosionForRigidBodyEffect Explosion(params object[] fields)
    {
        return Set(Make<TransformExplosionForRigidBodyEffect>("radius", 5f, "delay", 0.5f,
            "explosionPrefabEffects", new[] { EngineHost.Prefab("Fire") }), fields);
    }

    [Fact]
    public void ABombPushesTheCratesInRangeAwayAfterItsDelayThenDestroysItself()
    {
        Level.Floor();
        var near = Crate(new Vector3(2f, 0.5f, 0f));
        var far = Crate(new Vector3(8f, 0.5f, 0f));
        // The twin sits at the mirror position with two colliders on one body. The test expects
        // the same push as near, only reversed, so the twin is not pushed twice.
        var twin = Crate(new Vector3(-2f, 0.5f, 0f));
        twin.gameObject.AddComponent<SphereCollider>();
        var bomb = Plain(Explosion("destroyOnFinish", true, "destroyDelay", 0.5f), new GameObject("Bomb"));
        bomb.transform.position = new Vector3(0f, 0.5f, 0f);
        var fire = bomb.transform.GetChild(0).gameObject;
        EngineHost.Seconds(0.4f);
        Assert.False(fire.activeSelf);
        Assert.Equal(2f, near.transform.position.x);

        // At 0.6 s the delay has passed: the fire shows and near is pushed. Far, 8 units out and
        // beyond radius 5, is untouched.
        EngineHost.Seconds(0.2f);
        Assert.True(fire.activeSelf);
        Assert.True(near.velocity.x > 1f);
        Assert.Equal(Vector3.zero, far.velocity);
        Assert.Equal(-near.velocity.x, twin.velocity.x, 3);
        EngineHost.Seconds(0.5f);
        Assert.False(bomb);
    }

    [Fact]
    public void ABlastFreesAndSetsOffANearbyBombThenIsDiscarded()
    {
        var second = new GameObject("SecondBomb");
        second.SetActive(false);
        second.transform.position = new Vector3(3f, 0f, 0f);
        second.AddComponent<BoxCollider>();
        var body = second.AddComponent<Rigidbody>();
        body.isKinematic = true;
        body.useGravity = false;
        var secondHost = second.AddComponent<PlainEffectorManager>();
        Host.Set(secondHost, "transformTarget", second.transform);
        Host.Set(secondHost, "effect", Explosion());
        second.SetActive(true);
        var crate = Crate(new Vector3(6f, 0f, 0f));
        crate.useGravity = false;
        var first = Plain(Explosion("radius", 4f, "unsetIsKinematic", true, "activateColliderEffectManager", true,
            "discardOnFinish", true, "discardDelay", 0.2f));

        // By 0.8 s the first blast has made the second bomb non-kinematic, the fire has been
        // discarded and the crate is still. The second bomb lies 3 units from the crate, inside
        // its radius of 5, and pushes it by 1.3 s.
        EngineHost.Seconds(0.8f);
        Assert.False(body.isKinematic);
        Assert.Equal(0, first.transform.childCount);
        Assert.Equal(Vector3.zero, crate.velocity);
        EngineHost.Seconds(0.5f);
        Assert.True(crate.velocity.x > 1f);
    }
}

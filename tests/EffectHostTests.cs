/*
 * Exercises three kinds of effect host: a plain host applying one effect to its own transform, a
 * composite host that adds a child object for its effects, and a direction mover. Reapplying
 * restarts an effect and disabling a host undoes it. A composite whose timer or limit completes
 * removes its child object.
 */
using Atomic.Extensions;
using Game.Engine;
using Plugins.SystemExt;
using UnityEngine;
using Xunit;

public class EffectHostTests : EffectSceneTest
{
    [Fact]
    public void PlainHostAppliesTicksReappliesAndDiscardsItsEffect()
    {
        // Moving toward an offset of 2 at speed 2 puts z near 1 after half a second. Reapplying
        // snaps z back to 0 and restarts the same path.
        var host = Plain(Make<TransformMoveOffsetEffect>("offsetB", new Vector3(0f, 0f, 2f), "moveSpeed", 2f));
        EngineHost.Seconds(0.5f);
        Assert.InRange(host.transform.position.z, 0.8f, 1.1f);

        host.InvokeAction("EffectManagerApplyAction");
        Assert.Equal(0f, host.transform.position.z);
        EngineHost.Seconds(0.5f);
        Assert.InRange(host.transform.position.z, 0.8f, 1.1f);

        host.enabled = false;
        Assert.Equal(0f, host.transform.position.z);
    }

    [Fact]
    public void CompletedCompositeIsDiscardedAndDestroyedThenReappliedOnEnable()
    {
        var door = new GameObject("Door");
        // The composite's child is the door's only child until the effect completes.
        var host = CompositeHost(door.transform, Make<TransformRotateAngleLimitEffect>("rotateSpeed", 180f));
        Assert.Equal(1, door.transform.childCount);

        EngineHost.Seconds(1f);
        Assert.Equal(0, door.transform.childCount);
        Assert.InRange(door.transform.eulerAngles.y, 86f, 90.5f);

        host.enabled = false;
        host.enabled = true;
        EngineHost.Seconds(1f);
        Assert.InRange(door.transform.eulerAngles.y, 176f, 180.5f);
    }

    [Fact]
    public void DirectionMoverRunsItsTimedEffectAndDiscardsTheCompletedComposite()
    {
        var cart = new GameObject("Cart");
        // Speed 2 along -z for the 1 s timer ends at z = -2, and the finished composite leaves no
        // child behind.
        Mover(cart, new Vector3(0f, 0f, -1f), Make<LineMoverEffect>("speed", 2f),
            Make<TimeDownMechanicEffect>("timeDown", Make<TimeDown>("duration", 1f, "currentTime", 1f)));
        EngineHost.Seconds(2f);
        Assert.Equal(-2f, cart.transform.position.z, 1);
        Assert.Equal(0, cart.transform.childCount);
    }
}

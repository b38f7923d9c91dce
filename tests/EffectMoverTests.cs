/*
 * Covers movement effects: looping line movers that travel back and forth around their start, and
 * a push that takes over the character's move input. It also covers a one-way lift with an arrival
 * event, a rising object that hides when finished, and movers that keep going. For looping movers
 * the first frame already places the object at one end of its path. The tests read the next target
 * through the composite's private effects array to confirm which end comes next.
 */
using Atomic.Extensions;
using Game.Engine;
using Plugins.SystemExt;
using UnityEngine;
using Xunit;

public class EffectMoverTests : EffectSceneTest
{
    [Fact]
    public void APlatformPingPongsBetweenItsEndsCarryingTheCharacterOnIt()
    {
        var character = Player(new Vector3(0f, 1f, 0f));
        var platform = new GameObject("Platform");
        platform.transform.position = new Vector3(0f, 0.5f, 0f);
        platform.AddComponent<BoxCollider>().size = new Vector3(4f, 1f, 4f);
        // The character stands at x = 0 while the first frame moves the platform from 0 to -1.
        // From then on the character sits 1 ahead of the platform, and the later asserts use that
        // offset to show it is carried.
        Mover(platform, Vector3.right, Make<LineLoopMoverEffect>("speed", 1f, "debugData", new DebugData()));
        EngineHost.Frame();
        Assert.Equal(-1f, platform.transform.position.x, 1);
        // The composite is the platform's first child, and its effects array holds the loop mover
        // first.
        var loop = Host.Get<IEffect[]>(platform.transform.GetChild(0).GetComponent<CompositeEffect>(), "effects")[0];
        Assert.Equal(1f, ((LineLoopMoverEffect)loop).GetNextTarget().x, 1);

        // At speed 1 from -1 toward +1, 1.9 s reaches about 0.9. The next 1.9 s brings the
        // platform back near -1.
        EngineHost.Seconds(1.9f);
        Assert.InRange(platform.transform.position.x, 0.9f, 1f);
        Assert.Equal(platform.transform.position.x + 1f, character.transform.position.x, 1);
        EngineHost.Seconds(1.9f);
        Assert.InRange(platform.transform.position.x, -1f, -0.9f);
        Assert.Equal(platform.transform.position.x + 1f, character.transform.position.x, 1);
    }

    [Fact]
    public void APushPadShovesTheCharacterThenHoldsItStillUntilTheEffectEnds()
    {
        var character = Player();
        var pad = Trigger<CompositePrefabPickupableEffector>(Vector3.zero);
        Host.Set(pad, "effectPrefab", Composite(new LineFrictionMotionEffect(),
            Make<TimeDownMechanicEffect>("timeDown", Make<TimeDown>("duration", 1.5f, "currentTime", 1.5f))));
        // Move input is set before the pad is activated, so the push begins while the character is
        // already walking forward.
        var direction = character.GetVariable<Vector3>("MoveDirection");
        direction.Value = Vector3.forward;
        pad.gameObject.SetActive(true);

        EngineHost.Seconds(1.2f);
        // While the 1.5 s effect runs, the direction is held at zero and the character is carried
        // between 5.5 and 6.5 units.
        Assert.Equal(Vector3.zero, direction.Value);
        float pushed = character.transform.position.z;
        Assert.InRange(pushed, 5.5f, 6.5f);

        EngineHost.Seconds(0.5f);
        // By now the timer has ended, so fresh input moves the character again at walking pace.
        direction.Value = Vector3.forward;
        EngineHost.Seconds(0.5f);
        Assert.InRange(character.transform.position.z - pushed, 1.5f, 2f);
    }

    [Fact]
    public void ANonLoopLiftStopsAtItsEndAndRunsAgainWhenReenabled()
    {
        var lift = new GameObject("Lift");
        var arrived = new UnityEngine.Events.UnityEvent();
        int arrivals = 0;
        arrived.AddListener(() => arrivals++);
        // Two units at speed 2 take 1 s, so 1.5 s is past arrival. With loop off the lift stays at
        // the top and raises onNonLoopFinished once.
        var host = Plain(Make<TransformMoveOffsetEffect>("offsetB", Vector3.up * 2f, "moveSpeed", 2f, "loop", false,
            "reverse", true, "delayOnReverse", 1f, "onNonLoopFinished", arrived), lift);
        EngineHost.Seconds(1.5f);
        Assert.Equal(2f, lift.transform.position.y, 1);
        Assert.Equal(1, arrivals);

        // Disabling resets the lift to its start. Enabling runs the path again and raises the
        // event a second time.
        host.enabled = false;
        Assert.Equal(0f, lift.transform.position.y);
        host.enabled = true;
        EngineHost.Seconds(1.5f);
        Assert.Equal(2f, lift.transform.position.y, 1);
        Assert.Equal(2, arrivals);
    }

    [Fact]
    public void ARisingObjectHidesBackAtItsStartWhenItReachesItsDistanceAndCompletes()
    {
        var rocket = new GameObject("Rocket");
        CompositeHost(rocket.transform, Make<TransformMoveEffect>("hideOnFinish", true, "moveSpeed", 2f));
        EngineHost.Seconds(0.3f);
        // Speed 2 for 0.3 s gives 0.6. By 0.8 s the move has finished, so the rocket is hidden,
        // returned to y = 0 and its composite child removed.
        Assert.Equal(0.6f, rocket.transform.position.y, 1);

        EngineHost.Seconds(0.5f);
        Assert.False(rocket.activeSelf);
        Assert.Equal(0f, rocket.transform.position.y);
        Assert.Equal(0, rocket.transform.childCount);
    }

    [Fact]
    public void ALocalMoverPingPongsAlongItsParentsAxis()
    {
        var parent = new GameObject("Parent");
        // A 90° yaw maps the child's local +x onto world -z. The local start at x = -1 therefore
        // appears at world z = +1, and the far end at z = -1.
        parent.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        var child = new GameObject("Child");
        child.transform.SetParent(parent.transform);
        Mover(child, Vector3.right, Make<LocalLineLoopMoverEffect>("speed", 1f, "debugData", new DebugData()));
        EngineHost.Frame();
        Assert.Equal(1f, child.transform.position.z, 1);
        var loop = Host.Get<IEffect[]>(child.transform.GetChild(0).GetComponent<CompositeEffect>(), "effects")[0];
        Assert.Equal(1f, ((LocalLineLoopMoverEffect)loop).GetNextTarget().x, 1);

        EngineHost.Seconds(1.9f);
        Assert.InRange(child.transform.position.z, -1f, -0.9f);
        // World x stays 0 because all motion is along the parent's axis.
        Assert.Equal(0f, child.transform.position.x, 3);
    }

    [Fact]
    public void ALineMoverKeepsGoingWhileALoopMoverTurnsPastItsDistance()
    {
        var conveyor = new GameObject("Conveyor");
        Mover(conveyor, new Vector3(0f, 0f, 2f), Make<LineMoverEffect>("speed", 1f));
        var bob = Plain(Make<TransformMoveLoopEffect>()).transform;
        EngineHost.Seconds(1.5f);
        // The asserted 3 equals 1.5 s × speed 1 × the direction's length 2, so the length of the
        // direction vector scales the speed.
        Assert.Equal(3f, conveyor.transform.position.z, 1);
        // With default settings the loop mover only bobs within a bounded height instead of
        // travelling on.
        Assert.InRange(bob.position.y, 0.4f, 0.7f);
    }
}

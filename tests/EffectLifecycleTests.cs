/*
 * Checks that a composite runs its parts in step. On apply it shows its target and spawns a prefab
 * under the host. When its one-second timer runs out it hides the target and removes the spawned
 * and composite children, and the crate it was given is destroyed.
 */
using Game.Engine;
using Plugins.SystemExt;
using UnityEngine;
using Xunit;

public class EffectLifecycleTests : EffectSceneTest
{
    [Fact]
    public void ATimedCompositeShowsSpawnsThenHidesAndDestroysWhenItsTimerEnds()
    {
        var lamp = new GameObject("Lamp");
        // The lamp starts inactive so that its activation on apply can be observed.
        lamp.SetActive(false);
        var crate = new GameObject("Crate");
        var host = CompositeHost(lamp.transform,
            new TransformActivateOnApply(),
            new TransformDeactivateOnDiscard(),
            Make<SpawnObjectMechanicEffect>("prefab", EngineHost.Prefab("Spark")),
            Make<DestroyableMechanicEffect>("gameObject", crate),
            Make<TimeDownMechanicEffect>("timeDown", Make<TimeDown>("duration", 1f, "currentTime", 1f)));
        Assert.True(lamp.activeSelf);
        Assert.Equal("Spark(Clone)", host.transform.GetChild(0).name);

        EngineHost.Seconds(0.9f);
        Assert.True(lamp.activeSelf);
        EngineHost.Seconds(0.2f);
        Assert.False(lamp.activeSelf);
        Assert.Equal(0, host.transform.childCount);
        Assert.Equal(0, lamp.transform.childCount);
        // A Unity object compares as false once it is destroyed, so this asserts the crate is
        // gone.
        Assert.False(crate);
    }

    [Fact]
    public void AWallHiddenWhileAppliedIsShownAgainWhenItsHostIsDisabled()
    {
        var wall = new GameObject("Wall");
        // This is the reverse pairing: the wall is hidden while applied and shown again when
        // disabling the host discards the effect.
        var host = CompositeHost(wall.transform, new TransformDeactivateOnApply(), new TransformActivateOnDiscard());
        Assert.False(wall.activeSelf);

        host.enabled = false;
        Assert.True(wall.activeSelf);
    }
}

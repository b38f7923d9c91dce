/*
 * Checks rotation effects. Spinning about the object's own axis is compared with spinning about
 * the world's axis. A limited swing turns a further step each time it is reapplied, and a rocking
 * motion stays within its maximum angle.
 */
using Game.Engine;
using UnityEngine;
using Xunit;

public class EffectSpinnerTests : EffectSceneTest
{
    [Fact]
    public void SpinnersTurnAboutTheirOwnAxisOrTheWorldsAxis()
    {
        // Tilting 90° about x points each spinner's up vector along world forward, so the two spin
        // modes produce different results.
        var tilt = Quaternion.Euler(90f, 0f, 0f);
        var own = Plain(Make<TransformRotateEffect>("rotateSpeed", 90f)).transform;
        var world = Plain(Make<TransformRotateAroundEffect>("rotateSpeed", 90f)).transform;
        own.rotation = tilt;
        world.rotation = tilt;
        EngineHost.Seconds(1f);

        // Spinning about its own up keeps up along world forward while forward turns 90°. Spinning
        // about world up instead swings the up vector 90° away from forward.
        Assert.InRange(Vector3.Angle(Vector3.forward, own.up), 0f, 1f);
        Assert.InRange(Vector3.Angle(tilt * Vector3.forward, own.forward), 89f, 91f);
        Assert.InRange(Vector3.Angle(Vector3.forward, world.up), 89f, 91f);
    }

    [Fact]
    public void ASwingTurnsToItsLimitAgainWhenReapplied()
    {
        var swing = Plain(Make<TransformRotateAngleLimitEffect>("rotateSpeed", 180f));
        EngineHost.Seconds(1f);
        // At 180°/s the swing stops near 90° in 1 s. After a disable and enable it goes on to
        // about 180°.
        Assert.InRange(swing.transform.eulerAngles.y, 86f, 90.5f);

        swing.enabled = false;
        swing.enabled = true;
        EngineHost.Seconds(1f);
        Assert.InRange(swing.transform.eulerAngles.y, 176f, 180.5f);
    }

    [Fact]
    public void AFloatRocksNoFurtherThanItsMaximumAngle()
    {
        // Only x rocks here. Over 200 frames the largest tilt from upright should reach maxAngleX
        // (10) but not pass it.
        var raft = Plain(Make<TransformWaterRolling>("rotateSpeedX", 20f, "maxAngleX", 10f, "rotateSpeedZ", 0f)).transform;
        float most = 0f;
        for (int i = 0; i < 200; i++)
        {
            EngineHost.Frame();
            most = System.Math.Max(most, Vector3.Angle(Vector3.up, raft.up));
        }

        Assert.InRange(most, 9.5f, 10.5f);
    }
}

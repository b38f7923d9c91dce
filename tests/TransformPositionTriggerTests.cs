/*
 * Places a position trigger around a transform and counts how often its event fires as the
 * transform leaves the box.
 */
using Game.Engine.Transforms;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class TransformPositionTriggerTests : SceneTest
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this count starts at zero every time.
    /// </summary>
    private int _triggered;

    [Fact]
    public void ABodyFallingPastTheLowerBoundFiresTheEventOnce()
    {
        var ball = new GameObject("Ball").AddComponent<Rigidbody>();
        ball.gameObject.AddComponent<SphereCollider>();
        Bounds(ball.transform, new Vector3(0f, -5f, 0f), Vector3.zero);

        // Half a second of free fall drops about 1.2 units, which is still above the bound of -5.
        EngineHost.Seconds(0.5f);
        Assert.Equal(0, _triggered);

        EngineHost.Seconds(2f);
        Assert.True(ball.transform.position.y < -5f);
        Assert.Equal(1, _triggered);
    }

    [Theory]
    [InlineData(6f, 0f, 0f, 1)]
    [InlineData(0f, -1f, -6f, 1)]
    [InlineData(0f, 8f, 0f, 0)]
    public void EachAxisIsCheckedAndAZeroBoundIsNot(float x, float y, float z, int triggered)
    {
        var target = new GameObject("Target").transform;
        Bounds(target, new Vector3(-5f, -5f, -5f), new Vector3(5f, 0f, 5f));

        // Max y is 0, so y 8 fires nothing, while x 6 past 5 and z -6 below -5 each fire once.
        target.position = new Vector3(x, y, z);
        EngineHost.Frame();

        Assert.Equal(triggered, _triggered);
    }

    private void Bounds(Transform target, Vector3 min, Vector3 max)
    {
        var bounds = new GameObject("Bounds");
        bounds.SetActive(false);
        var trigger = bounds.AddComponent<TransformPositionTrigger>();
        Host.Set(trigger, "target", target);
        Host.Set(trigger, "minPosition", min);
        Host.Set(trigger, "maxPosition", max);
        Host.Get<UnityEvent>(trigger, "onTriggered").AddListener(() => _triggered++);
        bounds.SetActive(true);
    }
}

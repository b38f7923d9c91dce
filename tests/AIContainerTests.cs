using System.Collections.Generic;
using AIModule;
using Game.Engine;
using UnityEngine;
using Xunit;

public class AIContainerTests : SceneTest
{
    private const ushort Target = 1, Points = 2, Index = 3, Stopping = 4, CanMove = 5, MoveSpeed = 6, CanRotate = 7,
        RotateSpeed = 8, Loop = 9, Reverse = 10, StopOnEnd = 11, Lamp = 12, Blades = 14, BladeSpeed = 16;

    [Fact]
    public void ContainerRunsItsBehaviourOnlyWhileActiveAndEnabled()
    {
        var lamp = new GameObject("Lamp");
        var spinner = new GameObject("Spinner");
        Blackboard bb = Container(spinner, Tree(new BTNode_WaitForSeconds(), 0.5f), Asset<RotateTarget>("targetKey", Target, "rotateSpeedKey", RotateSpeed));
        bb.SetObject(Target, spinner.transform);
        bb.SetFloat(RotateSpeed, 90f);
        bb.SetObject(Lamp, lamp);
        spinner.SetActive(true);
        EngineHost.Seconds(0.3f);

        spinner.SetActive(false);
        EngineHost.Seconds(1f);
        Assert.True(lamp.activeSelf);
        Assert.Equal(27f, spinner.transform.eulerAngles.y, 0);

        spinner.SetActive(true);
        EngineHost.Seconds(0.3f);
        Assert.True(lamp.activeSelf);
        EngineHost.Seconds(0.3f);
        Assert.False(lamp.activeSelf);

        spinner.GetComponent<AIContainer>().SetIsEnabledFalse();
        float angle = spinner.transform.eulerAngles.y;
        EngineHost.Seconds(1f);
        Assert.Equal(angle, spinner.transform.eulerAngles.y);
    }

    [Fact]
    public void TransformPingPongsToTheEndStopsFacingItsWayAndBladesSpin()
    {
        var mover = new GameObject("Mover");
        Transform[] points = Route(new Vector3(2f, 0f, 0f), new Vector3(2f, 0f, 2f));
        Transform[] blades = { new GameObject("A").transform, new GameObject("B").transform };
        Blackboard bb = Patrol(mover, points, false, false, true, Asset<RotateTargetArrays>("targetArrayKey", Blades, "rotateSpeedKey", BladeSpeed));
        bb.SetObject(Blades, blades);
        bb.SetFloat(BladeSpeed, 45f);
        mover.SetActive(true);
        EngineHost.Seconds(2f);

        Assert.True(Vector3.Distance(points[2].position, mover.transform.position) <= 0.1f);
        Assert.True(Vector3.Angle(Vector3.forward, mover.transform.forward) < 1f);
        Assert.True(bb.TryGetBool(CanMove, out bool canMove) && !canMove);
        Assert.True(bb.TryGetBool(Reverse, out bool reverse) && reverse);
        Assert.True(bb.TryGetInt(Index, out int index) && index == 1);
        Assert.All(blades, blade => Assert.Equal(90f, blade.eulerAngles.y, 0));
    }

    [Theory]
    [InlineData(true, false, "1201")]
    [InlineData(true, true, "2102")]
    [InlineData(false, false, "12101")]
    [InlineData(false, true, "1210")]
    public void PatrolVisitsThePointsInOrder(bool loop, bool reverse, string expected)
    {
        var mover = new GameObject("Mover");
        Blackboard bb = Patrol(mover, Route(new Vector3(1f, 0f, 0f), new Vector3(2f, 0f, 0f)), loop, reverse, false);
        mover.SetActive(true);
        string visited = "";
        for (int frame = 0; frame < 400 && visited.Length < expected.Length; frame++)
        {
            EngineHost.Frame();
            bb.TryGetInt(Index, out int index);
            if (!visited.EndsWith(index.ToString()))
            {
                visited += index;
            }
        }

        Assert.Equal(expected, visited);
    }

    [Theory]
    [InlineData("speed")]
    [InlineData("point")]
    [InlineData("canMove")]
    public void PatrolHoldsStillWithoutWhatItNeeds(string lacking)
    {
        var mover = new GameObject("Mover");
        Transform[] points = Route(new Vector3(1f, 0f, 0f), new Vector3(2f, 0f, 0f));
        Blackboard bb = Patrol(mover, lacking == "point" ? new[] { points[1] } : points, false, false, false);
        bb.SetInt(Index, lacking == "point" ? 0 : 1);
        bb.SetBool(CanMove, lacking != "canMove");
        if (lacking == "speed")
        {
            bb.DeleteObject(MoveSpeed);
        }

        mover.SetActive(true);
        EngineHost.Seconds(0.5f);
        Assert.Equal(Vector3.zero, mover.transform.position);
    }

    private static Transform[] Route(params Vector3[] positions)
    {
        var points = new List<Transform> { new GameObject("Point0").transform };
        foreach (Vector3 position in positions)
        {
            points.Add(new GameObject("Point").transform);
            points[points.Count - 1].position = position;
        }

        return points.ToArray();
    }

    private static Blackboard Patrol(GameObject mover, Transform[] points, bool loop, bool reverse, bool stopOnEnd, AIMechanics other = null)
    {
        var patrol = Asset<MoveTargetThrowPoints>("targetKey", Target, "pointArrayKey", Points, "pointArrayIndexKey", Index,
            "stoppingDistanceKey", Stopping, "canMoveKey", CanMove, "moveSpeedKey", MoveSpeed, "canRotateKey", CanRotate,
            "rotateSpeedKey", RotateSpeed, "loopMoveKey", Loop, "isReverseKey", Reverse, "enableStopOnEndOfArrayKey", StopOnEnd);
        Blackboard bb = Container(mover, null, patrol, other);
        bb.SetObject(Target, mover.transform);
        bb.SetObject(Points, points);
        bb.SetInt(Index, 0);
        bb.SetFloat(Stopping, 0.05f);
        bb.SetBool(CanMove, true);
        bb.SetFloat(MoveSpeed, 4f);
        bb.SetBool(CanRotate, true);
        bb.SetFloat(RotateSpeed, 100f);
        bb.SetBool(Loop, loop);
        bb.SetBool(Reverse, reverse);
        bb.SetBool(StopOnEnd, stopOnEnd);
        return bb;
    }

    private static BTNode Tree(BTNode_WaitForSeconds wait, float seconds)
    {
        Host.Set(wait, "duration", seconds);
        var hide = new BTNode_Action();
        Host.Set(hide, "action", Asset<AIAction_SetActiveGameObject>("gameObjectKey", Lamp));
        var sequence = new BTNode_Sequence();
        Host.Set(sequence, "children", new BTNode[] { wait, hide });
        return sequence;
    }

    private static Blackboard Container(GameObject go, BTNode root, params AIMechanics[] mechanics)
    {
        go.SetActive(false);
        var bb = go.AddComponent<Blackboard>();
        var container = go.AddComponent<AIContainer>();
        Host.Set(container, "aiBehaviour.blackboard", bb);
        Host.Set(container, "aiBehaviour.mechanics", new List<AIMechanics>(mechanics).FindAll(m => m != null));
        Host.Set(container, "aiBehaviour.root", root);
        return bb;
    }

    private static T Asset<T>(params object[] fields) where T : ScriptableObject
    {
        var asset = ScriptableObject.CreateInstance<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            Host.Set(asset, (string)fields[i], fields[i + 1]);
        }

        return asset;
    }
}

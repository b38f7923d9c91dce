/*
 * Drives the AI module through the scene host. Each test builds a GameObject with a Blackboard
 * plus an AIContainer or an AiAtomicCharacterController, sets the behaviour's blackboard,
 * mechanics list and tree root by field name, and activates it. It then advances frames or seconds
 * and checks positions, rotations, blackboard values and shown objects. Trees are built from
 * BTNode instances whose fields are filled through Set. Mechanics and actions are ScriptableObject
 * assets made at runtime. Nodes, mechanics and tests agree on a blackboard slot only by being
 * handed the same ushort constant declared below.
 */
using System.Collections.Generic;
using AIModule;
using Atomic.Extensions;
using Game.Engine;
using Plugins.PhysicEngine;
using UnityEngine;
using Xunit;

public class AITests : SceneTest
{
    /// <summary>
    /// Blackboard keys. Each value must stay distinct, since a repeated number would make two roles
    /// read and overwrite one slot.
    /// </summary>
    private const ushort Target = 1, Points = 2, Index = 3, Stopping = 4, CanMove = 5, MoveSpeed = 6, CanRotate = 7, RotateSpeed = 8,
        Loop = 9, Reverse = 10, StopOnEnd = 11, Lamp = 12, Self = 13, Blades = 14, Sensed = 15, Spot = 16, Radius = 17, BladeSpeed = 18;

    /// <summary>
    /// Field-name and key pairs shared by MoveTargetThrowPoints and AcMoveThrowPoints. Both patrols
    /// therefore read the route, index, stopping distance and flags from the slots Plan fills.
    /// </summary>
    private static readonly object[] RouteKeys = { "pointArrayKey", Points, "pointArrayIndexKey", Index, "stoppingDistanceKey", Stopping,
        "canMoveKey", CanMove, "loopMoveKey", Loop, "isReverseKey", Reverse, "enableStopOnEndOfArrayKey", StopOnEnd };

    [Fact]
    public void ContainerRunsItsBehaviourOnlyWhileActiveAndEnabled()
    {
        var lamp = new GameObject("Lamp");
        var spinner = new GameObject("Spinner");
        Blackboard bb = Container(spinner, Sequence(Wait(0.5f), Show(false)), Set(Asset<RotateTarget>(), "targetKey", Target, "rotateSpeedKey", RotateSpeed));
        bb.SetObject(Target, spinner.transform);
        bb.SetFloat(RotateSpeed, 90f);
        bb.SetObject(Lamp, lamp);
        spinner.SetActive(true);
        // The spinner turns itself at 90 degrees per second, so 0.3 s of activity gives the 27
        // degrees checked after a further inactive second, showing nothing ran while it was off.
        EngineHost.Seconds(0.3f);

        spinner.SetActive(false);
        EngineHost.Seconds(1f);
        Assert.True(lamp.activeSelf);
        Assert.Equal(27f, spinner.transform.eulerAngles.y, 0);

        // After reactivation the lamp must still be shown at 0.3 s, though total active time is
        // then 0.6 s, more than the 0.5 s wait. So the asserts require the wait to start over when
        // the object comes back, and it hides only 0.6 s into the new run.
        spinner.SetActive(true);
        EngineHost.Seconds(0.3f);
        Assert.True(lamp.activeSelf);
        EngineHost.Seconds(0.3f);
        Assert.False(lamp.activeSelf);

        // Disabling the container itself, with the GameObject left active, must freeze the
        // rotation too.
        spinner.GetComponent<AIContainer>().SetIsEnabledFalse();
        float angle = spinner.transform.eulerAngles.y;
        EngineHost.Seconds(1f);
        Assert.Equal(angle, spinner.transform.eulerAngles.y);
    }

    [Fact]
    public void TransformPingPongsToTheEndStopsFacingItsWayAndBladesSpin()
    {
        var mover = new GameObject("Mover");
        Transform[] points = Route(Vector3.zero, new Vector3(2f, 0f, 0f), new Vector3(2f, 0f, 2f));
        Transform[] blades = Route(Vector3.zero, Vector3.zero);
        Blackboard bb = TransformPatrol(mover, points, false, false, true, Set(Asset<RotateTargetArrays>(), "targetArrayKey", Blades, "rotateSpeedKey", BladeSpeed));
        bb.SetObject(Blades, blades);
        bb.SetFloat(BladeSpeed, 45f);
        mover.SetActive(true);
        // At 4 units per second the 4-unit route takes about 1 s, so 2 s leaves the mover parked
        // at the last point. It faces +z, the heading of the last leg from (2,0,0) to (2,0,2).
        EngineHost.Seconds(2f);

        Assert.True(Vector3.Distance(points[2].position, mover.transform.position) <= 0.1f);
        Assert.True(Vector3.Angle(Vector3.forward, mover.transform.forward) < 1f);
        // With stopOnEnd the patrol ends with the index turned back to 1, reverse set and movement
        // switched off.
        AssertPatrol(bb, 1, false, true);
        // Both blades are driven by one RotateTargetArrays mechanic: 45 degrees per second for 2 s
        // gives 90.
        Assert.All(blades, blade => Assert.Equal(90f, blade.eulerAngles.y, 0));
    }

    [Theory]
    [InlineData(true, false, "1201")]
    [InlineData(true, true, "2102")]
    [InlineData(false, false, "12101")]
    [InlineData(false, true, "1210")]
    public void TransformPatrolVisitsThePointsInOrder(bool loop, bool reverse, string expected)
    {
        var mover = new GameObject("Mover");
        Blackboard bb = TransformPatrol(mover, Route(Vector3.zero, Vector3.right, 2f * Vector3.right), loop, reverse, false);
        mover.SetActive(true);
        string visited = "";
        // Records each change of the index. The 400-frame cap ends a patrol that stalls, leaving a
        // shorter string so the equality fails instead of the test hanging.
        for (int frame = 0; frame < 400 && visited.Length < expected.Length; frame++)
        {
            EngineHost.Frame();
            bb.TryGetInt(Index, out int index);
            // A digit is added only when it differs from the last one, which relies on the route's
            // indices being single digits. The mover starts on point 0, yet every expected string
            // begins at 1, so the index must have moved on by the first read. With loop and no
            // reverse, 1201 reads as 1, 2, a wrap to 0, then 1.
            visited += visited.EndsWith(index.ToString()) ? "" : index.ToString();
        }

        Assert.Equal(expected, visited);
    }

    [Theory]
    [InlineData("speed")]
    [InlineData("point")]
    [InlineData("canMove")]
    public void TransformPatrolHoldsStillWithoutWhatItNeeds(string lacking)
    {
        var mover = new GameObject("Mover");
        // The lone point sits at (1,0,0), not under the mover, so staying at the origin cannot
        // come from having arrived. The other cases get two points on either side of the origin.
        Blackboard bb = TransformPatrol(mover, Route(lacking == "point" ? new[] { Vector3.right } : new[] { Vector3.right, -Vector3.right }), false, false, false);
        bb.SetBool(CanMove, lacking != "canMove");
        if (lacking == "speed")
        {
            bb.DeleteObject(MoveSpeed);
        }

        mover.SetActive(true);
        EngineHost.Seconds(0.5f);
        Assert.Equal(Vector3.zero, mover.transform.position);
    }

    [Fact]
    public void ActionShowsAndHidesTheBlackboardObject()
    {
        var lamp = new GameObject("Lamp");
        lamp.SetActive(false);
        var go = new GameObject("AI");
        Container(go, Sequence(Show(true), Wait(0.2f), Show(false), Wait(0.2f))).SetObject(Lamp, lamp);
        go.SetActive(true);
        EngineHost.Frame();
        Assert.True(lamp.activeSelf);
        // 0.3 s covers the 0.2 s wait after Show(true), so by then Show(false) must have run.
        EngineHost.Seconds(0.3f);
        Assert.False(lamp.activeSelf);
    }

    [Fact]
    public void HostWalksItsCharacterToThePointAndStopsWithIt()
    {
        Level.Floor();
        AtomicCharacter character = Level.AtomicPlayer(Vector3.zero);
        var host = Host(character, Node<BTNode_MoveToPointTargetPosition>("atomicCharacterKey", Self, "pointTargetPositionKey", Spot, "stoppingDistanceKey", Stopping));
        var bb = host.GetComponent<Blackboard>();
        bb.SetVector3(Spot, new Vector3(4f, 0f, 0f));
        bb.SetFloat(Stopping, 0.3f);
        host.gameObject.SetActive(true);
        EngineHost.Seconds(0.5f);
        Assert.True(character.transform.position.x > 1f);

        // Disabling the controller must clear the character's move input at once, asserted with no
        // frame in between. The next second then allows under 0.5 units of coasting.
        host.enabled = false;
        Assert.Equal(Vector3.zero, character.input.inputComponent.inputMoveDirection.Value);
        float stoppedAt = character.transform.position.x;
        EngineHost.Seconds(1f);
        Assert.True(character.transform.position.x - stoppedAt < 0.5f);

        host.enabled = true;
        EngineHost.Seconds(3f);
        // A distance under 0.4 leaves 0.1 of slack over the 0.3 stopping distance.
        Assert.True(Vector3.Distance(new Vector3(4f, 0f, 0f), character.transform.position) < 0.4f);
    }

    [Fact]
    public void TreePatrolWalksFromPointToPointAndWaits()
    {
        Level.Floor();
        AtomicCharacter character = Level.AtomicPlayer(Vector3.zero);
        Transform[] points = Route(new Vector3(3f, 0f, 0f), new Vector3(3f, 0f, 3f));
        Blackboard bb = TreePatrol(character, points);
        bb.SetInt(Index, 0);
        bb.gameObject.SetActive(true);

        // The sequence assigns the point, walks, waits 0.5 s and only then advances the index. So
        // at each check the character stands at a point with the index still naming it. From point
        // 1 the next step goes back to index 0.
        EngineHost.Seconds(1.2f);
        AssertAt(points[0], character, bb, 0);
        EngineHost.Seconds(1.4f);
        AssertAt(points[1], character, bb, 1);
        EngineHost.Seconds(1.3f);
        AssertAt(points[0], character, bb, 0);
    }

    [Fact]
    public void TreePatrolFailsWithoutAnIndex()
    {
        Level.Floor();
        AtomicCharacter character = Level.AtomicPlayer(Vector3.zero);
        // With no Index stored, the character must stay within 0.05 of the origin.
        TreePatrol(character, Route(new Vector3(3f, 0f, 0f))).gameObject.SetActive(true);
        EngineHost.Seconds(1f);
        Assert.True(character.transform.position.magnitude < 0.05f);
    }

    [Fact]
    public void MechanicPatrolPingPongsToTheEndAndStops()
    {
        Level.Floor();
        AtomicCharacter character = Level.AtomicPlayer(Vector3.zero);
        Transform[] points = Route(new Vector3(2f, 0f, 0f), new Vector3(2f, 0f, 2f));
        var patrol = Set(Set(Asset<AcMoveThrowPoints>(), RouteKeys), "atomicCharacterKey", Self);
        // The patrol runs as a mechanic of the character host with no tree root. With two points
        // the end turns the index back to 0, where the three-point transform patrol stops on 1.
        Blackboard bb = Plan(Host(character, null, patrol).GetComponent<Blackboard>(), points, false, false, true);
        bb.gameObject.SetActive(true);
        EngineHost.Seconds(4f);

        AssertAt(points[1], character, bb, 0);
        AssertPatrol(bb, 0, false, true);
        // Stopping at the end must also leave the character's move input at zero.
        Assert.Equal(Vector3.zero, character.input.inputComponent.inputMoveDirection.Value);
    }

    [Fact]
    public void EnemySensesChasesAndAttacksThePlayer()
    {
        Level.Floor();
        AtomicCharacter player = Level.AtomicPlayer(new Vector3(4f, 0f, 0f));
        var renderer = new GameObject("Skin").AddComponent<SkinnedMeshRenderer>();
        renderer.material = new Material { name = "Skin" };
        AtomicCharacter enemy = Enemy(renderer);
        Blackboard bb = Hunter(enemy);
        // The 6-unit sensor radius must pick up the player at x = 4 within a single frame.
        EngineHost.Frame();
        Assert.True(bb.TryGetObject(Sensed, out AtomicCharacter sensed) && sensed == player);

        // The material actions rename the renderer's material, so its name shows which step the
        // tree has reached. It reads Attack from the attack-material action until the
        // default-material action brings back Skin.
        for (int i = 0; i < 200 && !renderer.material.name.StartsWith("Attack"); i++)
        {
            EngineHost.Frame();
        }

        // The move node stops at 1.5, and the range allows down to 1 and a little over 1.5.
        Assert.InRange(Vector3.Distance(player.transform.position, enemy.transform.position), 1f, 1.6f);
        Assert.True(enemy.anim.animator.GetBool(AnimatorAPI.AttackTrigger));
        float attackedAt = Time.time;
        for (int i = 0; i < 50 && renderer.material.name.StartsWith("Attack"); i++)
        {
            EngineHost.Frame();
        }

        Assert.StartsWith("Skin", renderer.material.name);
        // The default material may only return after the 0.3 s wait that follows the attack.
        Assert.True(Time.time - attackedAt >= 0.3f);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void EnemyLetsAnEscapedOrDeadPlayerBe(bool dead)
    {
        Level.Floor();
        AtomicCharacter player = Level.AtomicPlayer(new Vector3(4f, 0f, 0f));
        if (dead)
        {
            player.InvokeAction("DeathAction");
        }

        AtomicCharacter enemy = Enemy(new GameObject("Skin").AddComponent<SkinnedMeshRenderer>());
        Blackboard bb = Hunter(enemy);
        EngineHost.Frame();
        Assert.True(bb.TryGetObject(Sensed, out AtomicCharacter _));
        if (!dead)
        {
            // Moving the player to x = 20 puts it outside the 6-unit radius. A dead player is left
            // in place.
            player.Motor.SetPositionAndRotation(new Vector3(20f, 0f, 0f), Quaternion.identity);
        }

        EngineHost.Seconds(1f);
        // An escaped player must be dropped from Sensed while a dead one stays sensed. In both
        // cases the enemy must not have walked toward it.
        Assert.Equal(dead, bb.TryGetObject(Sensed, out AtomicCharacter _));
        Assert.True(enemy.transform.position.magnitude < 0.1f);
    }

    private static Blackboard Hunter(AtomicCharacter enemy)
    {
        // A layerMask of 1 covers only layer 0, and Enemy puts the enemy on layer 9, outside it.
        var sensor = Set(Asset<AcTargetSensor>(), "targetSensorAtomicCharacterKey", Self, "targetSensorRadiusKey", Radius, "layerMask", (LayerMask)1);
        BTNode tree = Sequence(
            Node<BTNode_Condition>("condition", Set(Asset<AcAICondition_HasTarget>(), "targetSensorTargetKey", Sensed)),
            Node<BTNode_MoveToTargetSensorTarget>("stoppingDistance", 1.5f, "atomicCharacterKey", Self, "targetSensorTargetKey", Sensed),
            Node<BTNode_Action>("action", Set(Asset<AIAction_SetAttackMaterial>(), "atomicCharacterKey", Self, "attackMaterial", new Material { name = "Attack" })),
            Node<BTNode_Attack>("atomicCharacterKey", Self, "targetSensorTargetKey", Sensed),
            Wait(0.3f),
            Node<BTNode_Action>("action", Set(Asset<AIAction_SetDefaultMaterial>(), "atomicCharacterKey", Self)));
        // The radius is stored before activation so the sensor has it from its first frame.
        var bb = Host(enemy, tree, sensor).GetComponent<Blackboard>();
        bb.SetFloat(Radius, 6f);
        bb.gameObject.SetActive(true);
        return bb;
    }

    private static AtomicCharacter Enemy(SkinnedMeshRenderer renderer)
    {
        AtomicCharacter enemy = Set(WeaponTests.Character(), "view.skinnedMeshRenderer", renderer);
        enemy.gameObject.layer = 9;
        enemy.GetComponent<CapsuleCollider>().center = new Vector3(0f, 1f, 0f);
        enemy.gameObject.SetActive(true);
        return enemy;
    }

    private static Blackboard TreePatrol(AtomicCharacter character, Transform[] points)
    {
        BTNode tree = Sequence(
            Node<BTNode_AssignPointFromPointArrayByIndex>("pointArrayKey", Points, "pointArrayIndexKey", Index, "pointTargetPositionKey", Spot),
            Node<BTNode_MoveToPointTargetPosition>("atomicCharacterKey", Self, "pointTargetPositionKey", Spot, "stoppingDistanceKey", Stopping),
            Wait(0.5f),
            Node<BTNode_NextPointArrayIndex>("pointArrayKey", Points, "pointArrayIndexKey", Index));
        var bb = Host(character, tree).GetComponent<Blackboard>();
        bb.SetObject(Points, points);
        bb.SetFloat(Stopping, 0.3f);
        return bb;
    }

    private static Blackboard TransformPatrol(GameObject mover, Transform[] points, bool loop, bool reverse, bool stopOnEnd, AIMechanics other = null)
    {
        var patrol = Set(Set(Asset<MoveTargetThrowPoints>(), RouteKeys), "targetKey", Target, "moveSpeedKey", MoveSpeed,
            "canRotateKey", CanRotate, "rotateSpeedKey", RotateSpeed);
        // The optional second mechanic runs beside the patrol in the same container.
        Blackboard bb = Plan(Container(mover, null, other == null ? new[] { patrol } : new[] { patrol, other }), points, loop, reverse, stopOnEnd);
        bb.SetObject(Target, mover.transform);
        // Overrides the 0.3 that Plan just stored, so the transform patrol must come within 0.05
        // of each point.
        bb.SetFloat(Stopping, 0.05f);
        bb.SetFloat(MoveSpeed, 4f);
        bb.SetBool(CanRotate, true);
        bb.SetFloat(RotateSpeed, 100f);
        return bb;
    }

    private static Blackboard Plan(Blackboard bb, Transform[] points, bool loop, bool reverse, bool stopOnEnd)
    {
        bb.SetObject(Points, points);
        bb.SetInt(Index, 0);
        bb.SetFloat(Stopping, 0.3f);
        bb.SetBool(CanMove, true);
        bb.SetBool(Loop, loop);
        bb.SetBool(Reverse, reverse);
        bb.SetBool(StopOnEnd, stopOnEnd);
        return bb;
    }

    private static void AssertPatrol(Blackboard bb, int index, bool canMove, bool reverse)
    {
        Assert.True(bb.TryGetInt(Index, out int i) && i == index);
        Assert.True(bb.TryGetBool(CanMove, out bool c) && c == canMove);
        Assert.True(bb.TryGetBool(Reverse, out bool r) && r == reverse);
    }

    private static void AssertAt(Transform point, AtomicCharacter character, Blackboard bb, int index)
    {
        // 0.4 leaves room over the 0.3 stopping distance the patrols are given.
        Assert.True(Vector3.Distance(point.position, character.transform.position) < 0.4f);
        Assert.True(bb.TryGetInt(Index, out int current) && current == index);
    }

    private static Transform[] Route(params Vector3[] positions)
    {
        var points = new Transform[positions.Length];
        for (int i = 0; i < positions.Length; i++)
        {
            // Each position gets its own GameObject. Equal positions still give separate
            // transforms, as the two blades need.
            points[i] = new GameObject("Point").transform;
            points[i].position = positions[i];
        }

        return points;
    }

    private static Blackboard Container(GameObject go, BTNode root, params AIMechanics[] mechanics)
    {
        // Deactivated before components are added. As in Unity, their Awake and OnEnable then wait
        // until the test has filled the fields and blackboard and calls SetActive(true).
        go.SetActive(false);
        var bb = go.AddComponent<Blackboard>();
        // The mechanics are copied into a new list. The root may be null when mechanics alone
        // drive the container.
        Set(go.AddComponent<AIContainer>(), "aiBehaviour.blackboard", bb, "aiBehaviour.mechanics", new List<AIMechanics>(mechanics), "aiBehaviour.root", root);
        return bb;
    }

    private static AiAtomicCharacterController Host(AtomicCharacter character, BTNode root, params AIMechanics[] mechanics)
    {
        var go = new GameObject("AI");
        go.SetActive(false);
        var bb = go.AddComponent<Blackboard>();
        // One Blackboard goes to both the controller and its behaviour, so they share the same
        // slots.
        return Set(go.AddComponent<AiAtomicCharacterController>(), "atomicCharacter", character, "blackboard", bb,
            "aiBehaviour.blackboard", bb, "aiBehaviour.root", root, "aiBehaviour.mechanics", new List<AIMechanics>(mechanics));
    }

    private static BTNode Sequence(params BTNode[] children)
    {
        return Node<BTNode_Sequence>("children", children);
    }

    private static BTNode Wait(float seconds)
    {
        return Node<BTNode_WaitForSeconds>("duration", seconds);
    }

    private static BTNode Show(bool active)
    {
        return Node<BTNode_Action>("action", Set(Asset<AIAction_SetActiveGameObject>(), "gameObjectKey", Lamp, "active", active));
    }

    private static T Node<T>(params object[] fields) where T : BTNode, new()
    {
        // Fields come as alternating names and values, passed on to Set unchanged.
        return Set(new T(), fields);
    }

    private static T Asset<T>() where T : ScriptableObject
    {
        return ScriptableObject.CreateInstance<T>();
    }
}

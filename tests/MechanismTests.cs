/*
 * Tests mechanisms driven by zones and interactions. A trigger zone activates its mechanism when a
 * listed kind of object enters and deactivates it when the last one leaves. Sliding and swinging
 * doors move between their ends and report arrival, and a push lever is toggled by a character's
 * interaction. The builders at the end create each object inactive, set its private fields through
 * Host and then activate it, so components start with their setup in place. Record turns named
 * UnityEvents into an ordered list of names.
 */
using System.Collections.Generic;
using Atomic.Extensions;
using Game.Engine;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class MechanismTests : SceneTest
{
    [Fact]
    public void CharacterEnteringTheZoneOpensTheDoorAndLeavingItClosesIt()
    {
        Character character = Player();
        DoorMoveMechanism door = SlidingDoor(1f);
        TriggerMechanism zone = Zone(door, new[] { "TypeCharacter" });
        var events = Record(zone, "onActivateMechanism", "onDeactivateMechanism");

        // The zone spans z 2 to 4, so walking until z > 3 puts the character inside. The door then
        // rises to its opened height of 1.
        Walk(character, Vector3.forward, z => z > 3f);
        EngineHost.Seconds(1.5f);
        Assert.Equal(new[] { "onActivateMechanism" }, events);
        Assert.Equal(1f, door.transform.position.y);

        // Walking back below z 0.5 leaves the zone, which deactivates the mechanism and brings the
        // door down to 0.
        Walk(character, Vector3.back, z => z < 0.5f);
        EngineHost.Seconds(1.5f);
        Assert.Equal(new[] { "onActivateMechanism", "onDeactivateMechanism" }, events);
        Assert.Equal(0f, door.transform.position.y);
    }

    /// <summary>
    /// A Player interactor passes a Player tag filter and a Box does not. An empty tag list lets
    /// any tag through. A character-only zone ignores an interactor, which is not a character.
    /// </summary>
    [Theory]
    [InlineData("TypeActiveInteract", "Player", "Player", true)]
    [InlineData("TypeActiveInteract", "Player", "Box", false)]
    [InlineData("TypeActiveInteract", null, "Box", true)]
    [InlineData("TypeCharacter", null, "Player", false)]
    public void ZoneLetsInOnlyTheListedTypesAndTags(string type, string allowedTag, string objectTag, bool activates)
    {
        // A missing tag becomes an empty list, which the third row shows accepting every tag.
        TriggerMechanism zone = Zone(SlidingDoor(1f), new[] { type }, allowedTag == null ? new string[0] : new[] { allowedTag });
        var events = Record(zone, "onActivateMechanism");
        Transform mover = Interactor(objectTag);

        mover.position = zone.transform.position;
        EngineHost.Frame();

        Assert.Equal(activates ? 1 : 0, events.Count);
    }

    [Fact]
    public void ZoneActivatesOnTheFirstEnterAndDeactivatesOnTheLastExit()
    {
        TriggerMechanism zone = Zone(SlidingDoor(1f), new[] { "TypeActiveInteract" });
        var events = Record(zone, "onActivateMechanism", "onDeactivateMechanism");
        Transform first = Interactor("Player");
        Transform second = Interactor("Player");

        // Both interactors enter in the same frame, so there is one activation. The first one
        // leaving keeps the zone active, and only the last exit deactivates it.
        first.position = second.position = zone.transform.position;
        EngineHost.Frame();
        first.position = Vector3.zero;
        EngineHost.Frame();
        Assert.Equal(new[] { "onActivateMechanism" }, events);

        second.position = Vector3.zero;
        EngineHost.Frame();
        Assert.Equal(new[] { "onActivateMechanism", "onDeactivateMechanism" }, events);
    }

    [Fact]
    public void ToggledSlidingDoorMovesOpenTurnsBackMidwayAndSnapsToItsAngles()
    {
        DoorMoveMechanism door = SlidingDoor(1f);
        // With rotation enabled, the sliding door also turns while it moves and returns to
        // identity rotation when closed.
        Host.Set(door, "doorMoveComponent.rotateEnabled.value", true);
        var events = Record(door, "onOpened", "onClosed");

        door.ActivateMechanism();
        EngineHost.Seconds(0.5f);
        // Half a second at about 1 unit per second puts the door midway. Deactivating then
        // reverses it, and it reaches closed within 0.6 s, raising only onClosed.
        Assert.InRange(door.transform.position.y, 0.4f, 0.6f);
        Assert.NotEqual(Quaternion.identity, door.transform.rotation);
        door.DeactivateMechanism();
        EngineHost.Seconds(0.6f);
        Assert.Equal(new[] { "onClosed" }, events);
        Assert.Equal(Quaternion.identity, door.transform.rotation);

        door.ActivateMechanism();
        EngineHost.Seconds(1.1f);
        Assert.Equal(1f, door.transform.position.y);
        // A full opening takes about 1 s, after which the door sits exactly at 1 and raises
        // onOpened.
        Assert.Equal(new[] { "onClosed", "onOpened" }, events);
    }

    [Fact]
    public void SlidingDoorArrivesWhenAFrameStepIsLongerThanTheStoppingDistanceLeft()
    {
        DoorMoveMechanism door = SlidingDoor(1.05f);
        var events = Record(door, "onOpened", "onClosed");

        door.ActivateMechanism();
        // Steps of 0.1 s move about 0.1 at the speed seen above, so the last 0.05 is shorter than
        // one step. The door still lands exactly at 1.05 and raises onOpened once.
        EngineHost.Seconds(2f, 0.1f);
        Assert.Equal(1.05f, door.transform.position.y);
        Assert.Equal(new[] { "onOpened" }, events);
    }

    [Fact]
    public void ToggledSwingingDoorTurnsToItsOpenedAndClosedAngles()
    {
        var go = new GameObject("Door");
        go.SetActive(false);
        var door = go.AddComponent<DoorRotateMechanism>();
        // The door rotates its own transform at 90° per second.
        Host.Set(door, "target", go.transform);
        Host.Set(door, "doorRotateComponent.rotateSpeed.value", 90f);
        go.SetActive(true);
        var swing = Host.Get<DoorRotateComponent>(door, "doorRotateComponent");
        var events = new List<string>();
        swing.openedEvent.Subscribe(() => events.Add("opened"));
        swing.closedEvent.Subscribe(() => events.Add("closed"));

        door.ActivateMechanism();
        EngineHost.Seconds(0.5f);
        // After 0.5 s the door has turned about 45°. A second ActivateMechanism reverses it, so
        // 0.6 s later it is closed and only closed has been raised.
        Assert.InRange(go.transform.eulerAngles.y, 40f, 50f);
        door.ActivateMechanism();
        EngineHost.Seconds(0.6f);
        Assert.Equal(new[] { "closed" }, events);

        // DeactivateMechanism reverses the motion again. The door swings fully open to 90°,
        // raising opened and setting IsOpened.
        door.DeactivateMechanism();
        EngineHost.Seconds(1.1f);
        Assert.Equal(90f, go.transform.eulerAngles.y, 3);
        Assert.Equal(new[] { "closed", "opened" }, events);
        Assert.True(swing.IsOpened.Value);
    }

    [Fact]
    public void LeverPushedByTheCharacterMovesAndReportsItsState()
    {
        Character character = InteractPlayer();
        PassiveInteract handle = Passive(new Vector3(0f, 1f, 0.8f), InteractObjectEnum.InteractPushWall);
        SwitchPushButtonMechanism lever = Lever();
        // Each completed push of the handle activates the lever, which toggles between its on and
        // off points.
        Host.Get<UnityEvent<PassiveInteractData>>(handle, "onPassiveInteract").AddListener(_ => lever.ActivateMechanism());
        var events = Record(lever, "onStateOn", "onStateOff");
        EngineHost.Frames(3);

        for (int i = 0; i < 2; i++)
        {
            Press(KeyCode.E);
            Clip(character, "IsAnimationBegin", "IsAnimationTrigger", "IsAnimationEnd");
            EngineHost.Seconds(0.6f);
            // After 0.6 s the target is at pushPointOn (0.5) following the first push, and back at
            // pushPointOff (0) following the second.
            Assert.Equal(i == 0 ? 0.5f : 0f, Host.Get<Transform>(lever, "pushTarget").localPosition.y, 2);
        }

        Assert.Equal(new[] { "onStateOn", "onStateOff" }, events);
    }

    /// <summary>
    /// Builds the lever with three child points: the target starts at the off point, y = 0, and the
    /// on point is 0.5 above it.
    /// </summary>
    private static SwitchPushButtonMechanism Lever()
    {
        var go = new GameObject("Lever");
        go.SetActive(false);
        go.transform.position = new Vector3(-10f, 0f, 0f);
        var lever = go.AddComponent<SwitchPushButtonMechanism>();
        foreach ((string field, float y) in new[] { ("pushTarget", 0f), ("pushPointOff", 0f), ("pushPointOn", 0.5f) })
        {
            var point = new GameObject(field).transform;
            point.SetParent(go.transform);
            point.localPosition = new Vector3(0f, y, 0f);
            Host.Set(lever, field, point);
        }

        go.SetActive(true);
        return lever;
    }

    /// <summary>
    /// Builds a door that starts at its closed point at x = 10, with its opened point openedHeight
    /// above; the door moves its own transform.
    /// </summary>
    private static DoorMoveMechanism SlidingDoor(float openedHeight)
    {
        var closed = new GameObject("Closed").transform;
        closed.position = new Vector3(10f, 0f, 0f);
        var opened = new GameObject("Opened").transform;
        opened.position = new Vector3(10f, openedHeight, 0f);
        var go = new GameObject("Door");
        go.SetActive(false);
        go.transform.position = closed.position;
        var door = go.AddComponent<DoorMoveMechanism>();
        Host.Set(door, "target", go.transform);
        Host.Set(door, "doorMoveComponent.closedPoint.value", closed);
        Host.Set(door, "doorMoveComponent.openedPoint.value", opened);
        go.SetActive(true);
        return door;
    }

    /// <summary>
    /// Builds a 2 × 2 × 2 trigger box centred at (0, 1, 3), linked to the mechanism it drives and
    /// to the accepted object types and interactor tags. Tags default to an empty list.
    /// </summary>
    private static TriggerMechanism Zone(AtomicMechanism mechanism, string[] types, string[] tags = null)
    {
        var go = new GameObject("Zone");
        go.SetActive(false);
        go.transform.position = new Vector3(0f, 1f, 3f);
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(2f, 2f, 2f);
        var zone = go.AddComponent<TriggerMechanism>();
        Host.Set(zone, "targetTrigger", box);
        Host.Set(zone, "atomicMechanism", mechanism);
        Host.Set(zone, "atomicObjectApiTypes", types);
        Host.Set(zone, "activeInteractTags", tags ?? new string[0]);
        go.SetActive(true);
        return zone;
    }

    /// <summary>
    /// Builds an ActiveInteract object with the given tag. Unity reports trigger contacts only when
    /// a Rigidbody is involved, and making it kinematic keeps physics from moving the object.
    /// </summary>
    private static Transform Interactor(string tag)
    {
        var go = new GameObject("Interactor");
        go.SetActive(false);
        go.AddComponent<SphereCollider>();
        go.AddComponent<Rigidbody>().isKinematic = true;
        Host.Set(go.AddComponent<ActiveInteract>(), "activeInteractTag.value", tag);
        go.SetActive(true);
        return go.transform;
    }

    /// <summary>
    /// Subscribes to each named UnityEvent and returns a list that gains that event's name every
    /// time it is raised, so tests can assert the order of raises.
    /// </summary>
    private static List<string> Record(Object owner, params string[] unityEvents)
    {
        var raised = new List<string>();
        foreach (string name in unityEvents)
        {
            // Each foreach iteration has its own copy of name, so every listener adds the name of
            // its own event.
            Host.Get<UnityEvent>(owner, name).AddListener(() => raised.Add(name));
        }

        return raised;
    }

    /// <summary>
    /// Sets the move direction and runs frames until the predicate accepts the z position or 500
    /// frames pass. It then zeroes the direction so the character stays where it arrived.
    /// </summary>
    private static void Walk(Character character, Vector3 direction, System.Func<float, bool> arrived)
    {
        character.GetVariable<Vector3>("MoveDirection").Value = direction;
        for (int i = 0; i < 500 && !arrived(character.transform.position.z); i++)
        {
            EngineHost.Frame();
        }

        character.GetVariable<Vector3>("MoveDirection").Value = Vector3.zero;
    }
}

/*
 * Covers the ways a character dies: standing on a ground material in its death list, or falling
 * for longer than a limit. A ground material detector must report a material shared by two
 * colliders only once, and landing must end the fall timing.
 */
using System.Collections.Generic;
using Atomic.Elements;
using Atomic.Extensions;
using Game.Engine;
using UnityEngine;
using Xunit;

public class CharacterDeathTests : SceneTest
{
    [Theory]
    [InlineData("Lava", false)]
    [InlineData("Stone", true)]
    public void CharacterOnAListedGroundMaterialDies(string ground, bool survives)
    {
        Level.Floor().material = new PhysicMaterial(ground);
        Level.Sounds();
        Character character = Level.Player(Vector3.zero);
        // The listed Lava is a separate instance from the floor's material, so the test expects
        // the match to hold between different objects with the same name.
        Host.Set(character, "core.groundMaterialObserverComponent.deathMaterials", new[] { new PhysicMaterial("Lava") });

        character.GetVariable<Vector3>("MoveDirection").Value = Vector3.forward;
        EngineHost.Seconds(0.5f);
        Assert.Equal(survives, character.GetValue<bool>("IsAlive").Value);
        // A dead character stops, so only a survivor walks past z 1 in half a second (about 1.75).
        Assert.Equal(survives, character.transform.position.z > 1f);
    }

    [Fact]
    public void GroundMaterialIsReportedOnceAcrossCollidersSharingIt()
    {
        var stone = new PhysicMaterial("Stone");
        Level.Floor(0f, 4f).material = stone;
        BoxCollider next = Level.Floor(0f, 4f);
        next.transform.position += new Vector3(0f, 0f, 4f);
        next.material = stone;
        var body = new GameObject("Body").transform;
        var reports = new List<PhysicMaterial>();
        var changed = new AtomicEvent<PhysicMaterial>();
        changed.Subscribe(reports.Add);
        // The detector is enabled and casts down over 0.1. Both floors share one material, so
        // moving from the first to the second must raise changed just once.
        var detector = new PhysicMaterialDetectorMechanic(body, new AtomicValue<bool>(true), new AtomicValue<Vector3>(Vector3.down),
            new AtomicValue<float>(0.1f), new AtomicVariable<PhysicMaterial>(), changed);

        body.position = new Vector3(0f, 0.05f, 0f);
        detector.OnUpdate(0.02f);
        body.position = new Vector3(0f, 0.05f, 4f);
        detector.OnUpdate(0.02f);
        Assert.Equal(new[] { stone }, reports);
    }

    [Fact]
    public void CharacterDiesAfterFallingPastTheConfigLimit()
    {
        Level.Sounds();
        Character character = Level.Player(Vector3.zero);

        // With no floor the character falls; it is still alive at 1.9 seconds but dead by 2.2.
        EngineHost.Seconds(1.9f);
        Assert.True(character.GetValue<bool>("IsAlive").Value);
        EngineHost.Seconds(0.3f);
        Assert.False(character.GetValue<bool>("IsAlive").Value);
    }

    [Fact]
    public void LandingEndsTheFallCount()
    {
        Character character = Player();
        character.GetVariable<Vector3>("MoveDirection").Value = Vector3.forward;

        // Four 1.5 second jump cycles span six seconds, far longer than the fall that kills.
        // Survival shows that each landing resets the count.
        for (int jump = 0; jump < 4; jump++)
        {
            EngineHost.Seconds(0.2f);
            character.InvokeAction("JumpAction");
            EngineHost.Seconds(1.3f);
        }

        Assert.True(character.GetValue<bool>("IsAlive").Value);
    }
}

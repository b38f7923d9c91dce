/*
 * Runs a character in a scene by setting its MoveDirection and RotateDirection variables or
 * invoking JumpAction, then advances simulated time and checks position, facing and grounding. The
 * tests cover walking, jumping and landing back on the floor, walking off the edge of a floor at a
 * configured speed, and ignoring a second jump while in the air.
 */
using Atomic.Extensions;
using Game.Engine;
using UnityEngine;
using Xunit;

public class PlayerCharacterTests : SceneTest
{
    [Fact]
    public void CharacterWalksJumpsAndLandsOnTheFloor()
    {
        Character character = Player();
        // Lets the character settle on the floor before any input.
        EngineHost.Seconds(0.2f);

        character.GetVariable<Vector3>("MoveDirection").Value = Vector3.forward;
        character.GetVariable<Vector3>("RotateDirection").Value = Vector3.right;
        EngineHost.Seconds(1f);
        // One second of forward input covers more than 2.5 units while the character stays at
        // floor height and turns to face +x.
        Assert.True(character.transform.position.z > 2.5f);
        Assert.Equal(0f, character.transform.position.y, 2);
        Assert.True(Vector3.Dot(character.transform.forward, Vector3.right) > 0.99f);

        character.InvokeAction("JumpAction");
        EngineHost.Seconds(0.3f);
        Assert.True(character.transform.position.y > 0.8f);

        EngineHost.Seconds(1f);
        Assert.Equal(0f, character.transform.position.y, 2);
    }

    [Fact]
    public void CharacterWalksAtItsConfigSpeedOffTheFloorEdgeAndFalls()
    {
        Level.Floor(0f, 4f);
        Level.Sounds();
        var config = ScriptableObject.CreateInstance<CharacterConfig>();
        config.baseSpeed = 7f;
        Character character = Level.Player(Vector3.zero, config);
        EngineHost.Frame();

        character.GetVariable<Vector3>("MoveDirection").Value = Vector3.forward;
        EngineHost.Seconds(0.2f);
        // baseSpeed 7 over 0.2 s gives 7 × 0.2 = 1.4 units, compared to one decimal.
        Assert.Equal(1.4f, character.transform.position.z, 1);

        EngineHost.Seconds(1f);
        // Another second at that speed carries the character off the floor built above, so it is
        // no longer grounded and is falling.
        Assert.False(character.core.motionComponent.isGrounded.Value);
        Assert.True(character.transform.position.y < -2f);
    }

    [Fact]
    public void JumpInTheAirIsIgnored()
    {
        Character character = Player();
        EngineHost.Frame();

        float top = 0f;
        character.InvokeAction("JumpAction");
        // The second jump comes at frame 20, while the character is airborne; a peak still inside
        // 1.2 to 1.5 shows that it added no height.
        for (int frame = 0; frame < 60; frame++)
        {
            if (frame == 20)
            {
                character.InvokeAction("JumpAction");
            }

            EngineHost.Frame();
            top = System.Math.Max(top, character.transform.position.y);
        }

        Assert.InRange(top, 1.2f, 1.5f);
    }
}

/*
 * Blocks a character, either through a ControllerBlock effect or through the BlockAction, and
 * expects movement, jumping and turning to stop. Discarding the effect must let movement resume.
 */
using Atomic.Extensions;
using Game.Engine;
using UnityEngine;
using Xunit;

public class CharacterBlockingTests : SceneTest
{
    [Fact]
    public void BlockedCharacterIgnoresMoveInputUntilReleased()
    {
        Character character = Player();
        var effects = character.Get<EffectManager>("EffectManager");
        var block = new ControllerBlock();

        effects.ApplyEffect(block);
        character.GetVariable<Vector3>("MoveDirection").Value = Vector3.forward;
        EngineHost.Seconds(0.5f);
        Assert.Equal(0f, character.transform.position.z, 2);

        effects.DiscardEffect(block);
        // Once released, half a second at 3.5 per second gives about 1.75, above the 1.5 checked.
        EngineHost.Seconds(0.5f);
        Assert.True(character.transform.position.z > 1.5f);
    }

    [Fact]
    public void BlockingAlsoStopsJumpAndTurn()
    {
        Character character = Player();
        EngineHost.Frame();

        character.InvokeAction("BlockAction");
        character.InvokeAction("JumpAction");
        character.GetVariable<Vector3>("RotateDirection").Value = Vector3.right;
        EngineHost.Seconds(0.3f);
        Assert.Equal(0f, character.transform.position.y, 2);
        Assert.Equal(Vector3.forward, character.transform.forward);
    }
}

using Atomic.Extensions;
using Game.Engine;
using UnityEngine;
using Xunit;

public class PlayerCharacterTests : SceneTest
{
    [Fact]
    public void CharacterWalksJumpsAndLandsOnTheFloor()
    {
        Level.Floor();
        Level.Sounds();
        Character character = Level.Player(Vector3.zero);
        EngineHost.Seconds(0.2f);

        character.GetVariable<Vector3>("MoveDirection").Value = Vector3.forward;
        EngineHost.Seconds(1f);
        Assert.True(character.transform.position.z > 2.5f);
        Assert.Equal(0f, character.transform.position.y, 2);

        character.InvokeAction("JumpAction");
        EngineHost.Seconds(0.3f);
        Assert.True(character.transform.position.y > 0.8f);

        EngineHost.Seconds(1f);
        Assert.Equal(0f, character.transform.position.y, 2);
    }
}

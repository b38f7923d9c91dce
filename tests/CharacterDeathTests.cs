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
        Host.Set(character, "core.groundMaterialObserverComponent.deathMaterials", new[] { new PhysicMaterial("Lava") });

        character.GetVariable<Vector3>("MoveDirection").Value = Vector3.forward;
        EngineHost.Seconds(0.5f);
        Assert.Equal(survives, character.GetValue<bool>("IsAlive").Value);
        Assert.Equal(survives, character.transform.position.z > 1f);
    }

    [Fact]
    public void CharacterDiesAfterFallingPastTheConfigLimit()
    {
        Level.Sounds();
        Character character = Level.Player(Vector3.zero);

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

        for (int jump = 0; jump < 4; jump++)
        {
            EngineHost.Seconds(0.2f);
            character.InvokeAction("JumpAction");
            EngineHost.Seconds(1.3f);
        }

        Assert.True(character.GetValue<bool>("IsAlive").Value);
    }
}

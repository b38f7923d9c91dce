/*
 * Attaches a CharacterShadow component and expects its shadow object to show only while the
 * character is airborne.
 */
using Atomic.Extensions;
using Game.Engine;
using Game.Engine.Addons;
using UnityEngine;
using Xunit;

public class CharacterShadowTests : SceneTest
{
    [Fact]
    public void ShadowShowsOnlyWhileTheCharacterIsInTheAir()
    {
        Character character = Player();
        var shadow = new GameObject("Shadow");
        shadow.transform.SetParent(character.transform);
        // The component is added on an inactive object so its shadow field is set before it is
        // enabled.
        character.gameObject.SetActive(false);
        Host.Set(character.gameObject.AddComponent<CharacterShadow>(), "shadow", shadow.transform);
        character.gameObject.SetActive(true);

        EngineHost.Frame();
        Assert.False(shadow.activeSelf);

        character.InvokeAction("JumpAction");
        EngineHost.Seconds(0.3f);
        Assert.True(shadow.activeSelf);

        EngineHost.Seconds(1f);
        Assert.False(shadow.activeSelf);
    }
}

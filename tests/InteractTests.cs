using System.Collections.Generic;
using Atomic.Extensions;
using Atomic.Objects;
using Game.Engine;
using Plugins.SystemExt;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class InteractTests : SceneTest
{
    [Fact]
    public void CharacterSelectsTheWallAheadAndPushesItAtTheClipsTrigger()
    {
        Character character = InteractScene.Player();
        PassiveInteract wall = InteractScene.Passive(new Vector3(0f, 1f, 0.8f), InteractObjectEnum.InteractPushWall);
        var selected = new List<bool>();
        wall.OnSelectable += (_, value) => selected.Add(value);
        var observer = new GameObject("Observer");
        observer.SetActive(false);
        var relay = observer.AddComponent<PassiveInteractObserver>();
        Host.Set(relay, "passiveInteract", wall);
        var relayed = new List<bool>();
        Host.Get<UnityEvent<bool>>(relay, "onPassiveInteractAsBoolInverted").AddListener(relayed.Add);
        observer.SetActive(true);
        PassiveInteractData used = null;
        wall.OnPassiveInteract += (_, data) => used = data;
        EngineHost.Frames(3);
        Assert.Equal(new[] { true }, selected);

        InteractScene.Press(KeyCode.E);
        Assert.True(character.GetComponent<Animator>().GetBool(Animator.StringToHash("PushTrigger")));
        Assert.Null(used);

        InteractScene.Clip(character, "IsAnimationBegin", "IsAnimationTrigger", "IsAnimationEnd");
        Assert.Same(character, used.target);
        Assert.Equal(1, used.stateInt);
        Assert.Equal(new[] { false }, relayed);
    }

    [Fact]
    public void SelectionClearedBeforeTheClipsTriggerLeavesTheObjectUntouched()
    {
        Character character = InteractScene.Player();
        PassiveInteract wall = InteractScene.Passive(new Vector3(0f, 1f, 0.8f), InteractObjectEnum.InteractPushWall);
        var selected = new List<bool>();
        wall.OnSelectable += (_, value) => selected.Add(value);
        int uses = 0;
        wall.OnPassiveInteract += (_, _) => uses++;
        EngineHost.Frames(3);
        InteractScene.Press(KeyCode.E);
        InteractScene.Clip(character, "IsAnimationBegin");

        wall.transform.position = new Vector3(0f, 1f, 5f);
        EngineHost.Frame();
        InteractScene.Clip(character, "IsAnimationTrigger", "IsAnimationEnd");

        Assert.Equal(new[] { true, false }, selected);
        Assert.Equal(0, uses);
    }

    [Theory]
    [InlineData("BlockAction")]
    [InlineData("DeathAction")]
    public void BlockedOrDeadCharacterDoesNotInteract(string action)
    {
        Character character = InteractScene.Player();
        InteractScene.Passive(new Vector3(0f, 1f, 0.8f), InteractObjectEnum.InteractPushWall);
        EngineHost.Frames(3);
        character.InvokeAction(action);

        InteractScene.Press(KeyCode.E);

        Assert.False(character.GetComponent<Animator>().GetBool(Animator.StringToHash("PushTrigger")));
    }

    [Theory]
    [InlineData(0, 3)]
    [InlineData(2, 2)]
    public void UsesStopAtTheLimitUnlessItIsZero(int limit, int expectedUses)
    {
        Character character = InteractScene.Player();
        PassiveInteract wall = InteractScene.Passive(new Vector3(0f, 1f, 0.8f), InteractObjectEnum.InteractPushWall);
        Host.Set(wall, "passiveInteractComponent.interactLimitData.value.limit", limit);
        var states = new List<int>();
        wall.OnPassiveInteractAsInt += (_, value) => states.Add(value);
        EngineHost.Frames(3);

        for (int i = 0; i < 3; i++)
        {
            InteractScene.Press(KeyCode.E);
            InteractScene.Clip(character, "IsAnimationBegin", "IsAnimationTrigger", "IsAnimationEnd");
        }

        Assert.Equal(expectedUses, states.Count);
    }
}

/// <summary>The player, an interact key and passive objects, as the interaction scenes hold them.</summary>
internal static class InteractScene
{
    public static Character Player()
    {
        Level.Floor();
        Level.Sounds();
        Character character = Level.Player(Vector3.zero);
        var input = new GameObject("Input");
        input.SetActive(false);
        var button = input.AddComponent<KeyboardInputButton>();
        Host.Set(button, "key", KeyCode.E);
        var controller = input.AddComponent<InteractController>();
        Host.Set(controller, "interactInput", button);
        Host.Set(controller, "targets", new AtomicObject[] { character });
        input.SetActive(true);
        return character;
    }

    public static PassiveInteract Passive(Vector3 position, InteractObjectEnum kind, Transform parent = null)
    {
        var go = new GameObject(kind.ToString());
        go.SetActive(false);
        go.transform.SetParent(parent);
        go.transform.position = position;
        go.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 0.2f);
        var passive = go.AddComponent<PassiveInteract>();
        Host.Set(passive, "passiveInteractComponent.interactObjectEnum.value", kind);
        go.SetActive(true);
        return passive;
    }

    public static void Press(KeyCode key)
    {
        EngineHost.SetKey(key, true);
        EngineHost.Frame();
        EngineHost.SetKey(key, false);
        EngineHost.Frame();
    }

    /// <summary>The animation events the playing clip raises, in order.</summary>
    public static void Clip(Character character, params string[] events)
    {
        foreach (string animEvent in events)
        {
            character.GetComponent<AnimatorDispatcher>().AnimatorEvent(animEvent);
            EngineHost.Frame();
        }
    }
}

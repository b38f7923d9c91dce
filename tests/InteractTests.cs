/*
 * Tests how a character uses a passive interactive object in front of it. The object reports being
 * selected, and pressing E only sets the animator's push trigger. The use itself happens when the
 * animation's trigger event fires. Losing the selection before that event, being blocked or dead,
 * or reaching the use limit each prevent the use.
 */
using System.Collections.Generic;
using Atomic.Extensions;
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
        Character character = InteractPlayer();
        // The wall stands 0.8 ahead at a height of 1, and it is selected within three frames.
        PassiveInteract wall = Passive(new Vector3(0f, 1f, 0.8f), InteractObjectEnum.InteractPushWall);
        var selected = new List<bool>();
        wall.OnSelectable += (_, value) => selected.Add(value);
        var observer = new GameObject("Observer");
        // The observer is built inactive so that its passiveInteract field is set before Unity
        // enables it.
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

        Press(KeyCode.E);
        // Pressing E only starts the push animation; nothing is used before the clip's trigger
        // event.
        Assert.True(character.GetComponent<Animator>().GetBool(Animator.StringToHash("PushTrigger")));
        Assert.Null(used);

        Clip(character, "IsAnimationBegin");
        character.GetComponent<AnimatorDispatcher>().AnimatorEvent("IsAnimationTrigger");
        // The use reports the character as target and state 1, and a push sound is playing. The
        // observer relays false through its inverted event.
        Assert.Same(character, used.target);
        Assert.Equal(1, used.stateInt);
        Assert.NotNull(CharacterSoundTests.Playing("characterPush"));
        Assert.Equal(new[] { false }, relayed);
    }

    [Fact]
    public void SelectionClearedBeforeTheClipsTriggerLeavesTheObjectUntouched()
    {
        Character character = InteractPlayer();
        PassiveInteract wall = Passive(new Vector3(0f, 1f, 0.8f), InteractObjectEnum.InteractPushWall);
        var selected = new List<bool>();
        wall.OnSelectable += (_, value) => selected.Add(value);
        int uses = 0;
        wall.OnPassiveInteract += (_, _) => uses++;
        EngineHost.Frames(3);
        Press(KeyCode.E);
        Clip(character, "IsAnimationBegin");

        // Moving the wall out of reach before the trigger clears the selection, so the trigger and
        // the end of the clip use nothing.
        wall.transform.position = new Vector3(0f, 1f, 5f);
        EngineHost.Frame();
        Clip(character, "IsAnimationTrigger", "IsAnimationEnd");

        Assert.Equal(new[] { true, false }, selected);
        Assert.Equal(0, uses);
    }

    [Theory]
    [InlineData("BlockAction")]
    [InlineData("DeathAction")]
    public void BlockedOrDeadCharacterDoesNotInteract(string action)
    {
        Character character = InteractPlayer();
        Passive(new Vector3(0f, 1f, 0.8f), InteractObjectEnum.InteractPushWall);
        EngineHost.Frames(3);
        // After either action the character does not start the push animation.
        character.InvokeAction(action);

        Press(KeyCode.E);

        Assert.False(character.GetComponent<Animator>().GetBool(Animator.StringToHash("PushTrigger")));
    }

    [Theory]
    [InlineData(0, 3)]
    [InlineData(2, 2)]
    public void UsesStopAtTheLimitUnlessItIsZero(int limit, int expectedUses)
    {
        Character character = InteractPlayer();
        PassiveInteract wall = Passive(new Vector3(0f, 1f, 0.8f), InteractObjectEnum.InteractPushWall);
        // A limit of 0 allows all three uses, while a limit of 2 stops after two.
        Host.Set(wall, "passiveInteractComponent.interactLimitData.value.limit", limit);
        var states = new List<int>();
        wall.OnPassiveInteractAsInt += (_, value) => states.Add(value);
        EngineHost.Frames(3);

        for (int i = 0; i < 3; i++)
        {
            Press(KeyCode.E);
            Clip(character, "IsAnimationBegin", "IsAnimationTrigger", "IsAnimationEnd");
        }

        Assert.Equal(expectedUses, states.Count);
    }
}

/*
 * Drives a character and reads its Animator parameters back by hashed name. Movement speed,
 * grounding, damage and death must all follow its state. Animation begin and end events raised
 * through the dispatcher must set and clear the blocking flag.
 */
using Atomic.Extensions;
using AtomicExt.Components;
using Game.Engine;
using Plugins.SystemExt;
using UnityEngine;
using Xunit;

public class CharacterAnimationTests : SceneTest
{
    [Fact]
    public void AnimatorFollowsSpeedGroundingDamageAndDeath()
    {
        Character character = Player();
        var animator = character.GetComponent<Animator>();

        character.GetVariable<Vector3>("MoveDirection").Value = Vector3.forward;
        EngineHost.Seconds(0.2f);
        Assert.True(animator.GetBool(Animator.StringToHash("IsMoving")));
        // The walking speed reported here, 3.5, is the rate that the distance ranges in the other
        // tests follow.
        Assert.Equal(3.5f, animator.GetFloat(Animator.StringToHash("MoveSpeed")));
        Assert.True(animator.GetBool(Animator.StringToHash("IsGrounded")));

        character.InvokeAction("JumpAction");
        EngineHost.Seconds(0.2f);
        Assert.False(animator.GetBool(Animator.StringToHash("IsGrounded")));

        // 30 damage sets the trigger at once, without a frame. The further 70 brings the total to
        // 100, and one frame later IsDeath is raised.
        character.InvokeAction("TakeDamageAction", new TakeDamageArgs(30));
        Assert.True(animator.GetBool(Animator.StringToHash("TakeDamageTrigger")));
        Assert.False(animator.GetBool(Animator.StringToHash("IsDeath")));

        character.InvokeAction("TakeDamageAction", new TakeDamageArgs(70));
        EngineHost.Frame();
        Assert.True(animator.GetBool(Animator.StringToHash("IsDeath")));
    }

    [Fact]
    public void AnimationBeginAndEndEventsBlockAndReleaseTheCharacter()
    {
        Character character = Player();
        var dispatcher = character.GetComponent<AnimatorDispatcher>();

        dispatcher.AnimatorEvent("IsAnimationBegin");
        Assert.True(character.core.blockingComponent.IsBlocked.Value);
        dispatcher.AnimatorEvent("IsAnimationEnd");
        Assert.False(character.core.blockingComponent.IsBlocked.Value);
    }

}

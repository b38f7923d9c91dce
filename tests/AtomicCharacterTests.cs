/*
 * Checks AtomicCharacter movement against the physics world. Each test lays floors with
 * Level.Floor and spawns a player, then invokes named actions or sets MoveDirection and advances
 * time. It checks landing events, height, facing, FSM state, jump buffering, crouching under a
 * ceiling and animator values. Settings such as death materials and the jump grace time are
 * changed by field path through Host.Set before time runs.
 */
using Atomic.Extensions;
using AtomicExt.Components;
using Plugins.PhysicEngine;
using UnityEngine;
using Xunit;

public class AtomicCharacterTests : SceneTest
{
    [Fact]
    public void CharacterLandsWalksTurnsAndFallsOffALedge()
    {
        Level.Floor(0f, 4f);
        Level.Floor(-2f);
        AtomicCharacter character = Level.AtomicPlayer(new Vector3(0f, 1f, 0f));
        int landings = 0;
        character.core.groundComponent.groundEvent.Subscribe(() => landings++);
        EngineHost.Seconds(0.6f);
        // The drop from y = 1 onto the first floor must raise exactly one ground event.
        Assert.Equal(1, landings);
        Assert.Equal(0f, character.transform.position.y, 1);

        character.GetVariable<Vector3>("MoveDirection").Value = Vector3.right;
        EngineHost.Seconds(2f);
        // Running right for 2 s must carry it off the first floor to a second landing on the lower
        // floor at y = -2, past x = 4 and facing right.
        Assert.Equal(2, landings);
        Assert.True(character.core.groundComponent.isGrounded.Value);
        Assert.Equal(-2f, character.transform.position.y, 1);
        Assert.True(character.transform.position.x > 4f);
        Assert.True(Vector3.Dot(character.transform.forward, Vector3.right) > 0.99f);
        Assert.Equal(FsmStateEnum.RunState, character.fsm.GetFsmState());
    }

    [Theory]
    [InlineData("Lava", false)]
    [InlineData("Grass", true)]
    public void LandingOnADeathMaterialKills(string floorMaterial, bool alive)
    {
        var ground = new PhysicMaterial(floorMaterial);
        Level.Floor().material = ground;
        AtomicCharacter character = Level.AtomicPlayer(new Vector3(0f, 0.5f, 0f));
        Host.Set(character, "core.groundComponent.deathMaterials", new[] { new PhysicMaterial("Lava") });
        EngineHost.Seconds(0.5f);

        Assert.Equal(alive, character.GetValue<bool>("IsAlive").Value);
        // In both cases the ground component must report the very material the floor carries.
        Assert.Same(ground, character.core.groundComponent.groundMaterial.Value);
    }

    [Fact]
    public void ADeadBodyStaysDeadWhenItLandsOrFalls()
    {
        BoxCollider floor = Level.Floor();
        AtomicCharacter character = Level.AtomicPlayer(new Vector3(0f, 1f, 0f));
        EngineHost.Seconds(0.1f);
        // It dies 0.1 s into the drop from y = 1 and must stay in the death state on landing and
        // again once the floor is removed.
        character.InvokeAction("DeathAction");
        EngineHost.Seconds(1f);
        Assert.True(character.core.groundComponent.isGrounded.Value);
        Assert.Equal(FsmStateEnum.DeathState, character.fsm.GetFsmState());

        floor.gameObject.SetActive(false);
        EngineHost.Seconds(0.3f);
        Assert.Equal(FsmStateEnum.DeathState, character.fsm.GetFsmState());
    }

    [Fact]
    public void JumpPressedJustBeforeLandingOrAsTheGroundGoesStillJumps()
    {
        BoxCollider floor = Level.Floor();
        AtomicCharacter character = Level.AtomicPlayer(new Vector3(0f, 0.3f, 0f));
        // A 0.2 s pre-grounding grace lets a jump pressed 0.1 s into the drop from 0.3 still fire
        // on landing.
        Host.Set(character, "core.jumpComponent.jumpPreGroundingGraceTime.value", 0.2f);
        EngineHost.Seconds(0.1f);
        character.InvokeAction("JumpAction");
        EngineHost.Seconds(0.3f);
        Assert.True(character.transform.position.y > 0.5f);

        EngineHost.Seconds(1.5f);
        character.InvokeAction("JumpAction");
        // The jump is requested and the floor removed before any frame runs, and the jump must
        // still be taken.
        floor.gameObject.SetActive(false);
        EngineHost.Seconds(0.3f);
        Assert.True(character.transform.position.y > 0.5f);
    }

    [Fact]
    public void JumpIsDroppedOnceTheBufferExpiresAndRefusedInTheAir()
    {
        Level.Floor();
        AtomicCharacter character = Level.AtomicPlayer(new Vector3(0f, 0.3f, 0f));
        EngineHost.Seconds(0.1f);
        character.InvokeAction("JumpAction");
        EngineHost.Seconds(0.3f);
        // Without the longer grace, the jump pressed in the air is dropped and the character stays
        // on the floor.
        Assert.Equal(0f, character.transform.position.y, 1);

        character.InvokeAction("JumpAction");
        EngineHost.Seconds(0.2f);
        float rising = character.Motor.BaseVelocity.y;
        character.InvokeAction("JumpAction");
        EngineHost.Frame();
        // A second press 0.2 s into the jump must add nothing: the next frame's vertical speed is
        // lower than before.
        Assert.True(character.Motor.BaseVelocity.y < rising);
    }

    [Fact]
    public void CrouchShrinksTheCapsuleAndStandsUpOnlyClearOfTheCeiling()
    {
        Level.Floor();
        // The raised floor placed at (0,2,4) acts as a ceiling ahead of the character.
        Level.Floor(2.5f, 4f).transform.position = new Vector3(0f, 2f, 4f);
        AtomicCharacter character = Level.AtomicPlayer(Vector3.zero);
        CapsuleCollider capsule = character.GetComponent<CapsuleCollider>();
        EngineHost.Seconds(0.1f);
        character.InvokeAction("InputCrouchAction");
        Assert.Equal(1f, capsule.height);
        Assert.Equal(FsmStateEnum.CrouchState, character.fsm.GetFsmState());

        character.GetVariable<Vector3>("MoveDirection").Value = Vector3.forward;
        EngineHost.Seconds(2.5f);
        // Crouched movement settles at 1.5 units per second.
        Assert.Equal(1.5f, character.core.velocityComponent.velocityHorizontal.Value, 2);
        character.InvokeAction("InputUnCrouchAction");
        EngineHost.Seconds(0.5f);
        // Half a second after asking to stand, the character is still under the ceiling, so the
        // capsule must stay at height 1. Once it has walked clear, 1.5 s later, it stands at
        // height 2 and runs.
        Assert.InRange(character.transform.position.z, 2f, 6f);
        Assert.Equal(1f, capsule.height);

        EngineHost.Seconds(1.5f);
        Assert.Equal(2f, capsule.height);
        Assert.Equal(FsmStateEnum.RunState, character.fsm.GetFsmState());
    }

    [Fact]
    public void CrouchToggleFlipsAndCrouchIsRefusedInTheAir()
    {
        Level.Floor();
        AtomicCharacter character = Level.AtomicPlayer(Vector3.zero);
        CapsuleCollider capsule = character.GetComponent<CapsuleCollider>();
        EngineHost.Seconds(0.1f);
        character.InvokeAction("InputCrouchToggleAction");
        Assert.Equal(1f, capsule.height);
        character.InvokeAction("InputCrouchToggleAction");
        EngineHost.Frame();
        // Standing from the toggle needs a frame, while crouching showed height 1 at once.
        Assert.Equal(2f, capsule.height);

        character.InvokeAction("JumpAction");
        EngineHost.Seconds(0.1f);
        character.InvokeAction("InputCrouchAction");
        // 0.1 s after the jump the character is airborne, and crouching must be refused at once.
        Assert.Equal(2f, capsule.height);
    }

    [Fact]
    public void StatesFollowInputAndGroundingAndTheAnimatorGetsTheWeaponGroup()
    {
        Level.Floor();
        AtomicCharacter character = Level.AtomicPlayer(Vector3.zero);
        Animator animator = character.anim.animator;
        EngineHost.Seconds(0.1f);
        character.InvokeAction("InputWalkAction");
        character.GetVariable<Vector3>("MoveDirection").Value = Vector3.forward;
        EngineHost.Seconds(0.5f);
        Assert.Equal(FsmStateEnum.WalkState, character.fsm.GetFsmState());
        Assert.Equal(AnimatorAPI.DefaultMoveState, Host.Get<int>(animator, "_stateHash"));
        // Walking speed reaches 2, as the animator's horizontal velocity shows.
        Assert.Equal(2f, animator.GetFloat(AnimatorAPI.VelocityHorizontal), 1);

        character.InvokeAction("InputUnWalkAction");
        character.InvokeAction("JumpAction");
        EngineHost.Frames(3);
        Assert.Equal(FsmStateEnum.AirState, character.fsm.GetFsmState());
        Assert.Equal(AnimatorAPI.DefaultAirState, Host.Get<int>(animator, "_stateHash"));
        EngineHost.Seconds(1f);
        Assert.Equal(FsmStateEnum.RunState, character.fsm.GetFsmState());

        character.fsm.groupFsmState.Value = GroupFsmStateEnum.GroupHandgunState;
        // Switching the weapon group must update the animator state with no frame in between.
        // Damage then reports the group and sets the take-damage trigger.
        Assert.Equal(AnimatorAPI.HandgunMoveState, Host.Get<int>(animator, "_stateHash"));
        character.InvokeAction("TakeDamageAction", new TakeDamageArgs(10));
        Assert.Equal((int)GroupFsmStateEnum.GroupHandgunState, animator.GetInteger(AnimatorAPI.GroupFsmStateEnum));
        Assert.True(animator.GetBool(AnimatorAPI.TakeDamageTrigger));
    }

    [Theory]
    [InlineData("InputWalkAction")]
    [InlineData("InputCrouchAction")]
    public void WalkAndCrouchStatesBlockJumping(string stateAction)
    {
        Level.Floor();
        AtomicCharacter character = Level.AtomicPlayer(Vector3.zero);
        EngineHost.Seconds(0.1f);
        character.InvokeAction(stateAction);
        character.InvokeAction("JumpAction");
        EngineHost.Seconds(0.2f);

        // The jump must be refused, keeping the character below 0.3 after 0.2 s.
        Assert.True(character.transform.position.y < 0.3f);
    }
}

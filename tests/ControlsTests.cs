/*
 * Wires input components to a character through controllers. Held keys move, sprint and turn it, a
 * mouse aim point turns it, and pressed keys make it jump and interact. A dead character must
 * ignore input, and two stand-alone bodies move and jump on their own. Each input object stays
 * inactive while its controllers are wired and is activated last.
 */
using Atomic.Objects;
using Game.Engine;
using Plugins.SystemExt;
using UnityEngine;
using Xunit;

public class ControlsTests : SceneTest
{
    [Fact]
    public void HeldKeysMoveSprintAndTurnTheCharacter()
    {
        Character character = Player();
        var input = new GameObject("Input");
        input.SetActive(false);
        var keys = input.AddComponent<KeyboardInputDirection>();
        var move = Controller<MoveSpeedRateController>(input, "moveInput", keys, character);
        Host.Set(move, "multiplierQuickButton", Button(input, KeyCode.LeftShift));
        Controller<RotateController>(input, "moveInput", keys, character);
        input.SetActive(true);

        EngineHost.SetKey(KeyCode.D, true);
        EngineHost.Seconds(1f);
        // D moves along +x, and at the walking speed of 3.5 one second gives about 3.5. The
        // RotateController turns the character to face its movement.
        float walk = character.transform.position.x;
        Assert.InRange(walk, 3f, 3.6f);
        Assert.True(Vector3.Dot(character.transform.forward, Vector3.right) > 0.99f);

        EngineHost.SetKey(KeyCode.LeftShift, true);
        EngineHost.Seconds(1f);
        float sprint = character.transform.position.x;
        // Shift doubles the rate to about 7 units in the next second, and the rate drops back to
        // about 3.5 once Shift is released.
        Assert.InRange(sprint - walk, 6.5f, 7.1f);

        EngineHost.SetKey(KeyCode.LeftShift, false);
        EngineHost.Seconds(1f);
        Assert.InRange(character.transform.position.x - sprint, 3.3f, 3.6f);
    }

    [Fact]
    public void SprintSkipsATargetWithoutSpeedAndLeavesWithARemovedTarget()
    {
        Character character = Player();
        var input = new GameObject("Input");
        input.SetActive(false);
        var crate = new GameObject("Crate").AddComponent<AtomicObject>();
        // The crate is an AtomicObject with no speed to scale. The test expects it to be skipped
        // while the character still sprints, covering about 7 units in one second.
        var move = Controller<MoveSpeedRateController>(input, "moveInput", input.AddComponent<KeyboardInputDirection>(), crate, character);
        Host.Set(move, "multiplierQuickButton", Button(input, KeyCode.LeftShift));
        input.SetActive(true);

        EngineHost.SetKey(KeyCode.D, true);
        EngineHost.SetKey(KeyCode.LeftShift, true);
        EngineHost.Seconds(1f);
        float sprint = character.transform.position.x;
        Assert.InRange(sprint, 6.3f, 7.1f);

        // Once the character is removed as a target its sprint ends, so the next second with Shift
        // still held covers only the walking 3.5.
        move.RemoveTarget(character);
        EngineHost.Seconds(1f);
        Assert.InRange(character.transform.position.x - sprint, 3.3f, 3.6f);
    }

    [Fact]
    public void CameraYawTurnsTheMoveInputAndTheMouseAimTurnsTheCharacter()
    {
        Character character = Player();
        var view = new GameObject("Camera") { tag = "MainCamera" };
        view.transform.position = new Vector3(0f, 10f, 0f);
        // The camera looks straight down with yaw 90. With moveAsCameraRotationByY set, W moves
        // along the camera's yaw, which is +x, so the character ends near x 3.5 with z unchanged.
        view.transform.rotation = Quaternion.Euler(90f, 90f, 0f);
        view.AddComponent<Camera>();
        var input = new GameObject("Input");
        input.SetActive(false);
        var mouse = input.AddComponent<MouseInputDirection>();
        // A mask with all bits set lets the mouse ray hit every layer.
        Host.Set(mouse, "rayCastLayerMask", (LayerMask)~0);
        var move = Controller<MoveController>(input, "moveInput", input.AddComponent<KeyboardInputDirection>(), character);
        Host.Set(move, "moveAsCameraRotationByY", true);
        Controller<RotateController>(input, "moveInput", mouse, character);
        input.SetActive(true);

        EngineHost.SetMousePosition(new Vector3(0f, 540f, 0f));
        EngineHost.SetKey(KeyCode.W, true);
        EngineHost.Seconds(1f);
        Assert.InRange(character.transform.position.x, 3f, 3.6f);
        Assert.Equal(0f, character.transform.position.z, 1);
        // The aim point is the spot at y 0 that the test expects the ray through screen position
        // (0, 540) to hit; the character must face it.
        Vector3 aim = (new Vector3(0f, 0f, 10.26f) - character.transform.position).normalized;
        Assert.True(Vector3.Dot(character.transform.forward, aim) > 0.99f);
    }

    [Fact]
    public void PressedKeysMakeTheCharacterJumpAndInteract()
    {
        Character character = Player();
        // A push wall just ahead of the character at z 0.8 is what E interacts with.
        Passive(new Vector3(0f, 1f, 0.8f), InteractObjectEnum.InteractPushWall);
        var input = new GameObject("Input");
        input.SetActive(false);
        Controller<JumpController>(input, "jumpInput", Button(input, KeyCode.Space), character);
        Controller<InteractController>(input, "interactInput", Button(input, KeyCode.E), character);
        input.SetActive(true);
        var interacted = InteractObjectEnum.None;
        character.core.activeInteract.interactEvent.Subscribe(kind => interacted = kind);

        EngineHost.SetKey(KeyCode.E, true);
        EngineHost.Frames(2);
        Assert.Equal(InteractObjectEnum.InteractPushWall, interacted);

        EngineHost.SetKey(KeyCode.Space, true);
        EngineHost.Seconds(0.3f);
        Assert.True(character.transform.position.y > 0.8f);
    }

    [Fact]
    public void DeadCharacterIgnoresMoveAndJumpKeys()
    {
        Character character = Player();
        var input = new GameObject("Input");
        input.SetActive(false);
        Controller<MoveController>(input, "moveInput", input.AddComponent<KeyboardInputDirection>(), character);
        Controller<JumpController>(input, "jumpInput", Button(input, KeyCode.Space), character);
        input.SetActive(true);
        EngineHost.Frame();
        // Health is zeroed after one frame. From then on, held W and Space must leave the
        // character exactly at the origin.
        character.core.lifeComponent.health.SetZero();

        EngineHost.SetKey(KeyCode.W, true);
        EngineHost.SetKey(KeyCode.Space, true);
        EngineHost.Seconds(0.5f);
        Assert.Equal(Vector3.zero, character.transform.position);
    }

    [Fact]
    public void KeysMoveAndJumpTheStandAloneBodies()
    {
        Level.Floor();
        var classic = new GameObject("Classic");
        classic.SetActive(false);
        classic.transform.position = new Vector3(-5f, 0f, 0f);
        var controller = classic.AddComponent<ClassicCharacterController>();
        // CharacterController centres its capsule on the object by default. Moving the centre up 1
        // puts the capsule's base at the object's position, so the body stands on the floor.
        classic.GetComponent<CharacterController>().center = new Vector3(0f, 1f, 0f);
        Host.Set(controller, "keyboardInputDirection", classic.AddComponent<KeyboardInputDirection>());
        Host.Set(controller, "keyboardInputButtonJump", Button(classic, KeyCode.Space));
        Host.Set(controller, "jumpComponent.baseJumpHeight.value", 1.5f);
        classic.SetActive(true);
        var rigid = new GameObject("Rigid");
        rigid.SetActive(false);
        rigid.transform.position = new Vector3(5f, 1f, 0f);
        rigid.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        var body = rigid.AddComponent<CharacterRigidBodyController>();
        Host.Set(body, "rigidBody", rigid.GetComponent<Rigidbody>());
        Host.Set(body, "keyboardInputDirection", rigid.AddComponent<KeyboardInputDirection>());
        Host.Set(body, "keyboardInputButtonJump", Button(rigid, KeyCode.Space));
        rigid.SetActive(true);
        // Half a second lets both bodies settle before any key is pressed.
        EngineHost.Seconds(0.5f);

        EngineHost.SetKey(KeyCode.W, true);
        EngineHost.Seconds(1f);
        Assert.InRange(classic.transform.position.z, 3f, 3.6f);
        // The classic body moves along world +z. The rigid body, turned 90 degrees, moves along
        // its facing from x 5, with z unchanged.
        Assert.InRange(rigid.transform.position.x, 9.5f, 10.1f);
        Assert.Equal(0f, rigid.transform.position.z, 1);

        EngineHost.SetKey(KeyCode.Space, true);
        EngineHost.Seconds(0.3f);
        Assert.True(classic.transform.position.y > 0.8f);
        // The rigid body starts at y 1, so rising past 1.8 shows that it jumped.
        Assert.True(rigid.transform.position.y > 1.8f);
    }
}

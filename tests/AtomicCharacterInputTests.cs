/*
 * Drives an AtomicCharacter through keyboard and mouse input. ControlledPlayer puts the character
 * on a floor and adds a main camera 10 units up at the given angles. It then wires an
 * AtomicCharacterController to a keyboard direction, a mouse direction and one KeyboardInputButton
 * per action. The tests hold keys through EngineHost and check movement, facing, capsule height,
 * animator values and the death state.
 */
using Atomic.Extensions;
using Plugins.PhysicEngine;
using Plugins.SystemExt;
using UnityEngine;
using Xunit;

public class AtomicCharacterInputTests : SceneTest
{
    [Fact]
    public void KeysAndMouseMoveTurnSprintCrouchJumpAndAttack()
    {
        AtomicCharacter character = ControlledPlayer(new Vector3(90f, 0f, 0f));
        Animator animator = character.anim.animator;
        EngineHost.SetMousePosition(new Vector3(1500f, 540f, 0f));
        EngineHost.SetKey(KeyCode.W, true);
        EngineHost.Seconds(0.5f);
        // With the camera's yaw at 0, W must carry the character along +z, while the set mouse
        // position must turn it to face +x.
        Assert.True(character.transform.position.z > 1f);
        Assert.True(character.transform.forward.x > 0.9f);

        EngineHost.SetKey(KeyCode.LeftShift, true);
        EngineHost.Seconds(0.5f);
        // Sprint speed settles near 5.3, compared to one decimal.
        Assert.Equal(5.3f, character.core.velocityComponent.velocityHorizontal.Value, 1);

        EngineHost.SetKey(KeyCode.LeftShift, false);
        EngineHost.SetKey(KeyCode.C, true);
        EngineHost.Frame();
        Assert.Equal(1f, character.GetComponent<CapsuleCollider>().height);
        EngineHost.SetKey(KeyCode.C, false);
        // Standing back up takes two frames after C is released.
        EngineHost.Frames(2);
        Assert.Equal(2f, character.GetComponent<CapsuleCollider>().height);

        EngineHost.SetKey(KeyCode.Space, true);
        EngineHost.Seconds(0.2f);
        Assert.True(character.transform.position.y > 0.3f);

        EngineHost.SetKey(KeyCode.Mouse0, true);
        EngineHost.Frame();
        Assert.True(animator.GetBool(AnimatorAPI.AttackTrigger));
        Assert.Equal(1f, animator.GetFloat(AnimatorAPI.WeaponMode));
    }

    [Fact]
    public void CameraYawTurnsTheMoveKeys()
    {
        AtomicCharacter character = ControlledPlayer(new Vector3(60f, 90f, 0f));
        EngineHost.SetKey(KeyCode.W, true);
        EngineHost.Seconds(0.5f);

        // A camera yaw of 90 degrees turns W from +z to +x, leaving z near 0.
        Assert.True(character.transform.position.x > 1f);
        Assert.Equal(0f, character.transform.position.z, 1);
    }

    [Fact]
    public void DeathSwitchesTheKeysOff()
    {
        AtomicCharacter character = ControlledPlayer(new Vector3(90f, 0f, 0f));
        EngineHost.Frame();
        character.InvokeAction("DeathAction");
        EngineHost.SetKey(KeyCode.W, true);
        EngineHost.SetKey(KeyCode.Space, true);
        EngineHost.Seconds(0.5f);

        // After DeathAction, held W and Space must leave the character where it stood and
        // grounded, with the animator on its default death state.
        Assert.Equal(Vector3.zero, character.transform.position.TruncateY());
        Assert.True(character.transform.position.y < 0.1f);
        Assert.Equal(FsmStateEnum.DeathState, character.fsm.GetFsmState());
        Assert.Equal(AnimatorAPI.DefaultDeathState, Host.Get<int>(character.anim.animator, "_stateHash"));
    }

    private static AtomicCharacter ControlledPlayer(Vector3 cameraAngles)
    {
        Level.Floor();
        AtomicCharacter character = WeaponTests.Character();
        character.gameObject.SetActive(true);

        var camera = new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        camera.transform.position = new Vector3(0f, 10f, 0f);
        camera.transform.rotation = Quaternion.Euler(cameraAngles);

        var input = new GameObject("Input");
        // Kept inactive until every field is set, so the controller and input components start
        // fully wired.
        input.SetActive(false);
        var controller = input.AddComponent<AtomicCharacterController>();
        Host.Set(controller, "characterAtomicObject", character);
        Host.Set(controller, "moveDirection", input.AddComponent<KeyboardInputDirection>());
        var mouse = input.AddComponent<MouseInputDirection>();
        // -1 sets every bit of the mask, so the mouse ray may hit any layer.
        Host.Set(mouse, "rayCastLayerMask", (LayerMask)(-1));
        Host.Set(controller, "rotateDirection", mouse);
        foreach (var (button, key) in new[] { ("jump", KeyCode.Space), ("crouch", KeyCode.C), ("walk", KeyCode.Q), ("sprint", KeyCode.LeftShift), ("weaponSelect", KeyCode.Tab), ("weaponAttack", KeyCode.Mouse0) })
        {
            var keyboardButton = input.AddComponent<KeyboardInputButton>();
            Host.Set(keyboardButton, "key", key);
            Host.Set(controller, button, keyboardButton);
        }

        input.SetActive(true);
        return character;
    }
}

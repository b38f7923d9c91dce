/*
 * Walks a character into a trigger pad and checks that it reappears at the linked pad and keeps
 * going, once with the plain teleporter and once with the atomic mechanism. The pads link to each
 * other both ways, so the second check shows that the arrival pad does not send the character
 * straight back.
 */
using Atomic.Extensions;
using PhysicEngine;
using Plugins.PhysicEngine;
using Plugins.PhysicEngine.Env;
using UnityEngine;
using Xunit;

public class TeleportTests : SceneTest
{
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CharacterEnteringAPadAppearsAtTheOtherPadAndStays(bool atomicPads)
    {
        Level.Floor();
        AtomicCharacter character = Level.AtomicPlayer(Vector3.zero);
        // A kinematic rigidbody lets the character's collider raise trigger events on the pads.
        character.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        GameObject near = Pad(3f), far = Pad(20f);
        if (atomicPads)
        {
            Link<AtomicTeleportMechanism>(near, far, "targetAtomicTeleportMechanism");
        }
        else
        {
            Link<Teleporter>(near, far, "TeleportTo");
        }

        near.SetActive(true);
        far.SetActive(true);
        character.GetVariable<Vector3>("MoveDirection").Value = Vector3.forward;
        EngineHost.Seconds(0.7f);
        Assert.InRange(character.transform.position.z, 20f, 21.5f);

        EngineHost.Seconds(1f);
        Assert.InRange(character.transform.position.z, 23f, 25f);
    }

    private static GameObject Pad(float z)
    {
        var pad = new GameObject("Pad");
        pad.SetActive(false);
        pad.transform.position = new Vector3(0f, 0f, z);
        var trigger = pad.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.center = Vector3.up;
        // The box spans two units around a center raised one unit, so the pad at z 3 covers z 2 to
        // 4 and the pad at z 20 covers z 19 to 21.
        trigger.size = new Vector3(2f, 2f, 2f);
        return pad;
    }

    private static void Link<T>(GameObject near, GameObject far, string targetField) where T : MonoBehaviour
    {
        T nearPad = near.AddComponent<T>(), farPad = far.AddComponent<T>();
        Host.Set(nearPad, targetField, farPad);
        Host.Set(farPad, targetField, nearPad);
        if (nearPad is AtomicTeleportMechanism)
        {
            // The atomic mechanism needs an explicit arrival point, and each pad uses its own
            // transform.
            Host.Set(nearPad, "transformTeleportPoint", near.transform);
            Host.Set(farPad, "transformTeleportPoint", far.transform);
        }
    }
}

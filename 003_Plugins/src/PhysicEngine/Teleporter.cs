/*
 * Paired trigger teleporter: a character entering one is moved to the linked Teleporter's pose,
 * and the OnCharacterTeleport callback runs. The destination is flagged so that the character's
 * arrival in its trigger does not send it straight back.
 */
using Plugins.PhysicEngine;
using UnityEngine;

namespace PhysicEngine
{
    public class Teleporter : MonoBehaviour
    {
        public Teleporter TeleportTo;
        
        public UnityEngine.Events.UnityAction<AtomicCharacter> OnCharacterTeleport;

        public bool isBeingTeleportedTo { get; set; }

        void OnTriggerEnter(Collider other)
        {
            if (!isBeingTeleportedTo)
            {
                AtomicCharacter character = other.GetComponent<AtomicCharacter>();

                if (character)
                {
                    character.Motor.SetPositionAndRotation(TeleportTo.transform.position, TeleportTo.transform.rotation, true);

                    if (OnCharacterTeleport != null)
                    {
                        OnCharacterTeleport(character);
                    }

                    // Set after moving the character, so the destination's next trigger entry is
                    // ignored.
                    TeleportTo.isBeingTeleportedTo = true;
                }
            }

            // Cleared on every entry, so the suppression covers exactly one trigger entry, whether
            // or not that entry was a character.
            isBeingTeleportedTo = false;
        }

    }
}

/*
 * Advances the key mechanism to its next key each time the passive interact raises its event. The
 * handler is attached in Awake and detached in OnDestroy, so it keeps reacting while the component
 * is disabled.
 */
using Game.Engine.Interact;
using UnityEngine;

namespace Game.Engine.Interact
{
    [DisallowMultipleComponent]
    public class KeyMechanismPassiveInteractController: MonoBehaviour
    {
        [SerializeField] private KeyMechanism keyMechanism;

        [SerializeField] private PassiveInteract passiveInteract;

        private void Awake()
        {
            passiveInteract.OnPassiveInteract += PassiveInteractOnOnPassiveInteract;
        }

        private void PassiveInteractOnOnPassiveInteract(object sender, PassiveInteractData e)
        {
            keyMechanism.NextKey();
        }

        private void OnDestroy()
        {
            passiveInteract.OnPassiveInteract -= PassiveInteractOnOnPassiveInteract;
        }
    }
}

/*
 * Shows the shadow object while the character is jumping and hides it when the jump ends. It does
 * this by subscribing to the jump component's begin and end events in OnEnable and unsubscribing
 * in OnDisable. Awake caches the Character that RequireComponent guarantees.
 */
using UnityEngine;

namespace Game.Engine.Addons
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(Character))]
    public class CharacterShadow : MonoBehaviour
    {
        [SerializeField] private Transform shadow;

        private Character _character;
        
        private void Awake()
        {
            _character = GetComponent<Character>();
        }

        /// <summary>
        /// Depends on _character from Awake, which Unity calls before the first OnEnable.
        /// </summary>
        private void OnEnable()
        {
            _character.core.jumpComponent.jumpEventBegin.Subscribe(OnJumpEventBegin);
            _character.core.jumpComponent.jumpEventEnd.Subscribe(OnJumpEventEnd);
        }

        private void OnJumpEventEnd()
        {
            shadow.gameObject.SetActive(false);
        }

        private void OnJumpEventBegin()
        {
            shadow.gameObject.SetActive(true);
        }

        private void OnDisable()
        {
            _character.core.jumpComponent.jumpEventBegin.Unsubscribe(OnJumpEventBegin);
            _character.core.jumpComponent.jumpEventEnd.Unsubscribe(OnJumpEventEnd);
        }
    }
}

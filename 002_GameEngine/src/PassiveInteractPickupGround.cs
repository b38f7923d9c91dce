/*
 * Turns a passive interaction into a treasure pickup. When the interaction is of the pickup-ground
 * kind, the object hides itself. If a target is given, it also credits the GameManager and raises
 * onPickuped. The handler is attached only while the component is enabled.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Game.Engine
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(PassiveInteract))]
    public class PassiveInteractPickupGround : MonoBehaviour
    {
        [SerializeField] private UnityEvent onPickuped;
        
        private PassiveInteract _passiveInteract;
        private GameManager _gameManager;

        private void Awake()
        {
            _passiveInteract = GetComponent<PassiveInteract>();
            _gameManager = FindObjectOfType<GameManager>();
        }
        
        private void OnEnable()
        {
            _passiveInteract.OnPassiveInteract += PassiveInteractOnOnPassiveInteract;
        }

        private void PassiveInteractOnOnPassiveInteract(object sender, PassiveInteractData e)
        {
            if (e.interactObjectEnum == InteractObjectEnum.InteractPickupGround)
            {
                // Deactivating runs OnDisable, which removes this handler, so the object can't be
                // picked up again until it is re-enabled.
                transform.gameObject.SetActive(false);
                if (e.target != null)
                {
                    _gameManager.PickupTreasure(e.target);
                    onPickuped?.Invoke();
                }
            }
        }

        private void OnDisable()
        {
            _passiveInteract.OnPassiveInteract -= PassiveInteractOnOnPassiveInteract;
        }
    }
}

/*
 * Activates an AtomicMechanism when the first qualifying collider enters the trigger zone, and
 * deactivates it when the last one leaves, counting qualifying colliders in between. A collider
 * qualifies if its AtomicObject matches one of the configured type names. For TypeActiveInteract
 * objects, when a tag list is set, the object's ActiveInteractTag must also be in that list.
 */
using System;
using Atomic.Elements;
using Atomic.Extensions;
using Atomic.Objects;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Engine
{
    /// <summary>
    /// Базовый механизм при входе в зону вызывается действие ActivateMechanism
    /// </summary>
    [Serializable]
    public sealed class TriggerMechanism : MonoBehaviour
    {
        #region Editor

        [SerializeField]
        private Collider targetTrigger;
        
        [SerializeField]
        private AtomicMechanism atomicMechanism;
        
        [SerializeField]
        private string[] atomicObjectApiTypes;
        
        [SerializeField]
        private string[] activeInteractTags;
        
        [SerializeField]
        private UnityEvent onActivateMechanism;
        
        [SerializeField]
        private UnityEvent onDeactivateMechanism;

        #endregion

        private int _triggerStayCounter;

        private void Awake()
        {
            // Forces the assigned collider to act as a trigger.
            targetTrigger.isTrigger = true;
        }

        private void OnTriggerEnter(Collider other)
        {
            if (RequestColliderInTrigger(other))
            {
                // Only the change from zero to one activates: two characters entering give one
                // activation and a count of 2.
                if (_triggerStayCounter == 0)
                {
                    atomicMechanism.ActivateMechanism();
                    onActivateMechanism?.Invoke();
                }

                _triggerStayCounter++;
            }
        }

        private bool RequestColliderInTrigger(Collider other)
        {
            if (other.TryGetComponent<AtomicObject>(out var atomicObject))
            {
                foreach (var type in atomicObjectApiTypes)
                {
                    if (atomicObject.Is(type))
                    {
                        // Активируемый взаимодействующий объект
                        if (type.Equals("TypeActiveInteract"))
                        {
                            // An empty tag list accepts any TypeActiveInteract object, and so does
                            // an object with no ActiveInteractTag value. Only a tag that is
                            // missing from the list rejects the object.
                            if (activeInteractTags.Length > 0)
                            {
                                if (atomicObject.TryGetValue<string>("ActiveInteractTag", out var tag))
                                {
                                    var index = Array.IndexOf(activeInteractTags, tag.Value);
                                    
                                    if (index < 0)
                                    {
                                        return false;
                                    }    
                                }
                            }
                        }
                        
                        // The first matching type decides the result; later types are not checked.
                        return true;
                    }
                }
            }

            return false;
        }
        
        private void OnTriggerExit(Collider other)
        {
            if (RequestColliderInTrigger(other))
            {
                _triggerStayCounter--;

                // Clamped at zero so that an exit without a counted enter cannot push the count
                // negative and hold back the next activation.
                if (_triggerStayCounter <= 0)
                {
                    _triggerStayCounter = 0;
                    atomicMechanism.DeactivateMechanism();
                    onDeactivateMechanism?.Invoke();
                }
            }
        }
    }
}

/*
 * Relays a PassiveInteract's interactions as int, bool and inverted-bool values. Awake subscribes
 * to its C# OnPassiveInteract event, and OnDestroy unsubscribes. Each interaction raises the
 * inspector UnityEvent and the C# event for each form. passiveInteract must be assigned before
 * Awake.
 */
using System;
using Atomic.Elements;
using Atomic.Extensions;
using Atomic.Objects;
using Plugins.SystemExt;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Engine
{
    [DisallowMultipleComponent]
    public class PassiveInteractObserver : MonoBehaviour, IDisposable
    {
        [SerializeField] private PassiveInteract passiveInteract;
        [SerializeField] private UnityEvent<int> onPassiveInteractAsInt;
        public event EventHandler<int> OnPassiveInteractAsInt;
        
        [SerializeField] private UnityEvent<bool> onPassiveInteractAsBool;
        public event EventHandler<bool> OnPassiveInteractAsBool;
        
        [SerializeField] private UnityEvent<bool> onPassiveInteractAsBoolInverted;
        public event EventHandler<bool> OnPassiveInteractAsBoolInverted;

        private void Compose()
        {
            // Listens to the C# event rather than the UnityEvent, so the source needs no inspector
            // wiring.
            passiveInteract.OnPassiveInteract += PassiveInteractOnPassiveInteract;
        }

        private void PassiveInteractOnPassiveInteract(object sender, PassiveInteractData obj)
        {
            onPassiveInteractAsInt?.Invoke(obj.stateInt);
            // The int and bool events pass on the original sender, which is the PassiveInteract
            // that raised the interaction.
            OnPassiveInteractAsInt?.Invoke(sender, obj.stateInt);
            
            onPassiveInteractAsBool?.Invoke(obj.stateBool);
            OnPassiveInteractAsBool?.Invoke(sender, obj.stateBool);
            
            onPassiveInteractAsBoolInverted?.Invoke(!obj.stateBool);
            OnPassiveInteractAsBoolInverted?.Invoke(this, !obj.stateBool);
        }

        private void Awake()
        {
            Compose();
        }
        
        public void Dispose()
        {
            passiveInteract.OnPassiveInteract -= PassiveInteractOnPassiveInteract;
        }
        
        private void OnDestroy()
        {
            Dispose();
        }
    }
}

/*
 * Exposes an interactable's events to scene wiring and code. Compose sets up the interact
 * component on this transform and relays its interact, enter and exit events. Each interaction is
 * raised in four forms: the full data, its int state, its bool state and the inverted bool. Each
 * form goes both to an inspector UnityEvent and to a C# event with this as sender. Entering and
 * leaving raise the selectable events with true and false.
 */
using System;
using Atomic.Behaviours;
using Atomic.Extensions;
using Atomic.Objects;
using Plugins.SystemExt;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Engine
{
    [DisallowMultipleComponent]
    [Is("TypePassiveInteractable")]
    public class PassiveInteract : AtomicBehaviour, IDisposable
    {
        [Section][SerializeField] private PassiveInteractComponent passiveInteractComponent;
        
        [SerializeField] private UnityEvent<PassiveInteractData> onPassiveInteract;
        public event EventHandler<PassiveInteractData> OnPassiveInteract;
        
        [SerializeField] private UnityEvent<int> onPassiveInteractAsInt;
        public event EventHandler<int> OnPassiveInteractAsInt;
        
        [SerializeField] private UnityEvent<bool> onPassiveInteractAsBool;
        public event EventHandler<bool> OnPassiveInteractAsBool;
        
        [SerializeField] private UnityEvent<bool> onPassiveInteractAsBoolInverted;
        public event EventHandler<bool> OnPassiveInteractAsBoolInverted;

        [SerializeField] private UnityEvent<bool> onSelectable;
        public event EventHandler<bool> OnSelectable;

        public override void Compose()
        {
            base.Compose();
            
            passiveInteractComponent.Compose(transform);
            // Subscribed as a method group, so Dispose can remove this same handler.
            passiveInteractComponent.interactEvent.Subscribe(OnInteractEvent);
            passiveInteractComponent.enterEvent.Subscribe(() =>
            {
                onSelectable?.Invoke(true);
                OnSelectable?.Invoke(this, true);
            });
            passiveInteractComponent.exitEvent.Subscribe(() =>
            {
                onSelectable?.Invoke(false);
                OnSelectable?.Invoke(this, false);
            });
        }

        private void OnInteractEvent(PassiveInteractData obj)
        {
            // For each form the UnityEvent fires before the matching C# event, so inspector
            // listeners run first.
            onPassiveInteract?.Invoke(obj);
            OnPassiveInteract?.Invoke(this, obj);
            
            onPassiveInteractAsInt?.Invoke(obj.stateInt);
            OnPassiveInteractAsInt?.Invoke(this, obj.stateInt);
            
            onPassiveInteractAsBool?.Invoke(obj.stateBool);
            OnPassiveInteractAsBool?.Invoke(this, obj.stateBool);
            
            onPassiveInteractAsBoolInverted?.Invoke(!obj.stateBool);
            OnPassiveInteractAsBoolInverted?.Invoke(this, !obj.stateBool);
        }

        private void Awake()
        {
            Compose();
        }
        
        public void Dispose()
        {
            passiveInteractComponent.interactEvent.Unsubscribe(OnInteractEvent);
            passiveInteractComponent.Dispose();
        }
        
        private void OnDestroy()
        {
            Dispose();
        }
    }
}

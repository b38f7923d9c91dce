/*
 * Composes a life component on Awake. Each enable enables that component, subscribes to health
 * state changes and calls Setup on the health, and each change then relays current health to
 * inspector events as an int and as a string. Disable reverses the enabling and the subscription,
 * and destroy disposes the component.
 */
using Atomic.Behaviours;
using Atomic.Objects;
using AtomicExt.Components;
using UnityEngine;
using UnityEngine.Events;

namespace Plugins.AtomicExt
{
    [DisallowMultipleComponent]
    public sealed class LifeCommon : AtomicBehaviour
    {
        [Section] public LifeComponent lifeComponent;

        [SerializeField] private UnityEvent<int> onHealthChangedAsInt;
        [SerializeField] private UnityEvent<string> onHealthChangedAsString;
        
        public override void Compose()
        {
            lifeComponent.Compose();
            base.Compose();
        }
        

        private void Awake()
        {
            Compose();
        }

        private void OnEnable()
        {
            Enable();
            lifeComponent.Enable();
            lifeComponent.health.OnStateChanged += HealthOnStateChanged;
            // Runs on every enable, not only the first, so re-enabling the object calls Setup
            // again.
            lifeComponent.health.Setup(100, 100);
        }

        private void HealthOnStateChanged()
        {
            onHealthChangedAsInt?.Invoke(lifeComponent.health.currentHealth.Value);
            onHealthChangedAsString?.Invoke(lifeComponent.health.currentHealth.Value.ToString());
        }

        private void OnDisable()
        {
            Disable();
            lifeComponent.Disable();
            // Pairs with the subscription in OnEnable, so repeated enable cycles don't stack
            // handlers.
            lifeComponent.health.OnStateChanged -= HealthOnStateChanged;
        }

        private void OnDestroy() 
        {
            lifeComponent.Dispose();
        }
    }
}

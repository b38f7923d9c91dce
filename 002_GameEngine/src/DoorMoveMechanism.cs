/*
 * Mechanism that drives a DoorMoveComponent on a target transform. Compose wires the door and
 * relays its opened and closed events to inspector UnityEvents before the base Compose runs.
 * Update ticks the door with scaled frame time, and OnDestroy disposes it.
 */
using Atomic.Elements;
using Atomic.Extensions;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Engine
{
    public sealed class DoorMoveMechanism : AtomicMechanism
    {
        [SerializeField] private Transform target;
        
        [SerializeField] private DoorMoveComponent doorMoveComponent;
        
        [SerializeField] private UnityEvent onOpened;
        [SerializeField] private UnityEvent onClosed;

        public override void Compose()
        {
            doorMoveComponent.Compose(target);
            
            doorMoveComponent.openedEvent.Subscribe(() =>
            {
                onOpened?.Invoke();
            });
            
            doorMoveComponent.closedEvent.Subscribe(() =>
            {
                onClosed?.Invoke();
            });
            
            base.Compose();
        }

        private void Update()
        {
            doorMoveComponent.OnUpdate(Time.deltaTime);
        }

        private void OnDestroy()
        {
            doorMoveComponent.Dispose();
        }
        
        /// <summary>
        /// Activate and Deactivate both toggle, so each call starts a move or reverses one,
        /// whatever state the door is in.
        /// </summary>
        public override void ActivateMechanism()
        {
            doorMoveComponent.toggleAction.Invoke();
        }

        public override void DeactivateMechanism()
        {
            doorMoveComponent.toggleAction.Invoke();
        }
    }
}

/*
 * Drives a door rotation through a DoorRotateComponent. Compose hands the component the target
 * transform, Update feeds it the frame time, and OnDestroy disposes it. Activation and
 * deactivation both invoke the same toggle action, so each call flips the door's state rather than
 * setting a fixed open or closed state.
 */
using UnityEngine;

namespace Game.Engine
{
    public sealed class DoorRotateMechanism : AtomicMechanism
    {
        #region Editor

        [SerializeField]
        private Transform target;
        
        [SerializeField]
        private DoorRotateComponent doorRotateComponent;

        #endregion

        public override void Compose()
        {
            doorRotateComponent.Compose(target);
            base.Compose();
        }

        private void Update()
        {
            doorRotateComponent.OnUpdate(Time.deltaTime);
        }

        private void OnDestroy()
        {
            doorRotateComponent.Dispose();
        }

        public override void ActivateMechanism()
        {
            doorRotateComponent.toggleAction.Invoke();
        }

        public override void DeactivateMechanism()
        {
            doorRotateComponent.toggleAction.Invoke();
        }
    }
}

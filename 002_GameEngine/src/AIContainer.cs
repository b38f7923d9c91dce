/*
 * Runs an AIBehaviour from Unity's component lifecycle. Awake calls Compose, and enabling or
 * disabling the component starts or stops the behaviour. Each frame the container's own OnUpdate
 * runs before the behaviour's OnUpdate, both with the same delta time. Gizmo drawing is passed on
 * only while the debug flag is on.
 */
using Atomic.Behaviours;
using UnityEngine;

namespace Game.Engine
{
    public class AIContainer : AtomicBehaviour
    {
        [SerializeField]
        private Plugins.SystemExt.DebugData debugData;

        [SerializeField]
        private AIModule.AIBehaviour aiBehaviour;

        [SerializeField]
        private bool isEnabled = true;

        private void Awake()
        {
            Compose();
        }

        public void SetIsEnabled(bool value)
        {
            isEnabled = value;
        }

        public void SetIsEnabledTrue()
        {
            isEnabled = true;
        }

        public void SetIsEnabledFalse()
        {
            isEnabled = false;
        }

        private void OnEnable()
        {
            aiBehaviour.OnStart();
        }
        
        private void OnDisable()
        {
            aiBehaviour.OnStop();
        }

        private void Update()
        {
            // The flag only gates per-frame updates; OnStart and OnStop still follow the
            // component's enabled state.
            if (isEnabled == false)
            {
                return;
            }

            float deltaTime = Time.deltaTime;
            OnUpdate(deltaTime);
            aiBehaviour.OnUpdate(deltaTime);
        }

        public void OnDrawGizmos()
        {
            if (debugData.isDebugging == false)
            {
                return;
            }

            aiBehaviour.OnGizmos();
        }
    }
}

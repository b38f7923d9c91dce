/*
 * Trigger zone that announces its camera settings when a character enters it. OnTriggerEnter
 * ignores any collider without an AtomicObject marked TypeCharacter. Otherwise it fires the
 * inspector event and the C# event, carrying the object and this dispatcher. The camera manager
 * reads the fields below as the target pitch, step sizes, distance and block flag, and takes this
 * transform's yaw as the target yaw. When debugging is on, gizmos draw the local axes.
 */
using Atomic.Extensions;
using Atomic.Objects;
using Plugins.SystemExt;
using System;
using UnityEngine;
using UnityEngine.Events;
using EventArgs = System.EventArgs;

namespace Game.Engine
{
    [DisallowMultipleComponent]
    public class CinemachineVirtualCameraViewDispatcher : MonoBehaviour
    {
        public DebugData debugData;

        [Space]
        public float eulerAngleVertical = 35;

        [Space]

        public float cameraRotateStep = 1.0f; // градус

        /// <summary>
        /// A value of zero or less makes the manager fall back to its default distance.
        /// </summary>
        public float cameraDistance;

        public float cameraDistanceStep = 1.0f;

        [Space]

        public bool flipRotationMove = false;

        /// <summary>
        /// When set, a character marked TypeControllerBlockable is blocked for the whole camera
        /// move.
        /// </summary>
        [Space]

        public bool characterBlock = false;

        [SerializeField]
        private UnityEvent<EventArgs> onCharacterEnter;

        public event Action<CinemachineVirtualCameraViewStruct> OnTriggerEnterDispatcher;

        private void OnTriggerEnter(Collider other)
        {
            if (!other.TryGetComponent(out AtomicObject atomicObject)) return;
            if (!atomicObject.Is("TypeCharacter")) return;
            onCharacterEnter?.Invoke(EventArgs.Empty);
            OnTriggerEnterDispatcher?.Invoke(new CinemachineVirtualCameraViewStruct()
            {
                atomicObject = atomicObject,
                dispatcher = this,
            });
        }

        private void OnDrawGizmos()
        {
            if (debugData == null) return;
            if (!debugData.isDebugging) return;
            var myTransform = transform;
            var myPosition = myTransform.position;

            Debug.DrawRay(myPosition, myTransform.forward * debugData.debugLength, Color.blue, debugData.debugDuration);
            Debug.DrawRay(myPosition, myTransform.up * debugData.debugLength, Color.green, debugData.debugDuration);
            Debug.DrawRay(myPosition, myTransform.right * debugData.debugLength, Color.red, debugData.debugDuration);
        }
    }
}

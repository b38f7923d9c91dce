/*
 * Connects the view dispatchers under a container, or under this object if no container is set, to
 * the camera manager found in the scene. OnEnable collects the dispatchers and subscribes to each
 * one's trigger event, forwarding the character and dispatcher to the manager. OnDisable removes
 * the same handlers. Dispatchers added after enabling are picked up only on the next enable.
 */
using UnityEngine;

namespace Game.Engine
{
    public class CinemachineVirtualCameraViewProxy : MonoBehaviour
    {
        [SerializeField]
        private Transform viewDispatcherContainer;

        private CinemachineVirtualCameraViewManager manager;

        private CinemachineVirtualCameraViewDispatcher[] dispatchers;

        private void OnEnable()
        {
            // The scene search runs only when no manager is cached yet; later enables reuse the
            // one found.
            if (manager == null)
            {
                manager = FindObjectOfType<CinemachineVirtualCameraViewManager>();
            }

            if (viewDispatcherContainer == null)
            {
                viewDispatcherContainer = transform;
            }

            dispatchers = viewDispatcherContainer.GetComponentsInChildren<CinemachineVirtualCameraViewDispatcher>();

            foreach (var dispatcher in dispatchers)
            {
                dispatcher.OnTriggerEnterDispatcher += DispatcherOnTriggerEnterDispatcher;
            }
        }

        private void DispatcherOnTriggerEnterDispatcher(CinemachineVirtualCameraViewStruct obj)
        {
            manager.RotateMoveCameraIfActive(obj.atomicObject, obj.dispatcher);
        }

        private void OnDisable()
        {
            foreach (var dispatcher in dispatchers)
            {
                dispatcher.OnTriggerEnterDispatcher -= DispatcherOnTriggerEnterDispatcher;
            }
        }
    }
}

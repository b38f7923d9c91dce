// Stand-in for the Unity engine's Cinemachine package: virtual cameras as state holders (no camera is driven).
using UnityEngine;

namespace Cinemachine
{
    public static class CinemachineCore
    {
        public enum Stage
        {
            Body = 0
        }
    }

    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        [SerializeField] private Transform m_Follow;
        [SerializeField] private Transform m_LookAt;

        public Transform Follow
        {
            get => m_Follow;
            set => m_Follow = value;
        }

        public Transform LookAt
        {
            get => m_LookAt;
            set => m_LookAt = value;
        }
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        /// <summary>The pipeline component on the camera's own object (the only stage asked for is Body).</summary>
        public CinemachineComponentBase GetCinemachineComponent(CinemachineCore.Stage stage)
        {
            return GetComponent<CinemachineComponentBase>();
        }
    }

    public class CinemachineFreeLook : CinemachineVirtualCameraBase
    {
    }

    public abstract class CinemachineComponentBase : MonoBehaviour
    {
    }

    public class CinemachineFramingTransposer : CinemachineComponentBase
    {
        public float m_CameraDistance = 10f;
    }
}

/*
 * Aims from a given world point toward the spot under the mouse cursor, found by a raycast from
 * the camera. It returns only the x and z parts of that offset.
 */
using UnityEngine;

namespace Plugins.SystemExt
{
    public sealed class MouseInputDirection : InputDirection
    {
        [SerializeField] private DebugData debugData;
        [SerializeField] private Camera mainCamera;
        [SerializeField] private float rayCastMaxDistance = 100f;
        [SerializeField] private LayerMask rayCastLayerMask;

        private Vector3 _mouseWorldPosition;
        private Vector3 _mouseWorldNormal;

        private void Awake()
        {
            // Inspector value wins; the scene's main camera is only a fallback.
            if (mainCamera == null)
            {
                mainCamera = Camera.main;
            }
        }

        /// <summary>
        /// Without a reference point there is no offset to measure, so this overload yields zero.
        /// </summary>
        public override Vector3 GetDirection()
        {
            return Vector3.zero;
        }

        public override Vector3 GetDirection(Vector3 lookAtPosition)
        {
            // If the ray misses, the last hit is kept and the direction still points at it. Before
            // any hit the position is zero, so the offset is just the negated look-at point.
            if (Physics.Raycast(mainCamera.ScreenPointToRay(Input.mousePosition), out var raycast, rayCastMaxDistance,
                    rayCastLayerMask))
            {
                _mouseWorldPosition = raycast.point;
                _mouseWorldNormal = raycast.normal;
            }

            var offset = _mouseWorldPosition - lookAtPosition;
            if (debugData.isDebugging)
            {
                DebugDrawHelper.DrawCrossNormal(_mouseWorldPosition, _mouseWorldNormal, 1f,
                    debugData.debugColor, debugData.debugDuration);
            }

            // Height is dropped: a hit at (5,2,3) seen from (1,0,1) gives offset (4,2,2), and only
            // 4 and 2 are passed on.
            return VectorHelper.CreateXZ(offset.x, offset.z);
        }
    }
}

/*
 * Fires onTriggered once, when target leaves the box bounded by minPosition and maxPosition,
 * checking each axis every frame. A bound component of zero disables that side's check, and with
 * both vectors zero nothing is checked. Once fired, _isTriggered stays true and the event never
 * fires again.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Game.Engine.Transforms
{
    public class TransformPositionTrigger : MonoBehaviour
    {
        [SerializeField] private Transform target;
        [SerializeField] private Vector3 minPosition;
        [SerializeField] private Vector3 maxPosition;
        [SerializeField] private UnityEvent onTriggered;

        private bool _isTriggered;

        private void Update()
        {
            if (minPosition == Vector3.zero && maxPosition == Vector3.zero) return;

            if (_isTriggered) return;

            var position = target.position;
            
            // && binds tighter than ||, so each side is tested only when its bound is non-zero.
            // For example, maxPosition.y 5 with target y 6 fires, while maxPosition.y 0 skips the
            // upper y test.
            if (position.y > maxPosition.y && maxPosition.y != 0 || position.y < minPosition.y && minPosition.y != 0)
            {
                if (!_isTriggered)
                {
                    _isTriggered = true;
                    onTriggered?.Invoke();
                }
            }
            if (position.x > maxPosition.x && maxPosition.x != 0 || position.x < minPosition.x && minPosition.x != 0)
            {
                if (!_isTriggered)
                {
                    _isTriggered = true;
                    onTriggered?.Invoke();
                }
            }
            if (position.z > maxPosition.z && maxPosition.z != 0 || position.z < minPosition.z && minPosition.z != 0)
            {
                if (!_isTriggered)
                {
                    _isTriggered = true;
                    onTriggered?.Invoke();
                }
            }
        }
    }
}

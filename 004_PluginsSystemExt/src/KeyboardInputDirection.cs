/*
 * Turns held WASD-style keys into a movement vector on the ground plane, with z for forward and
 * back and x for sideways.
 */
using UnityEngine;

namespace Plugins.SystemExt
{
    public sealed class KeyboardInputDirection : InputDirection
    {
        [SerializeField] private KeyCode upButton = KeyCode.W;
        [SerializeField] private KeyCode downButton = KeyCode.S;
        [SerializeField] private KeyCode leftButton = KeyCode.A;
        [SerializeField] private KeyCode rightButton = KeyCode.D;

        public override Vector3 GetDirection()
        {
            var direction = Vector3.zero;
            // Each axis checks its keys as an if/else pair, so when both opposing keys are held
            // the first one wins. Diagonals are not normalized: W plus D gives (1, 0, 1), length
            // about 1.41.
            if (Input.GetKey(upButton))
                direction.z = 1f;
            else if (Input.GetKey(downButton))
                direction.z = -1f;
            if (Input.GetKey(leftButton))
                direction.x = -1f;
            else if (Input.GetKey(rightButton))
                direction.x = 1f;
            return direction;
        }

        /// <summary>
        /// Keys give an absolute direction, so the look-at point is ignored.
        /// </summary>
        public override Vector3 GetDirection(Vector3 lookAtPosition)
        {
            return GetDirection();
        }
    }
}

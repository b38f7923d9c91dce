/*
 * Flies the attached transform like a free camera: each frame, key input moves it in its own local
 * space and mouse movement rotates it, and the speed key multiplies both move and rotate speeds.
 * Roll is cleared after each rotation, so the transform keeps only pitch and yaw.
 */
using UnityEngine;

namespace AssetPacks.Default
{
    [DisallowMultipleComponent]
    public sealed class CinemachineFreeLookCameraFly : MonoBehaviour
    {
        [SerializeField]
        private float rotateSpeed = 500f;

        [SerializeField]
        private float moveSpeed = 8f;
        
        [SerializeField]
        private float speedMultiplier = 2f;

        [SerializeField]
        private KeyCode upButton = KeyCode.W;

        [SerializeField]
        private KeyCode downButton = KeyCode.S;

        [SerializeField]
        private KeyCode leftButton = KeyCode.A;

        [SerializeField]
        private KeyCode rightButton = KeyCode.D;
        
        [SerializeField]
        private KeyCode speedButton = KeyCode.LeftShift;

        private float _rotateSpeedCurrent;

        private float _moveSpeedCurrent;
        
        /// <summary>
        /// When both keys of a pair are held, the up key wins over the down key and the left key
        /// over the right, so each axis is -1, 0 or 1.
        /// </summary>
        public Vector3 GetDirection()
        {
            Vector3 direction = Vector3.zero;

            if (Input.GetKey(upButton))
            {
                direction.z = 1f;
            }
            else if (Input.GetKey(downButton))
            {
                direction.z = -1f;
            }

            if (Input.GetKey(leftButton))
            {
                direction.x = -1f;
            }
            else if (Input.GetKey(rightButton))
            {
                direction.x = 1f;
            }

            return direction;
        }

        private void Update()
        {
            float deltaTime = Time.deltaTime;
            UpdateMovement(deltaTime);
            UpdateRotation(deltaTime);
        }

        private float GetMoveSpeed()
        {
            if (Input.GetKey(speedButton))
            {
                return moveSpeed * speedMultiplier;
            }

            return moveSpeed;
        }
        
        private float GetRotateSpeed()
        {
            if (Input.GetKey(speedButton))
            {
                return rotateSpeed * speedMultiplier;
            }

            return rotateSpeed;
        }

        private void UpdateMovement(float deltaTime)
        {
            // Example: moveSpeed 8 with the speed key held (multiplier 2) and deltaTime 0.02 moves
            // 0.32 units along the pressed local axis.
            transform.Translate(GetDirection() * GetMoveSpeed() * deltaTime);
        }

        private void UpdateRotation(float deltaTime)
        {
            float rotateHorizontal = Input.GetAxis("Mouse X");
            float rotateVertical = Input.GetAxis("Mouse Y");

            // Mouse Y is negated so that moving the mouse up pitches the view up, since a positive
            // X rotation tilts it down. Example: Mouse X 0.1, rotateSpeed 500 and deltaTime 0.02
            // give a 1 degree yaw.
            Vector3 rotation = new Vector3 (-rotateVertical, rotateHorizontal, 0);

            rotation *= GetRotateSpeed();
            rotation *= deltaTime;

            // Rotating in local space with pitch and yaw together slowly builds up roll, which the
            // following lines strip off.
            transform.Rotate(rotation);
            
            // Избежание наклона камеры по оси Z.
            Vector3 eulerAngles = transform.rotation.eulerAngles;
            
            transform.rotation = Quaternion.Euler(eulerAngles .x,eulerAngles .y , 0);
        }
    }
}

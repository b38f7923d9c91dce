/*
 * Drives a Rigidbody directly from keyboard input. Every Update it sets the horizontal velocity
 * from the input direction, applies an upward impulse on a jump press and advances rotation.
 */
using Plugins.SystemExt;
using UnityEngine;

namespace Game.Engine
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(Rigidbody))]
    [RequireComponent(typeof(CapsuleCollider))]
    public class CharacterRigidBodyController : MonoBehaviour
    {
        [SerializeField] private float baseSpeed = 5f;
        [SerializeField] private float baseJumpForce = 5f;
        [SerializeField] private Rigidbody rigidBody;
        [SerializeField] private KeyboardInputDirection keyboardInputDirection;
        [SerializeField] private KeyboardInputButton keyboardInputButtonJump;
        [SerializeField] private RotateComponent rotateComponent;
        
        private void Awake()
        {
            // Rotation is composed on this object's own transform, so it turns the same body whose
            // facing the velocity below is computed against.
            rotateComponent.Compose(transform);
        }

        private void Update()
        {
            var dir = keyboardInputDirection.GetDirection();
            // Input is turned from local into world space; with input (0,0,1), a body facing world
            // +X and baseSpeed 5, vel is (5,0,0).
            var vel = transform.TransformDirection(dir) * baseSpeed;
            // The body's own vertical velocity is kept, so gravity and jump impulses aren't
            // overwritten each frame.
            rigidBody.velocity = new Vector3(vel.x, rigidBody.velocity.y, vel.z);

            if (keyboardInputButtonJump.GetPressDown())
            {
                // An impulse adds force divided by mass to the velocity at once; for example 5 on
                // a mass of 1 gives 5 units per second upward.
                rigidBody.AddForce(Vector3.up * baseJumpForce, ForceMode.Impulse);
            }

            rotateComponent.OnUpdate(Time.deltaTime);
        }
        


        private void FixedUpdate()
        {
            
        }

        private void LateUpdate()
        {
        }

        private void OnCollisionEnter(Collision other)
        {
        }
        
        private void OnTriggerEnter(Collider other)
        {
        }

        private void OnControllerColliderHit(ControllerColliderHit hit)
        {
        }
    }
}

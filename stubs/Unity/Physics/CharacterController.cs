// Stand-in for the Unity engine: CharacterController, an upright capsule moved by Move with collide-and-slide.
namespace UnityEngine
{
    /// <summary>What a CharacterController.Move ran into; handed to OnControllerColliderHit.</summary>
    public class ControllerColliderHit
    {
        internal ControllerColliderHit(Collider collider, Vector3 point, Vector3 normal)
        {
            this.collider = collider;
            this.point = point;
            this.normal = normal;
        }

        public Collider collider { get; }

        public Vector3 point { get; }

        public Vector3 normal { get; }
    }

    public class CharacterController : Collider
    {
        // The gap Move keeps to what it stops against.
        private const float Skin = 1e-3f;

        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;
        [SerializeField] private float m_Height = 2f;

        public Vector3 center
        {
            get => m_Center;
            set => m_Center = value;
        }

        public float radius
        {
            get => m_Radius;
            set => m_Radius = value;
        }

        public float height
        {
            get => m_Height;
            set => m_Height = value;
        }

        internal override Shape shape
        {
            get
            {
                Vector3 center = transform.TransformPoint(m_Center);
                Vector3 offset = Vector3.up * System.Math.Max(0f, m_Height * 0.5f - m_Radius);
                return Shape.Capsule(center - offset, center + offset, m_Radius);
            }
        }

        /// <summary>
        /// Moves by motion, stopping at solid colliders (not triggers, not its own GameObject's) and sliding along them, up
        /// to four times; each stop sends OnControllerColliderHit to this GameObject.
        /// </summary>
        public void Move(Vector3 motion)
        {
            for (int i = 0; i < 4 && motion.sqrMagnitude > 1e-12f; i++)
            {
                float length = motion.magnitude;
                Vector3 direction = motion / length;
                if (!PhysicsWorld.Sweep(this, direction, length + Skin, out RaycastHit hit) || hit.distance - Skin >= length)
                {
                    transform.position += motion;
                    break;
                }

                float travel = System.Math.Max(0f, hit.distance - Skin);
                transform.position += direction * travel;
                Messages.SendToObject(gameObject, "OnControllerColliderHit", new ControllerColliderHit(hit.collider, hit.point, hit.normal));
                motion = direction * (length - travel);
                if (hit.normal.y > 0.5f)
                {
                    // Ground: the rest of the fall is spent, so the controller stands on slopes without sliding down.
                    motion.y = System.Math.Max(0f, motion.y);
                }

                motion -= hit.normal * Vector3.Dot(motion, hit.normal);
            }
        }
    }
}

// Stand-in for the Unity engine: Rigidbody, a body the physics step moves under gravity and forces (no rotation).
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    public class Rigidbody : Component
    {
        [SerializeField] private float m_Mass = 1f;
        [SerializeField] private bool m_UseGravity = true;
        [SerializeField] private bool m_IsKinematic;

        private Vector3 m_Velocity;
        private Vector3 m_VelocityChange;
        private Vector3 m_Acceleration;

        public Vector3 velocity
        {
            get => m_Velocity;
            set => m_Velocity = value;
        }

        public bool useGravity
        {
            get => m_UseGravity;
            set => m_UseGravity = value;
        }

        /// <summary>A kinematic body is moved only by its transform: no gravity, forces or collisions.</summary>
        public bool isKinematic
        {
            get => m_IsKinematic;
            set => m_IsKinematic = value;
        }

        /// <summary>Applied at the next physics step: Force and Acceleration over the step, Impulse and VelocityChange at once.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force:
                    m_Acceleration += force / m_Mass;
                    break;
                case ForceMode.Acceleration:
                    m_Acceleration += force;
                    break;
                case ForceMode.Impulse:
                    m_VelocityChange += force / m_Mass;
                    break;
                default:
                    m_VelocityChange += force;
                    break;
            }
        }

        /// <summary>A Force away from the explosion, falling off linearly to nothing at the radius (0: no falloff).</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            float distance = away.magnitude;
            if (explosionRadius > 0f && distance >= explosionRadius)
            {
                return;
            }

            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            AddForce(away.normalized * (explosionForce * falloff));
        }

        /// <summary>The velocity for this step: pending forces and gravity applied, then cleared.</summary>
        internal Vector3 Integrate(float deltaTime)
        {
            Vector3 acceleration = m_Acceleration + (m_UseGravity ? Physics.gravity : Vector3.zero);
            m_Velocity += m_VelocityChange + acceleration * deltaTime;
            m_VelocityChange = Vector3.zero;
            m_Acceleration = Vector3.zero;
            return m_Velocity;
        }
    }
}

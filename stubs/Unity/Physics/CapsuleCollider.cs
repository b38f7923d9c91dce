// Stand-in for the Unity engine: CapsuleCollider along its local Y axis.
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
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

        /// <summary>The whole length, caps included.</summary>
        public float height
        {
            get => m_Height;
            set => m_Height = value;
        }

        internal override Shape shape
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                float radius = m_Radius * MaxAbs(scale.x, scale.z);
                float half = System.Math.Max(0f, m_Height * System.Math.Abs(scale.y) * 0.5f - radius);
                Vector3 center = transform.TransformPoint(m_Center);
                // Unity's direction property can lay the axis along X, Y or Z; this stub always
                // uses local Y.
                Vector3 offset = transform.rotation * Vector3.up * half;
                return Shape.Capsule(center - offset, center + offset, radius);
            }
        }
    }
}

// Stand-in for the Unity engine: CapsuleCollider along a local axis (direction 0 = X, 1 = Y, 2 = Z).
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;
        [SerializeField] private float m_Height = 2f;
        [SerializeField] private int m_Direction = 1;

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

        public int direction
        {
            get => m_Direction;
            set => m_Direction = value;
        }

        internal override Shape shape
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 axis = m_Direction == 0 ? Vector3.right : m_Direction == 2 ? Vector3.forward : Vector3.up;
                float along = System.Math.Abs(m_Direction == 0 ? scale.x : m_Direction == 2 ? scale.z : scale.y);
                float across = m_Direction == 0 ? MaxAbs(scale.y, scale.z) : m_Direction == 2 ? MaxAbs(scale.x, scale.y) : MaxAbs(scale.x, scale.z);
                float radius = m_Radius * across;
                float half = System.Math.Max(0f, m_Height * along * 0.5f - radius);
                Vector3 center = transform.TransformPoint(m_Center);
                Vector3 offset = transform.rotation * axis * half;
                return Shape.Capsule(center - offset, center + offset, radius);
            }
        }
    }
}

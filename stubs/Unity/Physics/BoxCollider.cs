// Stand-in for the Unity engine: BoxCollider, an oriented box scaled with its transform.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get => m_Center;
            set => m_Center = value;
        }

        public Vector3 size
        {
            get => m_Size;
            set => m_Size = value;
        }

        internal override Shape shape
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                var half = new Vector3(m_Size.x * scale.x, m_Size.y * scale.y, m_Size.z * scale.z) * 0.5f;
                half = new Vector3(System.Math.Abs(half.x), System.Math.Abs(half.y), System.Math.Abs(half.z));
                return Shape.OrientedBox(transform.TransformPoint(m_Center), transform.rotation, half);
            }
        }
    }
}

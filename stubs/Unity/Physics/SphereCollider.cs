// Stand-in for the Unity engine: SphereCollider, scaled by the largest axis of its transform's scale.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        [SerializeField] private float m_Radius = 0.5f;

        public float radius
        {
            get => m_Radius;
            set => m_Radius = value;
        }

        internal override Shape shape
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                float factor = MaxAbs(scale.x, MaxAbs(scale.y, scale.z));
                return Shape.Sphere(transform.position, m_Radius * factor);
            }
        }
    }
}

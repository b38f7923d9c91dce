// Stand-in for the Unity engine: Collider, the base of the shapes the physics queries and steps see.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        private static int s_Count;

        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;
        [SerializeField] private PhysicMaterial m_Material;

        private PhysicMaterial m_Instance;

        // Orders the two colliders of a touching pair.
        internal readonly int id = ++s_Count;

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

        public bool isTrigger
        {
            get => m_IsTrigger;
            set => m_IsTrigger = value;
        }

        /// <summary>The Rigidbody on this GameObject or the nearest parent that has one, or null.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform current = transform; current != null; current = current.parent)
                {
                    if (current.gameObject.TryGetComponent(out Rigidbody body))
                    {
                        return body;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// As in Unity, reading gives this collider's own copy of its material, named "&lt;name&gt; (Instance)", made on the first
        /// read after a material was assigned and the same on later reads; setting assigns the material as it is.
        /// </summary>
        public PhysicMaterial material
        {
            get
            {
                if (m_Material != null && m_Material != m_Instance)
                {
                    m_Instance = new PhysicMaterial(m_Material.name + " (Instance)");
                    m_Material = m_Instance;
                }

                return m_Material;
            }
            set => m_Material = value;
        }

        /// <summary>The material as assigned (the copy once material was read), shared and not copied.</summary>
        public PhysicMaterial sharedMaterial => m_Material;

        /// <summary>Enabled, on an active scene object, not destroyed: the physics sees it.</summary>
        internal bool isLive => m_Enabled && !destroyed && gameObject.activeInHierarchy && gameObject.isLive;

        internal abstract Shape shape { get; }

        internal static float MaxAbs(float a, float b)
        {
            return System.Math.Max(System.Math.Abs(a), System.Math.Abs(b));
        }
    }
}

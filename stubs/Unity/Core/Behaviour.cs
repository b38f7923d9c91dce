// Stand-in for the Unity engine: Behaviour, a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        /// <summary>Turning a MonoBehaviour on or off on an active object sends it OnEnable or OnDisable.</summary>
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }

                m_Enabled = value;
                if (this is MonoBehaviour behaviour)
                {
                    Scene.Sync(behaviour);
                }
            }
        }
    }
}

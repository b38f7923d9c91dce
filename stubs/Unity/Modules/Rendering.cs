// Stand-in for the Unity engine: renderers, materials, sprites and lights (state holders, nothing is drawn).
using System;

namespace UnityEngine
{
    public class SkinnedMeshRenderer : Component
    {
        [SerializeField] private Material m_Material;

        [NonSerialized] private Material _instance;

        /// <summary>
        /// As in Unity, reading gives this renderer's own copy of its material ("name (Instance)"), made on the first
        /// read after another material was assigned; setting assigns the material as it is.
        /// </summary>
        public Material material
        {
            get
            {
                if (m_Material != null && m_Material != _instance)
                {
                    _instance = new Material { name = m_Material.name + " (Instance)" };
                    m_Material = _instance;
                }

                return m_Material;
            }
            set => m_Material = value;
        }
    }

    public class Material : Object
    {
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class Light : Behaviour
    {
        [SerializeField] private float m_Intensity = 1f;

        public float intensity
        {
            get => m_Intensity;
            set => m_Intensity = value;
        }
    }
}

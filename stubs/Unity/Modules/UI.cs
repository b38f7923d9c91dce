// Stand-in for the Unity engine: UI graphics and layout groups (state holders, nothing is drawn or laid out).
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public Color color
        {
            get => m_Color;
            set => m_Color = value;
        }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : MonoBehaviour
    {
    }
}

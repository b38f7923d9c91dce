// Stand-in for the Unity engine's TextMeshPro package: text components as state holders (nothing is drawn).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        [SerializeField] private string m_text;

        public string text
        {
            get => m_text;
            set => m_text = value;
        }
    }
}

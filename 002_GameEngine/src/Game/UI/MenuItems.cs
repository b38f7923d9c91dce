/*
 * Looks up the layout group on its own GameObject once in Awake and returns that cached reference;
 * it is null before Awake or when none is attached.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public sealed class MenuItems : MonoBehaviour
    {
        private HorizontalOrVerticalLayoutGroup _layoutGroup;

        private void Awake()
        {
            _layoutGroup = GetComponent<HorizontalOrVerticalLayoutGroup>();
        }

        public HorizontalOrVerticalLayoutGroup GetLayoutGroup()
        {
            return _layoutGroup;
        }
    }
}

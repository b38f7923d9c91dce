/*
 * Represents a single menu entry that switches between its normal and selected images. It reports
 * pointer clicks and hovers through events that carry the index set by SetMenuIndex; that index
 * stays 0 until the call.
 */
using System;
using Game.Engine;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.UI
{
    public sealed class MenuItem : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler
    {
        public Image itemImage;
        
        public Image selectedItemImage;

        public TextMeshProUGUI titleText;

        private int _menuIndex;

        public event EventHandler<ValueIntEventArgs> MenuItemPointerClickHandler;

        public event EventHandler<ValueIntEventArgs> MenuItemPointerEnterHandler;

        public void SetMenuIndex(int value)
        {
            _menuIndex = value;
        }

        public void SetSelected(bool value)
        {
            // Exactly one of the two images is active at a time, the selected one when value is
            // true.
            itemImage.gameObject.SetActive(!value);
            selectedItemImage.gameObject.SetActive(value);
        }
        
        public void OnPointerClick(PointerEventData eventData)
        {
            MenuItemPointerClickHandler?.Invoke(this, new ValueIntEventArgs() { ValueInt = _menuIndex });
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            MenuItemPointerEnterHandler?.Invoke(this, new ValueIntEventArgs() { ValueInt = _menuIndex });
        }
    }
}

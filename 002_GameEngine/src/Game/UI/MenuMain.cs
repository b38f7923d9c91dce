/*
 * Builds a menu at startup from the serialized entry array, instantiating and styling one MenuItem
 * per entry under the container, then selects the first item. Hovering an item moves the selection
 * to it. Clicking runs that entry's own onClick event and then onClickAsMenuKey with the entry's
 * menuKey. Each item reports its array position, which both handlers use to index the entry array.
 */
using System;
using Game.Engine;
using UnityEngine;

namespace Game.UI
{
    public sealed class MenuMain : MonoBehaviour
    {
        [SerializeField]
        private Color menuTextColor = Color.black;

        [SerializeField]
        private Color menuItemColor = Color.white;
        
        [SerializeField]
        private Color menuSelectedItemColor = Color.red;

        [SerializeField]
        private MenuItems containerMenuItems;

        [SerializeField]
        private MenuItem menuItemPrefab;

        [SerializeField]
        private MenuItemStruct[] menuItemArray;

        public StringUnityEvent onClickAsMenuKey;

        private MenuItem[] menuItems;
        
        private void Awake()
        {
            for (int i = 0; i < menuItemArray.Length; i++)
            {
                MenuItem menuItem = Instantiate(menuItemPrefab, containerMenuItems.transform) ;
                menuItem.SetMenuIndex(i);

                // A sprite is replaced only when the entry has one assigned, otherwise the
                // prefab's sprite stays; colors are applied either way.
                if (menuItemArray[i].item)
                {
                    menuItem.itemImage.sprite = menuItemArray[i].item;
                }
                menuItem.itemImage.color = menuItemColor;

                if (menuItemArray[i].selectedItem)
                {
                    menuItem.selectedItemImage.sprite = menuItemArray[i].selectedItem;
                }
                menuItem.selectedItemImage.color = menuSelectedItemColor;

                menuItem.titleText.text = menuItemArray[i].menuTitle;
                menuItem.titleText.color = menuTextColor;
                
                menuItem.MenuItemPointerEnterHandler += ItemOnMenuItemPointerEnterHandler;
                menuItem.MenuItemPointerClickHandler += ItemOnMenuItemPointerClickHandler;
            }

            // The selection list is gathered from the container's MenuItem children rather than
            // from the loop, and a selection is set only when at least one is found.
            menuItems = containerMenuItems.GetComponentsInChildren<MenuItem>();

            if (menuItems.Length > 0)
            {
                SetSelectedMenuIndex(0);
            }
        }

        private void ItemOnMenuItemPointerClickHandler(object sender, ValueIntEventArgs e)
        {
            menuItemArray[e.ValueInt].onClick?.Invoke(EventArgs.Empty);
            onClickAsMenuKey?.Invoke(menuItemArray[e.ValueInt].menuKey);
        }

        private void SetSelectedMenuIndex(int menuIndex)
        {
            for (int i = 0; i < menuItems.Length; i++)
            {
                // Every item is visited, so the previously selected one switches back to its
                // normal image.
                menuItems[i].SetSelected(i == menuIndex);
            }
        }

        private void ItemOnMenuItemPointerEnterHandler(object sender, ValueIntEventArgs e)
        {
            SetSelectedMenuIndex(e.ValueInt);
        }

        [Serializable]
        public struct MenuItemStruct
        {
            public string menuKey;
            public string menuTitle;
            public Sprite item;
            public Sprite selectedItem;
            public EmptyUnityEvent onClick;
        }
    }
}

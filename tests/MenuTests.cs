/*
 * Builds a MenuMain from two entries, activates it so it fills the MenuItems container with copies
 * of an item template made in code, then drives hover and click through the UI handler interfaces.
 * The checks cover titles, the sprite fallback, which item shows its highlight, and the order in
 * which the two click events fire.
 */
using System.Collections.Generic;
using Game.Engine;
using Game.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void HoverSelectsAnItemAndAClickRaisesItsEventAndKey()
    {
        // Two distinct sprites let Assert.Same tell the template's sprite apart from an entry's
        // own sprite.
        var prefabSprite = new Sprite();
        var playSprite = new Sprite();
        var clicks = new List<string>();
        var entries = new MenuMain.MenuItemStruct[2];
        for (int i = 0; i < entries.Length; i++)
        {
            string key = i == 0 ? "play" : "quit";
            entries[i] = new MenuMain.MenuItemStruct { menuKey = key, menuTitle = key.ToUpper(), onClick = new EmptyUnityEvent() };
            // key is declared inside the loop, so each listener captures its own key rather than
            // the last one.
            entries[i].onClick.AddListener(_ => clicks.Add("onClick " + key));
        }
        // Only the first entry gets a sprite; the second stays null, so it keeps the template
        // sprite checked below.
        entries[0].item = playSprite;

        var container = new GameObject("Items").AddComponent<MenuItems>();
        var menu = new GameObject("Menu");
        // The object stays inactive while fields are set, because Unity runs Awake and OnEnable of
        // components added to an inactive object only on activation, and activation is what builds
        // the items.
        menu.SetActive(false);
        var menuMain = menu.AddComponent<MenuMain>();
        Host.Set(menuMain, "containerMenuItems", container);
        Host.Set(menuMain, "menuItemPrefab", ItemPrefab(prefabSprite));
        Host.Set(menuMain, "menuItemArray", entries);
        menuMain.onClickAsMenuKey.AddListener(key => clicks.Add("key " + key));
        menu.SetActive(true);

        MenuItem[] items = container.GetComponentsInChildren<MenuItem>();
        Assert.Equal(new[] { "PLAY", "QUIT" }, new[] { items[0].titleText.text, items[1].titleText.text });
        Assert.Same(playSprite, items[0].itemImage.sprite);
        Assert.Same(prefabSprite, items[1].itemImage.sprite);
        Assert.Equal(Color.red, items[1].selectedItemImage.color);
        // Right after building, only the first item shows its highlight image.
        Assert.True(items[0].selectedItemImage.gameObject.activeSelf);
        Assert.False(items[1].selectedItemImage.gameObject.activeSelf);

        ((IPointerEnterHandler)items[1]).OnPointerEnter(new PointerEventData());
        // Hovering the second item swaps them: per item, the highlight and the plain image toggle
        // as a pair, so exactly one of them is visible.
        Assert.False(items[0].selectedItemImage.gameObject.activeSelf);
        Assert.True(items[0].itemImage.gameObject.activeSelf);
        Assert.True(items[1].selectedItemImage.gameObject.activeSelf);
        Assert.False(items[1].itemImage.gameObject.activeSelf);

        ((IPointerClickHandler)items[1]).OnPointerClick(new PointerEventData());
        // The entry's own onClick fires before the menu-wide key event.
        Assert.Equal(new[] { "onClick quit", "key quit" }, clicks);
    }

    /// <summary>
    /// Builds the item template in code: a root holding children named Item, SelectedItem and
    /// Title, with the given sprite on the item image.
    /// </summary>
    private static MenuItem ItemPrefab(Sprite sprite)
    {
        var prefab = EngineHost.Prefab("MenuItem");
        var item = prefab.AddComponent<MenuItem>();
        item.itemImage = Child<Image>(prefab, "Item");
        item.itemImage.sprite = sprite;
        item.selectedItemImage = Child<Image>(prefab, "SelectedItem");
        item.titleText = Child<TextMeshProUGUI>(prefab, "Title");
        return item;
    }

    /// <summary>
    /// Creates a child named name under parent and returns the T added to it.
    /// </summary>
    private static T Child<T>(GameObject parent, string name) where T : Component
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child.AddComponent<T>();
    }
}

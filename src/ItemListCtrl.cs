using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;

/// <summary>
/// A garage list of paints, wheels or boards: one ItemBuyButton per item under this object, named
/// after the item's key. A click on an unlocked item posts notificationName ("ChangeColor",
/// "ChangeWheel" or "ChangeBoard") with the button as sender. A list whose items do not change
/// with the bus is made from itemKeys at start.
/// </summary>
public class ItemListCtrl : MonoBehaviour
{
    public string notificationName = "ChangeColor";

    public List<string> itemKeys = new List<string>();

    public List<ItemBuyButton> buttons = new List<ItemBuyButton>();

    void Start()
    {
        if (itemKeys.Count > 0 && buttons.Count == 0)
        {
            // Main loads the data file on first use.
            Main.Sington();
            List<GDECarColorData> items = new List<GDECarColorData>();
            for (int i = 0; i < itemKeys.Count; i++)
            {
                GDECarColorData item;
                if (GDEDataManager.DataDictionary.TryGetCustom(itemKeys[i], out item))
                {
                    items.Add(item);
                }
            }
            CreatList(items);
        }
    }

    public void CreatList(List<GDECarColorData> items)
    {
        // Old buttons are hidden at once, so a lookup by name before the end of the frame finds
        // only the new ones.
        for (int i = 0; i < buttons.Count; i++)
        {
            if (null != buttons[i])
            {
                buttons[i].gameObject.SetActive(false);
                Destroy(buttons[i].gameObject);
            }
        }
        buttons.Clear();

        if (null == items)
            return;

        for (int i = 0; i < items.Count; i++)
        {
            GameObject buttonObject = new GameObject(items[i].Key);
            buttonObject.transform.SetParent(transform, false);
            ItemBuyButton button = buttonObject.AddComponent<ItemBuyButton>();
            button.Init(this, items[i]);
            buttons.Add(button);
        }
    }

    /// <summary>
    /// Marks the button of the given item key and unmarks the others.
    /// </summary>
    public void FreshSelect(string key)
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            if (null != buttons[i])
            {
                buttons[i].SetSelect(null != buttons[i].data && buttons[i].data.Key == key);
            }
        }
    }
}

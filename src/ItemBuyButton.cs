using UnityEngine;
using GameDataEditor;

/// <summary>
/// One item of an ItemListCtrl. A click on an unlocked item posts the list's notification with
/// this button as sender; a locked item is unlocked by buying the bus with real money, so a click
/// on it shakes the unlock buttons instead.
/// </summary>
public class ItemBuyButton : MonoBehaviour
{
    public GDECarColorData data;

    public ItemListCtrl list;

    public bool isSelect;

    public void Init(ItemListCtrl list, GDECarColorData data)
    {
        this.list = list;
        this.data = data;
        SetSelect(false);
    }

    public void SetSelect(bool select)
    {
        isSelect = select;
    }

    public void OnClick()
    {
        if (null == data || null == list)
            return;

        if (data.isunlcok)
        {
            NotificationCenter.DefaultCenter.PostNotification(this, list.notificationName);
            list.FreshSelect(data.Key);
        }
        else
        {
            MessageBox.ShowTip("This item is locked!");
            if (null != Garage.instanse)
            {
                Garage.instanse.ShakeUnlockButtons();
            }
        }
    }
}

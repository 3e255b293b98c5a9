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

    public GameObject selectMark;
    public GameObject lockMark;

    public bool isSelect;

    public void Init(ItemListCtrl list, GDECarColorData data)
    {
        this.list = list;
        this.data = data;
        SetSelect(false);
        FreshLock();
    }

    public void SetSelect(bool select)
    {
        isSelect = select;
        if (null != selectMark)
        {
            selectMark.SetActive(select);
        }
    }

    void FreshLock()
    {
        if (null != lockMark)
        {
            lockMark.SetActive(null != data && !data.isunlcok);
        }
    }

    public void OnClick()
    {
        if (null == data || null == list)
            return;

        // The lock may have been lifted by a purchase since the list was made.
        FreshLock();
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

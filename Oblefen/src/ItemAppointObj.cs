/*
 * Shows one selectable item icon in the appoint item grid. Create loads the prefab and records the
 * item id and click callback, then loads the icon from the item record. Start routes background
 * clicks to the callback. Select and CancelSelect swap the background sprite to show or clear the
 * highlight.
 */
using GameData = TELRELIN.GameData;
using UnityEngine;

public class ItemAppointObj : GeneralWnd<ItemAppointObj>
{
    public delegate void ClickItem(ItemAppointObj ItemAppointObj);

    public ItemAppointObj.ClickItem m_ClickItem;
    public uint m_ItemID;
    public UISprite m_Bg;
    public UISprite m_Icon;

    // Use this for initialization
    void Start()
    {
        // The click handler is attached in Start, so it comes after Create has stored the
        // callback.
        UIEventListener.Get(m_Bg.gameObject).onClick = ClickItemObj;
    }

    public static ItemAppointObj Create(Transform Parent, Vector3 Pos, uint ItemData, ItemAppointObj.ClickItem ClickItem)
    {
        ItemAppointObj wnd = GData.dataLoadManager.LoadObject("ItemAppointObj", "ResGUI/ItemWnd/").GetComponent<ItemAppointObj>();
        wnd.transform.parent = Parent;
        wnd.transform.localPosition = Pos;
        wnd.m_ClickItem = ClickItem;
        wnd.m_ItemID = ItemData;
        // The object is named after the item id, so 5012 gives "5012". The grid sorts its children
        // by these names.
        wnd.name = ItemData.ToString();
        NGUITools.SetActive(wnd.gameObject, true);

        var itemData = GameData._ITEMDATA_.GetData(ItemData);

        wnd.m_Icon.LoadAndSetIconExbyItemIcon(itemData.pIcon, itemData.pPath);

        return wnd;
    }

    void ClickItemObj(GameObject Obj)
    {
        if (m_ClickItem != null)
            m_ClickItem(this);
    }

    public void Select()
    {
        m_Bg.spriteName = "bg_item_icon_p";
    }

    public void CancelSelect()
    {
        m_Bg.spriteName = "bg_item_icon";
    }
}

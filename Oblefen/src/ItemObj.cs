using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// One owned item stack as an icon with its count. It keeps how many of the stack are picked
/// (SelectNum) for windows that spend items.
/// </summary>
public class ItemObj : MonoBehaviour
{
    public delegate void ClickItem(ItemObj ItemObj);

    public UISprite m_Bg;
    public UISprite m_Icon;
    public UILabel m_ItemNum;
    public UILabel m_SelectNum;
    public DB_ITEM_DATA m_ItemDBData;
    public _ITEMDATA_ m_ItemData;
    public ClickItem m_ClickItem;
    public ClickItem m_PressItem;

    private int m_nSelectNum;

    /// <summary>
    /// pressItem, when given, is called as the icon is pressed down, before the click.
    /// </summary>
    public static ItemObj Create(Transform Parent, Vector3 Pos, DB_ITEM_DATA ItemDBData, ClickItem clickItem, ClickItem pressItem)
    {
        ItemObj obj = GData.dataLoadManager.LoadObject("ItemObj", "ResGUI/ItemWnd/").GetComponent<ItemObj>();
        obj.transform.parent = Parent;
        obj.transform.localPosition = Pos;
        obj.m_ItemDBData = ItemDBData;
        obj.m_ItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(ItemDBData.uXID);
        obj.m_ClickItem = clickItem;
        obj.m_PressItem = pressItem;
        obj.name = ItemDBData.lUniqID.ToString();
        NGUITools.SetActive(obj.gameObject, true);

        obj.m_Icon.LoadAndSetIconExbyItemIcon(obj.m_ItemData.pIcon, obj.m_ItemData.pPath);
        obj.m_ItemNum.text = ItemDBData.uNum.ToString();
        obj.SelectNum(0);
        UIEventListener.Get(obj.m_Bg.gameObject).onClick = obj.ClickItemObj;
        UIEventListener.Get(obj.m_Bg.gameObject).onPress = obj.PressItemObj;
        return obj;
    }

    void ClickItemObj(GameObject Obj)
    {
        if (m_ClickItem != null)
            m_ClickItem(this);
    }

    void PressItemObj(GameObject Obj, bool bPressed)
    {
        if (bPressed && m_PressItem != null)
            m_PressItem(this);
    }

    public void Select()
    {
        m_Bg.spriteName = "bg_item_icon_p";
    }

    public void CancelSelect()
    {
        m_Bg.spriteName = "bg_item_icon";
    }

    /// <summary>
    /// The picked count shows on the icon only while it is above 0.
    /// </summary>
    public void SelectNum(int nNum)
    {
        m_nSelectNum = nNum;
        m_SelectNum.text = nNum.ToString();
        m_SelectNum.gameObject.SetActive(nNum > 0);
    }

    public int GetSelectNum()
    {
        return m_nSelectNum;
    }
}

/*
 * Builds one required-material tile in the combine screen, showing the icon, the amount owned and
 * the amount needed. While building, it clears CombineWnd's m_CanDoOne and m_CanDoTen flags when
 * the player has too few of this material.
 */
using UnityEngine;
using TELRELIN.GameData;

public class CombineItemObj : GeneralWnd<CombineItemObj>
{
    public UISprite m_Bg;
    public UISprite m_Icon;
    public UISprite m_TransverseBg;
    public UILabel m_ItemNum;
    public UILabel m_ItemNeedNum;
    public _ITEMDATA_ m_ItemData;
    public uint m_ItemIDData;

    public delegate void ClickItem(CombineItemObj CombineItemViewObj);
    public ClickItem m_ClickItem;

    void Start()
    {
        UIEventListener.Get(m_Bg.gameObject).onClick = ClickItemObj;
    }

    public static CombineItemObj Create(Transform parent, Vector3 pos, uint itemID, int Num, ClickItem ClickItem)
    {
        CombineItemObj wnd = GData.dataLoadManager.LoadObject("CombineItemObj", "ResGUI/CombineWnd/").GetComponent<CombineItemObj>();
        wnd.transform.parent = parent;
        wnd.transform.localPosition = pos;
        wnd.m_ClickItem = ClickItem;
        wnd.m_ItemIDData = itemID;
        NGUITools.SetActive(wnd.gameObject, true);
        wnd.m_ItemData = _ITEMDATA_.GetData(itemID);
        // String 8618 formats the amount the player owns.
        wnd.m_ItemNum.text = string.Format(_STRINGDATA_.GetString(8618),
            GData.PlayerParams.GetItemNum(itemID));
        wnd.m_ItemNeedNum.text = "x" + Num.ToString();
        wnd.m_Icon.LoadAndSetIconExbyItemIcon(wnd.m_ItemData.pIcon, wnd.m_ItemData.pPath);
        wnd.gameObject.name = itemID.ToString();
        // Create only clears these flags and never sets them. For example, needing 2 with 15 owned
        // keeps one combine allowed, but 15 < 20 clears the flag for ten.
        if (GData.PlayerParams.GetItemNum(itemID) < Num)
        {
            GeneralWnd<CombineWnd>.m_Self.m_CanDoOne = false;
        }
        if (GData.PlayerParams.GetItemNum(itemID) < Num * 10)
        {
            GeneralWnd<CombineWnd>.m_Self.m_CanDoTen = false;
        }
        return wnd;
    }

    private void ClickItemObj(GameObject obj)
    {
        if (m_ClickItem != null) m_ClickItem(this);
    }
}

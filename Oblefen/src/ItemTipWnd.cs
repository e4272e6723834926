using UnityEngine;
using TELRELIN.GameData;

/// <summary>
/// Read-only tip for an item: icon, name and comment, or for equipment its kind and a light per
/// reinforcement point of each figure (ATK, DEF, HP, CRIT).
/// </summary>
public class ItemTipWnd : GeneralWnd<ItemTipWnd>
{
    public UISprite m_Icon;
    public UILabel m_ItemName;
    public UILabel m_Comment;
    public GameObject m_ItemCommon;
    public GameObject m_EquipObj;
    public UILabel m_EquipTitle;
    public Transform[] m_HeroEquipStatusArea;
    public UIGrid[] m_HeroEquipStatusAreaGrid;
    public GameObject m_BackgroundClick;

    void Start()
    {
        UIEventListener.Get(m_BackgroundClick).onClick = CloseWnd;
    }

    /// <summary>
    /// bDestroyOld replaces an open tip with a new one; without it an open tip is reused.
    /// </summary>
    public static ItemTipWnd Create(Transform Parent, Vector3 Pos, bool bDestroyOld = false)
    {
        ItemTipWnd script = GeneralWnd<ItemTipWnd>.Create("ItemTipWnd", "ResGUI/ItemWnd/", bDestroyOld);
        script.transform.parent = Parent;
        script.transform.localPosition = Pos;
        NGUITools.SetActive(script.gameObject, true);
        return script;
    }

    public void SetItemData(_ITEMDATA_ itemData)
    {
        m_EquipObj.SetActive(false);
        m_ItemCommon.SetActive(true);
        m_Icon.LoadAndSetIconExbyItemIcon(itemData.pIcon, itemData.pPath);
        m_ItemName.text = itemData.pName;
        m_Comment.text = itemData.pComment;
    }

    /// <summary>
    /// The item's nSPVal is the equipment id.
    /// </summary>
    public void SetEquipData(_ITEMDATA_ itemData)
    {
        m_EquipObj.SetActive(true);
        m_ItemCommon.SetActive(false);
        m_Icon.LoadAndSetIconExbyItemIcon(itemData.pIcon, itemData.pPath);
        m_ItemName.text = itemData.pName;

        _EQUIPDATA_ equipData = _EQUIPDATA_.GetData((uint)itemData.nSPVal);
        m_EquipTitle.text = _STRINGDATA_.GetString(equipData.cType == 1 ? 1241u : 1274u);
        uint[] caps = { equipData.uATKCap, equipData.uDEFCap, equipData.uHPCap, equipData.uCRITCap };
        for (int i = 0; i < m_HeroEquipStatusArea.Length && i < caps.Length; i++)
        {
            for (int j = m_HeroEquipStatusArea[i].childCount - 1; j >= 0; j--)
            {
                GameObject.DestroyImmediate(m_HeroEquipStatusArea[i].GetChild(j).gameObject);
            }
            for (uint j = 0; j < caps[i]; j++)
            {
                StatusLight.Create(m_HeroEquipStatusArea[i], 0, j);
            }
            m_HeroEquipStatusAreaGrid[i].Reposition();
        }
    }

    void CloseWnd(GameObject obj)
    {
        MainScreen.self.m_BackKeys.PlayBack(null);
    }
}

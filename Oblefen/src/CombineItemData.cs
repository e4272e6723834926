/*
 * Fills the info window for the item a combine recipe produces and routes its two buttons. SetData
 * shows the plain item layout, and SetEquipData shows the equipment layout with a type title, a
 * job icon and rows of status lights. Both set CombineWnd's m_LimitItem flag from the recipe,
 * which CombineHeroView and OnItemClick then read. The confirm button switches CombineWnd to
 * choosing a hero or to the state after choosing, then destroys this window.
 */
using UnityEngine;
using TELRELIN.GameData;

public class CombineItemData : GeneralWnd<CombineItemData>
{
    public UILabel m_ItemName;
    public UISprite m_Icon;
    public UILabel m_Comment;//合成物的注释
    public UILabel m_EquipTitle;
    public UISprite m_HeroEquipType;
    
    public _ITEMDATA_ m_ItemData;
    public _EQUIPDATA_ m_EquipData;
  
    public GameObject m_btn1;
    public GameObject m_btn2;
    
    public bool m_CheckLimit;
   
    public GameObject m_EquipObj;
    public GameObject m_ItemCommon;
    public Transform[] m_HeroEquipStatusArea;
    public UIGrid[] m_HeroEquipStatusAreaGrid;

    void Start()
    {
        if (m_btn2 != null)
        {
            UIEventListener.Get(m_btn2.gameObject).onClick += OnItemClick;
        }
        if (m_btn1 != null)
        {
            UIEventListener.Get(m_btn1.gameObject).onClick += OnBackClick;
        }
    }

    public void SetData(_COMBINEDATA_ combineData)
    {
        m_EquipObj.SetActive(false);
        m_ItemCommon.SetActive(true);

        // A nonzero uLimitCharID means only that one hero may be used, so the hero list will show
        // just that hero.
        if (combineData.uLimitCharID != 0)
        {
            GeneralWnd<CombineWnd>.m_Self.m_LimitItem = true;
        }
        else
        {
            GeneralWnd<CombineWnd>.m_Self.m_LimitItem = false;
        }
        m_ItemData = _ITEMDATA_.GetData(combineData.uCombineItemID);
        m_Icon.LoadAndSetIconExbyItemIcon(m_ItemData.pIcon, m_ItemData.pPath);
        m_ItemName.text = m_ItemData.pName;
        m_Comment.text = m_ItemData.pComment;
    }

    public void SetEquipData(_COMBINEDATA_ combineData)
    {
        m_EquipObj.SetActive(true);
        m_ItemCommon.SetActive(false);

        m_ItemData = _ITEMDATA_.GetData(combineData.uCombineItemID);

        if (combineData.uLimitCharID != 0)
        {
            GeneralWnd<CombineWnd>.m_Self.m_LimitItem = true;
        }
        else
        {
            GeneralWnd<CombineWnd>.m_Self.m_LimitItem = false;
        }

        // For equipment, the item's nSPVal holds the equipment id.
        m_EquipData = _EQUIPDATA_.GetData((uint)m_ItemData.nSPVal);

        m_Icon.LoadAndSetIconExbyItemIcon(m_ItemData.pIcon, m_ItemData.pPath);
        for (int idx00 = 0; idx00 < m_HeroEquipStatusAreaGrid.Length; idx00++)
        {
            // Destroy takes effect later in the frame, so childCount stays fixed while this loop
            // runs. DetachChildren then removes the old lights at once so the grids lay out only
            // the new ones.
            if (m_HeroEquipStatusAreaGrid[idx00].transform.childCount != 0)
            {
                for (int idx01 = 0; idx01 < m_HeroEquipStatusAreaGrid[idx00].transform.childCount; idx01++)
                {
                    GameObject child = m_HeroEquipStatusAreaGrid[idx00].transform.GetChild(idx01).gameObject;
                    GameObject.Destroy(child);
                }
                m_HeroEquipStatusAreaGrid[idx00].gameObject.transform.DetachChildren();
            }
        }
        // Only weapon and armor set a title. Any other type keeps the earlier text.
        switch (m_EquipData.cType)
        { 
            case (byte)EquipWnd.EquipType.WEAPON:
                m_EquipTitle.text = _STRINGDATA_.GetString(1241);
                break;
            case (byte)EquipWnd.EquipType.ARMOR:
                m_EquipTitle.text = _STRINGDATA_.GetString(1274);
                break;
        }

        switch(m_EquipData.cAttrib)
        { 
            case (byte)_HERODATA_.JOBBING_ATTRIBUTE.ATTACK:
                m_HeroEquipType.LoadAndSetIconExbyAtlas("jobicon_R", "ui_common01", true);
                break;
            case (byte)_HERODATA_.JOBBING_ATTRIBUTE.DEFENCE:
                m_HeroEquipType.LoadAndSetIconExbyAtlas("jobicon_G", "ui_common01", true);
                break;
            case (byte)_HERODATA_.JOBBING_ATTRIBUTE.MAGIC:
                m_HeroEquipType.LoadAndSetIconExbyAtlas("jobicon_B", "ui_common01", true);
                break;
        }
        m_ItemName.text = m_ItemData.pName;
        // Areas 0 to 3 show ATK, DEF, HP and CRIT capacity as that many lights. For example, a
        // uATKCap of 3 creates lights 0, 1 and 2 in area 0. Any further areas are only
        // repositioned.
        for (int idx00 = 0; idx00 < m_HeroEquipStatusArea.Length; idx00++)
        {
            switch (idx00)
	        {
                    //根据装备能力值，显示装备灯
                case 0:
                    for (uint idx01 = 0; idx01 < m_EquipData.uATKCap; idx01++)
                    {
                        StatusLight.Create(m_HeroEquipStatusArea[idx00], 0, idx01);
                    }
                    m_HeroEquipStatusAreaGrid[idx00].Reposition();
                    break;
                case 1:
                    for (uint idx01 = 0; idx01 < m_EquipData.uDEFCap; idx01++)
                    {
                        StatusLight.Create(m_HeroEquipStatusArea[idx00], 0, idx01);
                    }
                    m_HeroEquipStatusAreaGrid[idx00].Reposition();
                    break;
                case 2:
                    for (uint idx01 = 0; idx01 < m_EquipData.uHPCap; idx01++)
                    {
                        StatusLight.Create(m_HeroEquipStatusArea[idx00], 0, idx01);
                    }
                    m_HeroEquipStatusAreaGrid[idx00].Reposition();
                    break;
                case 3:
                    for (uint idx01 = 0; idx01 < m_EquipData.uCRITCap; idx01++)
                    {
                        StatusLight.Create(m_HeroEquipStatusArea[idx00], 0, idx01);
                    }
                    m_HeroEquipStatusAreaGrid[idx00].Reposition();
                    break;
	        }
            m_HeroEquipStatusAreaGrid[idx00].Reposition();
        }
    }

    private void OnItemClick(GameObject obj)
    {
        // A limited item always goes to hero choice, even if a hero was already picked. Otherwise
        // choice is skipped when a hero id is set.
        if (GeneralWnd<CombineWnd>.m_Self.m_ChoiceHeroID == 0 || GeneralWnd<CombineWnd>.m_Self.m_LimitItem)
        {
            GeneralWnd<CombineWnd>.m_Self.ChangeCombinType(CombineWnd.CombineType.CHOICEHERO);
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.COMBINE_WND,
            BackKeys.BackBtnType.COMBINECHOICEHERO);
        }
        else
        {
            GeneralWnd<CombineWnd>.m_Self.ChangeCombinType(CombineWnd.CombineType.AFTERCHOICE);
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.COMBINE_WND,
            BackKeys.BackBtnType.COMBINEAFTERCHOICE);
        }

        GeneralWnd<CombineItemData>.DestroyWnd();
    }

    private void OnBackClick(GameObject obj)
    {
        MainScreen.self.m_BackKeys.PlayBack(null);
    }

}

/*
 * Shows a hero's level, name and rank icon, and builds one EquipWndObj entry for the weapon slot
 * and one for the armor slot. ObjShow hides or shows the window. Showing it reloads the hero from
 * GData.PlayerParams by unique ID so the entries use the latest data, and a null result makes Init
 * hide the window.
 */
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using static TELRELIN.Network.Protocols.GameClient.GameServer.PlayerDBData;
using UnityEngine;

/// <summary>
/// 装备窗口（包括强化、精炼、逆鳞）
/// </summary>
public class EquipWnd : GeneralWnd<EquipWnd>
{
    [SerializeField]
    public UILabel m_HeroLv;                    //英雄等级
    [SerializeField]
    public UILabel m_HeroName;                  //英雄
    [SerializeField]
    public UISprite m_HeroRank;                 //英雄品阶

    [SerializeField]
    public Transform m_EquipWndObjParent;       //装备对象父体
    [SerializeField]
    public UIGrid m_EquipWndObjGrid;            //装备对象列表

    /// <summary>
    /// Static, so the last hero shown survives while the window is hidden and is shared by every
    /// instance; ObjShow uses it to look the hero up again.
    /// </summary>
    public static DB_HERO_DATA m_HeroDBData;

    /// <summary>
    /// A null hero hides the window. Otherwise the old entries are cleared and two new ones are
    /// made. Destroy waits until the end of the frame, so DetachChildren empties the grid at once
    /// before the new entries are added and repositioned.
    /// </summary>
    public void Init(DB_HERO_DATA heroDBData)
    {
        if (null == heroDBData)
        {
            gameObject.SetActive(false);
            return;
        }

        if (false == gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        m_HeroDBData = heroDBData;
        ProtoHero protoHero = new ProtoHero(heroDBData);
        m_HeroLv.text = _STRINGDATA_.GetString(177) + protoHero.nLevel;
        m_HeroName.text = protoHero.XmlData.pName;

        // For one region the rank icon is loaded from the uiHeroBall atlas; elsewhere only the
        // sprite name is set on the sprite's current atlas.
        if (GData.CheckCountry_TI() == true)
        {
            m_HeroRank.LoadAndSetIconExbyAtlas(_HERODATA_.GetPicName(protoHero.XmlData.cRank, GData.GetCountryString()), "uiHeroBall");
        }
        else
        {
            m_HeroRank.spriteName = _HERODATA_.GetPicName(protoHero.XmlData.cRank, GData.GetCountryString());
        }
  
        // 包裹子对象
        for (int i = 0; i < m_EquipWndObjGrid.gameObject.transform.childCount; i++)
        {
            GameObject.Destroy(m_EquipWndObjGrid.gameObject.transform.GetChild(i).gameObject);
        }
        m_EquipWndObjGrid.gameObject.transform.DetachChildren();

        // The tutorial for this window is shown while its new-hand flag is not yet set.
        if (false == GData.PlayerParams.CheckNewHandFlag(NEW_HAND_FLAG.EQUIP_WND))
        {
            NewHandWnd.ShowNewHand((uint)_NEWHANDDATA_.NEWHAND_TAG.EQUIPWND, null);
        }

        EquipWndObj.Create(m_EquipWndObjParent, m_HeroDBData, (byte)EquipType.WEAPON);
        EquipWndObj.Create(m_EquipWndObjParent, m_HeroDBData, (byte)EquipType.ARMOR);
        m_EquipWndObjGrid.Reposition();
    }

    // 子对象按钮状态   
    public void ObjShow(bool bShow)
    {
        if (true == bShow)
        {
            if (false == gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            MainScreen.self.ChangeTitleAndBg(1111, "mainscreen_title_blue", string.Empty, string.Empty);

            if (null != m_HeroDBData)
            {
                Init(GData.PlayerParams.GetHeroDataBylUniqID(m_HeroDBData.lUniqID));
            }
        }
        else
        {
            if (true == gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Byte values stored as the equipment slot, and sent by EquipUpgradeWnd2 in its upgrade
    /// packet.
    /// </summary>
    public enum EquipType : byte
    {
        /// <summary>
        /// 武器
        /// </summary>
        WEAPON = 1,
        /// <summary>
        /// 防具
        /// </summary>
        ARMOR = 2,
    }
}

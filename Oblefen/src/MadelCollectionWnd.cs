/*
 * Shows one hero's name, medal name and medal bonuses to HP, ATK and DEF, all looked up in the
 * game tables by the hero's ids. The pick button opens a one-hero selection popup. The popup's
 * callback hands the chosen hero back to SetHero, which fills the labels again.
 */
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

/// <summary>A hero's medal (special name) and what it adds; another hero can be picked from the list.</summary>
public class MadelCollectionWnd : GeneralWnd<MadelCollectionWnd>
{
    public UILabel m_HeroName;
    public UILabel m_MadelName;
    public UILabel m_MadelEffect;
    public GameObject m_SelectBtn;

    public AlertHeroSelectWnd m_SelectWnd;

    private DB_HERO_DATA m_HeroDBData;

    void Start()
    {
        UIEventListener.Get(m_SelectBtn).onClick += OpenSelectWnd;
    }

    public void ObjShow(bool bShow)
    {
        gameObject.SetActive(bShow);
    }

    public void SetHero(DB_HERO_DATA heroDBData)
    {
        m_HeroDBData = heroDBData;
        // Each lookup is guarded, so a null hero, or a lookup that yields null, leaves that label
        // empty instead of failing.
        _HERODATA_ xmlData = heroDBData != null ? _HERODATA_.GetData(heroDBData.uXID) : null;
        m_HeroName.text = xmlData != null ? xmlData.pName : string.Empty;
        _SPECIALNAMEDATA_ madel = heroDBData != null ? _SPECIALNAMEDATA_.GetData(heroDBData.uSPNameXID) : null;
        m_MadelName.text = madel != null ? madel.sName : string.Empty;
        // String 105 goes with iEffectHP, 106 with iEffectATK and 107 with iEffectDEF. With values
        // 120, 30 and 15 the text reads "<105> +120  <106> +30  <107> +15".
        m_MadelEffect.text = madel != null ? string.Format("{0} +{1}  {2} +{3}  {4} +{5}",
            _STRINGDATA_.GetString(105), madel.iEffectHP, _STRINGDATA_.GetString(106), madel.iEffectATK, _STRINGDATA_.GetString(107), madel.iEffectDEF) : string.Empty;
    }

    private void OpenSelectWnd(GameObject go)
    {
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ALERT_HERO_SELECT);
        m_SelectWnd = AlertHeroSelectWnd.Create(transform, new Vector3(0f, 0f, -200f), HeroSelectWnd.WndSize.ROWS_4, 1, HeroSelectWnd.HeroNumType.TYPE_D, SelectHero, HeroSelectWnd.FilterType.NONE);
    }

    private void SelectHero(List<DB_HERO_DATA> list)
    {
        // An empty pick keeps the hero already shown, and only the first hero in the list is used.
        if (list.Count > 0)
        {
            SetHero(list[0]);
        }
    }
}

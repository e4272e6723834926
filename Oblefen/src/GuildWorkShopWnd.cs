/*
 * Each tech label maps by position to the guild's tech records: label i shows record i's name, and
 * a click looks up the record at that same index. UpdateData runs on every opening, after both
 * child panels are hidden, so the rows follow the current records. The bonus text is rebuilt from
 * those records on each click, before the panel scales in.
 */
using System;
using System.Linq;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// Guild workshop: one row per tech the guild has researched (GData.PlayerParams.m_GuildTechDatas);
/// a row opens its tech panel, the bonus button the list of what the techs add.
/// </summary>
public class GuildWorkShopWnd : GeneralWnd<GuildWorkShopWnd>
{
    public GuildWorkShopMenu m_GuildWorkShopMenu;
    public GuildWorkShopItemWnd m_GuildWorkShopItemWnd;
    public UILabel[] m_TechLabels;
    public GameObject m_BonusBtn;

    void Start()
    {
        foreach (UILabel label in m_TechLabels)
            UIEventListener.Get(label.gameObject).onClick += OnClickTech;
        UIEventListener.Get(m_BonusBtn).onClick += OnClickBonus;
    }

    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
            MainScreen.self.ChangeTitleAndBg(5406, "mainscreen_title_green", string.Empty, string.Empty);
            // Both child panels are hidden on each opening, so the window always opens on the
            // plain list.
            m_GuildWorkShopMenu.gameObject.SetActive(false);
            m_GuildWorkShopItemWnd.gameObject.SetActive(false);
            UpdateData();
        }
        else if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    public void UpdateData()
    {
        DB_TECH_DATA[] techDatas = GData.PlayerParams.m_GuildTechDatas;
        for (int i = 0; i < m_TechLabels.Length; i++)
        {
            // Labels past the end of the record array, or whose tech id has no table entry, get
            // null and are hidden. For example, with 6 labels and 4 records, labels 4 and 5 are
            // hidden.
            _WORKSHOPDATA_ data = i < techDatas.Length ? _WORKSHOPDATA_.GetData(techDatas[i].uTechID) : null;
            m_TechLabels[i].gameObject.SetActive(data != null);
            m_TechLabels[i].text = data != null ? data.pName : string.Empty;
        }
    }

    void OnClickTech(GameObject obj)
    {
        // The clicked label's position in the array is the record index. An object that is not in
        // the array gives -1, which the range check rejects.
        int index = Array.IndexOf(m_TechLabels, obj.GetComponent<UILabel>());
        DB_TECH_DATA[] techDatas = GData.PlayerParams.m_GuildTechDatas;
        if (index < 0 || index >= techDatas.Length)
            return;
        _WORKSHOPDATA_ data = _WORKSHOPDATA_.GetData(techDatas[index].uTechID);
        if (data != null)
            m_GuildWorkShopMenu.Open(data);
    }

    void OnClickBonus(GameObject obj)
    {
        // Techs with no table entry are skipped, so the list can be shorter than the records.
        m_GuildWorkShopItemWnd.m_ContentLabel.text = string.Join("\n", GData.PlayerParams.m_GuildTechDatas
            .Select(t => _WORKSHOPDATA_.GetData(t.uTechID)).Where(d => d != null)
            .Select(d => d.pName + " +" + d.fValue).ToArray());
        m_GuildWorkShopItemWnd.PlayAnim(true);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.GUILD_WORKSHOP_ITEM_WND);
    }
}

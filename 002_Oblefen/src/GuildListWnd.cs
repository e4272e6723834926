using System;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// List of guilds of the social screen (one name row per guild) with a detail panel for the row
/// clicked, and the create-guild button shown while the player has no guild.
/// </summary>
public class GuildListWnd : MonoBehaviour
{
    public UIButton m_CreateGuildBtn;
    public UILabel[] m_GuildNameLabels;
    public GameObject m_GuildDetail;
    public UILabel m_DetailNameLabel;
    public UILabel m_DetailLevelLabel;
    public UILabel m_DetailRecruitLabel;

    GuildObj[] m_GuildList = new GuildObj[0];

    void Start()
    {
        foreach (UILabel label in m_GuildNameLabels)
            UIEventListener.Get(label.gameObject).onClick += OpenGuildDetail;
        m_GuildDetail.SetActive(false);
    }

    public void UpdateGuildList(M2C_GetGuildList recvparam)
    {
        ShowGuildList(recvparam.guildList);
    }

    public void UpdateGuildList(M2C_GuildAsk recvparam)
    {
        ShowGuildList(recvparam.guildList);
    }

    void ShowGuildList(GuildObj[] guildList)
    {
        m_GuildList = guildList;
        for (int i = 0; i < m_GuildNameLabels.Length; i++)
        {
            bool bShow = i < m_GuildList.Length;
            m_GuildNameLabels[i].gameObject.SetActive(bShow);
            m_GuildNameLabels[i].text = bShow ? m_GuildList[i].pName : string.Empty;
        }
    }

    void OpenGuildDetail(GameObject obj)
    {
        int index = Array.IndexOf(m_GuildNameLabels, obj.GetComponent<UILabel>());
        if (index < 0 || index >= m_GuildList.Length)
            return;
        GuildObj guild = m_GuildList[index];
        m_DetailNameLabel.text = guild.pName;
        m_DetailLevelLabel.text = TELRELIN.GameData._STRINGDATA_.GetString(177) + guild.cLevel;
        m_DetailRecruitLabel.text = guild.sRecruitBoard;
        m_GuildDetail.SetActive(true);
    }

    public void CloseGuildDetail(GameObject obj)
    {
        m_GuildDetail.SetActive(false);
    }

    /// <summary>The guild was created: the player has a guild now, so no more creating.</summary>
    public void CreateSuccess()
    {
        m_CreateGuildBtn.gameObject.SetActive(false);
    }
}

using System;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

/// <summary>
/// List of guilds of the social screen (one name row per guild) with a detail panel for the row
/// clicked (its ask button applies to that guild), and the create-guild button shown while the
/// player has no guild, which asks for the new guild's name.
/// </summary>
public class GuildListWnd : MonoBehaviour
{
    public UIButton m_CreateGuildBtn;
    public UILabel[] m_GuildNameLabels;
    public GameObject m_GuildDetail;
    public UILabel m_DetailNameLabel;
    public UILabel m_DetailLevelLabel;
    public UILabel m_DetailRecruitLabel;
    public GameObject m_AskBtn;

    GuildObj[] m_GuildList = new GuildObj[0];
    GuildObj m_DetailGuild;
    InputWnd m_InputNameWnd;

    void Start()
    {
        foreach (UILabel label in m_GuildNameLabels)
            UIEventListener.Get(label.gameObject).onClick += OpenGuildDetail;
        UIEventListener.Get(m_AskBtn).onClick += OnAsk;
        UIEventListener.Get(m_CreateGuildBtn.gameObject).onClick += OnCreateGuild;
        m_GuildDetail.SetActive(false);
    }

    public void UpdateGuildList(M2C_GetGuildList recvparam)
    {
        ShowGuildList(recvparam.guildList);
        // The list tells the player's own guild too: one who is in a guild goes on into it.
        if (recvparam.myGuildInfo.lGid != 0)
            NetworkTask.PostPacket(new C2M_EnterGuild());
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
        m_DetailGuild = guild;
        m_DetailNameLabel.text = guild.pName;
        m_DetailLevelLabel.text = TELRELIN.GameData._STRINGDATA_.GetString(177) + guild.cLevel;
        m_DetailRecruitLabel.text = guild.sRecruitBoard;
        m_GuildDetail.SetActive(true);
    }

    public void CloseGuildDetail(GameObject obj)
    {
        m_GuildDetail.SetActive(false);
    }

    /// <summary>Applies to the guild shown in the detail panel.</summary>
    void OnAsk(GameObject obj)
    {
        if (m_DetailGuild == null)
            return;
        C2M_GuildAsk packet = new C2M_GuildAsk();
        packet.lGid = m_DetailGuild.lGid;
        NetworkTask.PostPacket(packet);
    }

    void OnCreateGuild(GameObject obj)
    {
        if (m_InputNameWnd != null)
            Destroy(m_InputNameWnd.gameObject);
        m_InputNameWnd = InputWnd.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1510), TELRELIN.GameData._STRINGDATA_.GetString(5481), string.Empty,
            TELRELIN.GameData._STRINGDATA_.GetString(5482), CreateConfirm, null, 8);
    }

    /// <summary>The same word checks as renaming a guild; nothing is sent when one fails.</summary>
    void CreateConfirm(string name)
    {
        if (TELRELIN.Utility.IsSQLFilterWord(name))
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550), TELRELIN.GameData._STRINGDATA_.GetString(52), null, false);
            return;
        }
        if (name == string.Empty
            || TELRELIN.GameData._GAMEDATA_.IsFilterWord(name)
            || TELRELIN.GameData._GAMEDATA_.IsReservedWord(name))
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550), TELRELIN.GameData._STRINGDATA_.GetString(5605), null, false);
            return;
        }

        C2M_CreateGuild packet = new C2M_CreateGuild();
        packet.name = name;
        NetworkTask.PostPacket(packet);
    }

    /// <summary>The guild was created: the player has a guild now, so no more creating; the name
    /// input closes.</summary>
    public void CreateSuccess()
    {
        m_CreateGuildBtn.gameObject.SetActive(false);
        if (m_InputNameWnd != null)
            Destroy(m_InputNameWnd.gameObject);
    }
}

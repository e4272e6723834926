using System;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

/// <summary>
/// The guild's member list, or its list of applicants (RECRUIT): one row per member with name and
/// main hero level. Opening it asks for the list of its type; its leave button leaves the guild.
/// A row clicked picks that member, whom the leader can make reserve leader or hand the lead to;
/// the leader also recalls the reserve leader, and another member can take the lead (usurp) from a
/// leader long away.
/// </summary>
public class GuildMemberWnd : GeneralWnd<GuildMemberWnd>
{
    public enum WNDTYPE
    {
        MEMBER,
        RECRUIT,
    }

    /// <summary>The old guild screen that opened this list (null when MainScreen opened it).</summary>
    public GuildWnd m_GuildWnd;
    public UILabel m_TitleLabel;
    public UILabel[] m_NameLabels;
    public UILabel[] m_LevelLabels;
    public GameObject m_DropGuildBtn;
    public GameObject m_SetReserveLeaderBtn;
    public GameObject m_RecallReserveLeaderBtn;
    public GameObject m_ResetLeaderBtn;
    public GameObject m_UsurpBtn;

    public WNDTYPE m_WndType = WNDTYPE.MEMBER;
    MemberObj[] m_MemberObjs = new MemberObj[0];
    MemberObj m_SelectMember;

    void Start()
    {
        UIEventListener.Get(m_DropGuildBtn).onClick += OnDropGuild;
        foreach (UILabel label in m_NameLabels)
            UIEventListener.Get(label.gameObject).onClick += OnSelectMember;
        UIEventListener.Get(m_SetReserveLeaderBtn).onClick += OnSetReserveLeader;
        UIEventListener.Get(m_RecallReserveLeaderBtn).onClick += OnRecallReserveLeader;
        UIEventListener.Get(m_ResetLeaderBtn).onClick += OnResetLeader;
        UIEventListener.Get(m_UsurpBtn).onClick += OnUsurp;
    }

    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
            MainScreen.self.ChangeTitleAndBg(5401, "mainscreen_title_green", string.Empty, string.Empty);
            Init(m_MemberObjs, m_WndType);
            // The reply's result tells the list it carries: 1 the members, 0 the applicants.
            C2M_GetMemberList packet = new C2M_GetMemberList();
            packet.aType = (byte)(m_WndType == WNDTYPE.MEMBER ? 1 : 0);
            NetworkTask.PostPacket(packet);
        }
        else if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    public void Init(MemberObj[] memberObjs, WNDTYPE type)
    {
        m_MemberObjs = memberObjs;
        m_WndType = type;
        m_SelectMember = null;
        // The leader (type 100) changes the leaders; any other member may only take the lead.
        bool bLeader = GData.PlayerParams.m_GuildMyInfo.cType == 100;
        m_SetReserveLeaderBtn.SetActive(bLeader);
        m_RecallReserveLeaderBtn.SetActive(bLeader);
        m_ResetLeaderBtn.SetActive(bLeader);
        m_UsurpBtn.SetActive(!bLeader);
        m_TitleLabel.text = _STRINGDATA_.GetString(5401);
        for (int i = 0; i < m_NameLabels.Length; i++)
        {
            bool bShow = i < m_MemberObjs.Length;
            m_NameLabels[i].gameObject.SetActive(bShow);
            m_LevelLabels[i].gameObject.SetActive(bShow);
            m_NameLabels[i].text = bShow ? m_MemberObjs[i].pName : string.Empty;
            m_LevelLabels[i].text = bShow ? _STRINGDATA_.GetString(177) + m_MemberObjs[i].mainHeroDBData.nLevel : string.Empty;
        }
    }

    void OnDropGuild(GameObject obj)
    {
        NetworkTask.PostPacket(new C2M_DropGuild());
    }

    void OnSelectMember(GameObject obj)
    {
        int index = Array.IndexOf(m_NameLabels, obj.GetComponent<UILabel>());
        m_SelectMember = index >= 0 && index < m_MemberObjs.Length ? m_MemberObjs[index] : null;
    }

    /// <summary>The member picked, when it is another than the player.</summary>
    bool HasOtherMember()
    {
        return m_SelectMember != null && m_SelectMember.lAid != GData.PlayerParams.m_SelfData.login_id;
    }

    void OnSetReserveLeader(GameObject obj)
    {
        if (!HasOtherMember())
            return;
        C2M_SetReserveLeader packet = new C2M_SetReserveLeader();
        packet.lAid = m_SelectMember.lAid;
        NetworkTask.PostPacket(packet);
    }

    void OnRecallReserveLeader(GameObject obj)
    {
        NetworkTask.PostPacket(new C2M_RecallReserveLeader());
    }

    void OnResetLeader(GameObject obj)
    {
        if (!HasOtherMember())
            return;
        C2M_ResetLeader packet = new C2M_ResetLeader();
        packet.lAid = m_SelectMember.lAid;
        NetworkTask.PostPacket(packet);
    }

    void OnUsurp(GameObject obj)
    {
        NetworkTask.PostPacket(new C2M_DoUsurpTheThrone());
    }
}

using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

/// <summary>
/// The guild's member list, or its list of applicants (RECRUIT): one row per member with name and
/// main hero level. Opening it asks for the list of its type; its leave button leaves the guild.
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

    public WNDTYPE m_WndType = WNDTYPE.MEMBER;
    MemberObj[] m_MemberObjs = new MemberObj[0];

    void Start()
    {
        UIEventListener.Get(m_DropGuildBtn).onClick += OnDropGuild;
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
}

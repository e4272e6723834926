using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// The guild's member list, or its list of applicants (RECRUIT): one row per member with name and
/// main hero level.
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

    public WNDTYPE m_WndType = WNDTYPE.MEMBER;
    MemberObj[] m_MemberObjs = new MemberObj[0];

    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
            MainScreen.self.ChangeTitleAndBg(5401, "mainscreen_title_green", string.Empty, string.Empty);
            Init(m_MemberObjs, m_WndType);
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
}

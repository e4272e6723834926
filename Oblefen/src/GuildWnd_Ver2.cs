/*
 * Shows the guild main window as a set of fixed buttons and labels. Init fills the labels from the
 * player's guild data and toggles the edit buttons by member type, and Start attaches every button
 * handler once. The recruit and bulletin edits run as coroutines that wait for the input to lose
 * selection, check the text against the filter lists and post it to the server. The member,
 * message and mission buttons hand off to MainScreen, while the money tree, workshop and reward
 * buttons only post request packets.
 */
using UnityEngine;
using System.Collections;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.NetworkTasks;

public class GuildWnd_Ver2 : GeneralWnd<GuildWnd_Ver2>
{
    public GameObject m_EditRecruitBtn;
    public GameObject m_EditBulletinBtn;

    #region 工会信息显示
    public GameObject m_GuildMemberBtn;
    public GameObject m_GuildMessageBtn;
    public GameObject m_GuildMoneyTreeBtn;
    public GameObject m_GuildWorkShopBtn;
    public GameObject m_GuildMissionBtn;
    public GameObject m_GetRewardBtn;

    public UILabel m_GuildName;
    public UILabel m_GuildLevel;
    public UILabel m_GuildRecruitLabel;
    public UILabel m_GuildBulletinLabel;
    public UILabel m_GuildAskerNumLabel;
    public UILabel m_GuildNewMsgLabel;
    public UISprite m_MissionBtnSprite;

    #endregion

    //编辑申请信息
    public UIInput m_RecruitInput;

    //编辑公告
    public UIInput m_BulletinInput;

    /// <summary>
    /// Only member types 100 and 99 see the recruit and bulletin edit buttons; for every other type
    /// both are hidden.
    /// </summary>
    public void Init()
    {
        if (GData.PlayerParams.m_GuildMyInfo.cType == 100 || GData.PlayerParams.m_GuildMyInfo.cType == 99)
        {
            m_EditRecruitBtn.SetActive(true);
            m_EditBulletinBtn.SetActive(true);
        }
        else
        {
            m_EditRecruitBtn.SetActive(false);
            m_EditBulletinBtn.SetActive(false);
        }

        m_GuildName.text = GData.PlayerParams.m_GuildInfo.pName;

        // The level label is string 177 followed by the level, with a dot between them when
        // CheckCountry_CH is true: level 3 gives the string plus "3", or plus ".3".
        if (!GData.CheckCountry_CH())
        {
            m_GuildLevel.text = TELRELIN.GameData._STRINGDATA_.GetString(177) + GData.PlayerParams.m_GuildInfo.cLevel;
        }
        else
        {
            m_GuildLevel.text = TELRELIN.GameData._STRINGDATA_.GetString(177) + "." + GData.PlayerParams.m_GuildInfo.cLevel;
        }

        // Empty recruit or bulletin text falls back to a placeholder string; the indicator labels
        // stay empty while the apply count or the unread message count is zero.
        m_GuildRecruitLabel.text = GData.PlayerParams.m_GuildInfo.sRecruitBoard == string.Empty ? TELRELIN.GameData._STRINGDATA_.GetString(2430) : GData.PlayerParams.m_GuildInfo.sRecruitBoard;
        m_GuildBulletinLabel.text = GData.PlayerParams.m_GuildInfo.sBulletinBoard == string.Empty ? TELRELIN.GameData._STRINGDATA_.GetString(2431) : GData.PlayerParams.m_GuildInfo.sBulletinBoard;
        m_GuildAskerNumLabel.text = MainScreen.self.m_GuildApplyNum == 0 ? string.Empty : TELRELIN.GameData._STRINGDATA_.GetString(7048);
        m_GuildNewMsgLabel.text = MainScreen.self.m_NoReadGuildMsgCount == 0 ? string.Empty : TELRELIN.GameData._STRINGDATA_.GetString(7049);

        // A gray sprite marks the mission system as switched off; the button stays clickable, and
        // OpenGuildMissionWnd then shows an alert.
        m_MissionBtnSprite.color = GData.PlayerParams.CheckSystemSwitchFlag(TELRELIN.Network.Protocols.GameClient.GameServer.A2M_SNSwitch.SYSTEM_SWITCH_FLAG.SSF_GUILD_MISSION) ? Color.white : Color.gray;

        MainScreen.self.ChangeTitleAndBg(5257, "mainscreen_title_green", string.Empty, string.Empty);
    }

    /// <summary>
    /// Start runs once per component, so the handlers are attached once even though Init can be
    /// called any number of times.
    /// </summary>
    void Start()
    {
        SetBtn();
    }

    void SetBtn()
    {
        UIEventListener.Get(m_EditRecruitBtn).onClick += OnEditRecruit;
        UIEventListener.Get(m_EditBulletinBtn).onClick += OnEditBulletin;
        UIEventListener.Get(m_GuildMemberBtn).onClick += OpenGuildMemberWnd;
        UIEventListener.Get(m_GuildMessageBtn).onClick += OpenGuildMessageWnd;
        UIEventListener.Get(m_GuildMoneyTreeBtn).onClick += ClickMoneyTreeWnd;
        UIEventListener.Get(m_GuildWorkShopBtn).onClick += ClickGuildWorkShopWnd;
        UIEventListener.Get(m_GuildMissionBtn).onClick += OpenGuildMissionWnd;
        UIEventListener.Get(m_GetRewardBtn).onClick += OnGetReward;
    }

    #region 编辑申请信息

    void OnEditRecruit(GameObject obj)
    {
        StartCoroutine("EditRecruitCo");
    }

    /// <summary>
    /// Fills the input with the current recruit text and waits frame by frame until the input loses
    /// selection; if the input is not selected when the coroutine starts, the loop is skipped and
    /// the text is checked at once.
    /// </summary>
    IEnumerator EditRecruitCo()
    {
        m_RecruitInput.text = GData.PlayerParams.m_GuildInfo.sRecruitBoard;

        while (m_RecruitInput.selected)
        {
            yield return null;
        }

        // SQL filter words and filtered or reserved words raise different alerts, and either one
        // ends the coroutine before any packet is sent.
        if (Utility.IsSQLFilterWord(m_RecruitInput.text))
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550), TELRELIN.GameData._STRINGDATA_.GetString(52), null, false);
            yield break;
        }
        if (TELRELIN.GameData._GAMEDATA_.IsFilterWord(m_RecruitInput.text)
            || TELRELIN.GameData._GAMEDATA_.IsReservedWord(m_RecruitInput.text))
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550), TELRELIN.GameData._STRINGDATA_.GetString(5605), null, false);
            yield break;
        }

        C2M_SetRecruitBoard packet = new C2M_SetRecruitBoard();
        packet.sContents = m_RecruitInput.text;
        NetworkTask.PostPacket(packet);
    }

    #endregion

    #region 编辑公告

    void OnEditBulletin(GameObject obj)
    {
        StartCoroutine("EditBulletinCo");
    }

    /// <summary>
    /// Same flow as EditRecruitCo, but for the bulletin text and the bulletin packet.
    /// </summary>
    IEnumerator EditBulletinCo()
    {
        m_BulletinInput.text = GData.PlayerParams.m_GuildInfo.sBulletinBoard;

        while (m_BulletinInput.selected)
        {
            yield return null;
        }

        if (Utility.IsSQLFilterWord(m_BulletinInput.text))
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550), TELRELIN.GameData._STRINGDATA_.GetString(52), null, false);
            yield break;
        }

        if (TELRELIN.GameData._GAMEDATA_.IsFilterWord(m_BulletinInput.text)
            || TELRELIN.GameData._GAMEDATA_.IsReservedWord(m_BulletinInput.text))
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550), TELRELIN.GameData._STRINGDATA_.GetString(5605), null, false);
            yield break;
        }

        C2M_SetBulletinBoard packet = new C2M_SetBulletinBoard();
        packet.sContents = m_BulletinInput.text;
        NetworkTask.PostPacket(packet);
    }

    #endregion

    #region 查看会员列表

    /// <summary>
    /// Opening is left to MainScreen, and this window keeps no reference to the member window.
    /// </summary>
    void OpenGuildMemberWnd(GameObject obj)
    {
        MainScreen.self.OpenGuildMember();
    }

    #endregion

    #region 查看聊天信息

    void OpenGuildMessageWnd(GameObject obj)
    {
        MainScreen.self.OpenGuildMessage();
    }

    #endregion

    #region 点钱树

    void ClickMoneyTreeWnd(GameObject obj)
    {
        NetworkTask.PostPacket(new C2M_EnablePlayMoneyTree());
    }

    #endregion

    #region 工会加工坊

    void ClickGuildWorkShopWnd(GameObject obj)
    {
        C2M_GetGuildTechDBData packet = new C2M_GetGuildTechDBData();
        packet.result = 1;
        NetworkTask.PostPacket(packet);
    }

    #endregion

    #region 工会活动

    /// <summary>
    /// The system switch is checked before the level, so a level 2 guild with the switch off sees
    /// the switched-off alert and not the level alert; level 5 is the minimum.
    /// </summary>
    void OpenGuildMissionWnd(GameObject obj)
    {
        if (!GData.PlayerParams.CheckSystemSwitchFlag(TELRELIN.Network.Protocols.GameClient.GameServer.A2M_SNSwitch.SYSTEM_SWITCH_FLAG.SSF_GUILD_MISSION))
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), TELRELIN.GameData._STRINGDATA_.GetString(2429), null, false);

            return;
        }

        if (GData.PlayerParams.m_GuildInfo.cLevel < 5)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), string.Format(TELRELIN.GameData._STRINGDATA_.GetString(2428), 5), null, false);

            return;
        }

        MainScreen.self.OpenGuildMission();
    }
    #endregion

    #region 领取拿工会奖励
    /// <summary>
    /// 领取拿工会奖励
    /// </summary>
    void OnGetReward(GameObject obj)
    {
        // Posts an empty commission request; no reply is handled in this class.
        NetworkTask.PostPacket(new C2M_GetGuildCommission());
    }
    #endregion
}

using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

/// <summary>
/// PvE screen over drifting clouds: the main page (PvE points), the team page (the player's heroes
/// with their PvE health) and the page of guild members that can be hired. The map opens it once
/// the server answers C2M_PvEData.
/// </summary>
public class PvEWnd : GeneralWnd<PvEWnd>
{
    public GameObject m_CloudArea;
    public GameObject m_PvEMainWnd;
    public GameObject m_PvEEditTeamWnd;
    public GameObject m_ChooseGuildMemberWnd;
    public GameObject m_EditTeamBtn;
    public UILabel m_PvEPointLabel;
    public GameObject m_HeroArea;
    public GameObject m_GuildMemberArea;
    public GameObject m_HireBtn;
    public GameObject m_ResetBtn;
    public GameObject m_BattleBtn;

    List<PvEHeroBall> m_HeroBallList = new List<PvEHeroBall>();
    List<PvEGuildObj> m_GuildObjList = new List<PvEGuildObj>();
    List<long> m_TeamHeroIDs = new List<long>();

    void Start()
    {
        UIEventListener.Get(m_EditTeamBtn).onClick += OnEditTeamBtn;
        UIEventListener.Get(m_HireBtn).onClick += OnHireBtn;
        UIEventListener.Get(m_ResetBtn).onClick += OnResetBtn;
        UIEventListener.Get(m_BattleBtn).onClick += OnBattleBtn;
        MainScreen.self.ChangeTitleAndBg(8318, "MapTitleBG", string.Empty, string.Empty);
        CreateCloudObj(3);
        OpenPvEMainWnd();
    }

    void OnHireBtn(GameObject obj)
    {
        NetworkTask.PostPacket(new C2M_PvELoadGuildMember());
    }

    void OnResetBtn(GameObject obj)
    {
        NetworkTask.PostPacket(new C2M_PvEReset());
    }

    /// <summary>The heroes picked on the team page go into battle; with none picked nothing is sent.</summary>
    void OnBattleBtn(GameObject obj)
    {
        if (m_TeamHeroIDs.Count == 0)
            return;
        NetworkTask.PostPacket(new C2M_PvECreateBattle { lHeroIDs = m_TeamHeroIDs.ToArray() });
    }

    /// <summary>A hero ball's pick (PvEHeroBall refuses a hero at 0 PvE health): in the team or out
    /// again, four at most.</summary>
    void OnSelectHero(DB_HERO_DATA hero)
    {
        if (m_TeamHeroIDs.Remove(hero.lUniqID))
            return;
        if (m_TeamHeroIDs.Count < 4)
            m_TeamHeroIDs.Add(hero.lUniqID);
    }

    void OnChooseMember(MemberObj member)
    {
        NetworkTask.PostPacket(new C2M_PvEEmploymentFriend { lAid = member.lAid });
    }

    /// <summary>Starts count clouds; each one starts a new one when it has drifted across.</summary>
    public void CreateCloudObj(int count)
    {
        for (int i = 0; i < count; i++)
            CloudObj.Create(m_CloudArea.transform, Vector3.zero, 400, -400, -900f, 900f);
    }

    public void OpenPvEMainWnd()
    {
        m_PvEMainWnd.SetActive(true);
        m_PvEEditTeamWnd.SetActive(false);
        m_ChooseGuildMemberWnd.SetActive(false);
        m_PvEPointLabel.text = GData.PlayerParams.m_MyPvEBattleData.iPvEPoint.ToString();
    }

    void OnEditTeamBtn(GameObject obj)
    {
        OpenPvEEditTeamWnd();
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.PVE_EDITTEAM_WND);
    }

    public void OpenPvEEditTeamWnd()
    {
        m_PvEMainWnd.SetActive(false);
        m_PvEEditTeamWnd.SetActive(true);
        m_ChooseGuildMemberWnd.SetActive(false);
        UpdateHeros(GData.PlayerParams.m_HeroDatas.Values.ToArray());
    }

    public void ClosePvEEditWnd()
    {
        OpenPvEMainWnd();
    }

    /// <summary>Redraws the team page from these heroes (one ball each, 180 apart).</summary>
    public void UpdateHeros(DB_HERO_DATA[] heroDatas)
    {
        foreach (PvEHeroBall ball in m_HeroBallList)
            Destroy(ball.gameObject);
        m_HeroBallList.Clear();
        for (int i = 0; i < heroDatas.Length; i++)
        {
            PvEHeroBall ball = PvEHeroBall.Create(m_HeroArea.transform, new Vector3(180 * (i % 4), -180 * (i / 4), 0), heroDatas[i], OnSelectHero, PvEHeroBall.ViewStatus.ATK);
            ball.UpdateData();
            m_HeroBallList.Add(ball);
        }
    }

    /// <summary>Shows the guild members that can be hired, one row each, 105 apart.</summary>
    public void ShowGuildMembers(MemberObj[] memberObjs)
    {
        foreach (PvEGuildObj row in m_GuildObjList)
            Destroy(row.gameObject);
        m_GuildObjList.Clear();
        for (int i = 0; i < memberObjs.Length; i++)
        {
            PvEGuildObj row = PvEGuildObj.Create(m_GuildMemberArea.transform, new Vector3(0, -105 * i, 0), memberObjs[i], OnChooseMember);
            row.SetData();
            m_GuildObjList.Add(row);
        }
        m_PvEMainWnd.SetActive(false);
        m_PvEEditTeamWnd.SetActive(false);
        m_ChooseGuildMemberWnd.SetActive(true);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.PVE_CHOOSE_GUILDMEMBER_WND);
    }
}

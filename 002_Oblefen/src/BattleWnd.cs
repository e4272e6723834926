using System.Collections.Generic;
using UnityEngine;
using TELRELIN.Battle;
using TELRELIN.GameData;

/// <summary>
/// The battle screen. It stands the player's heroes in the right BattleTeam and the defenders in
/// the left one, each by its line-up position, and carries the battle kind (PvE, point collection,
/// guild) that the menu and the quit request read. The menu button opens BattleMenu. The server
/// decides the outcome; a lost battle waits in m_bLose while its alert (m_Alert) is up.
/// </summary>
public class BattleWnd : MonoBehaviour
{
    /// <summary>String id of the text of the lost-battle alert.</summary>
    public const uint LOSE_STRING_ID = 5517;

    public GameObject m_BGCloudFront;
    public GameObject m_BGCloudRear;
    public GameObject m_MenuBtn;
    [HideInInspector]
    public BattleMenu m_BattleMenu;
    [HideInInspector]
    public GameObject m_BattleReportWnd;
    [HideInInspector]
    public GameObject m_Alert;
    [HideInInspector]
    public List<GameObject> m_JobIconCollect = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> m_BuffCollect = new List<GameObject>();
    [HideInInspector]
    public long lBattleStartTime;
    [HideInInspector]
    public bool m_PvEBattle;
    [HideInInspector]
    public bool m_PointCollectionBattle;
    [HideInInspector]
    public bool m_GuildBattle;
    /// <summary>Set by the network task when the map server logs in again during this battle.</summary>
    [HideInInspector]
    public bool m_Repatch;
    [HideInInspector]
    public bool m_bLose;
    [HideInInspector]
    public uint m_uMapID;
    [HideInInspector]
    public int m_nSeed;

    private BattleTeam m_LeftTeam;
    private BattleTeam m_RightTeam;

    void Awake()
    {
        m_LeftTeam = CreateTeam("LeftTeam", true);
        m_RightTeam = CreateTeam("RightTeam", false);
    }

    void Start()
    {
        UIEventListener.Get(m_MenuBtn).onClick = OpenMenu;
    }

    BattleTeam CreateTeam(string pName, bool bLeft)
    {
        GameObject obj = new GameObject(pName);
        obj.transform.parent = transform;
        obj.transform.localPosition = Vector3.zero;
        BattleTeam team = obj.AddComponent<BattleTeam>();
        team.Init(this, bLeft);
        return team;
    }

    public static Vector3 GetUnitSizeVector3(CHero.UnitSize eSize)
    {
        switch (eSize)
        {
            case CHero.UnitSize.US_NORMAL:
                return Vector3.one;
            case CHero.UnitSize.US_LARGER:
                return new Vector3(1.5f, 1.5f, 1f);
            default:
                return new Vector3(2f, 2f, 1f);
        }
    }

    public void OpenBattle(CHeroData[] RightHeros, uint uMapID, float fDropRateBonus, uint[] uTechDataIDs, byte[] bGetWaveDataItems, int nSeed)
    {
        Begin(uMapID, nSeed, false, false, false);
        AddHeros(m_RightTeam, RightHeros, uTechDataIDs, false);
    }

    public void OpenGuildBattle(CHero[] cPlayerHeros, uint uMapID, float fDropRateBonus, int nSeed, uint[] uPlayerTechDataIDs, byte[] bGetWaveDataItems)
    {
        Begin(uMapID, nSeed, false, false, true);
        AddHeros(m_RightTeam, cPlayerHeros);
    }

    public void OpenPointCollectionBattle(CHero[] cPlayerHeros, CHero[] cDefenderHeros, uint[] uPlayerTechDataIDs, int nSeed)
    {
        Begin(0, nSeed, false, true, false);
        AddHeros(m_RightTeam, cPlayerHeros);
        AddHeros(m_LeftTeam, cDefenderHeros);
    }

    public void OpenPvEBattle(CHero[] cPlayerHeros, CHero[] cDefenderHeros, uint[] uPlayerTechDataIDs, int nSeed)
    {
        Begin(0, nSeed, true, false, false);
        AddHeros(m_RightTeam, cPlayerHeros);
        AddHeros(m_LeftTeam, cDefenderHeros);
    }

    /// <summary>dPvPEventBuff: by BattleCalc.TeamIndex of a side, the event buffs all its heroes carry.</summary>
    public void OpenPvPBattle(CHeroData[] cPlayerHeros, CHeroData[] cDefenderHeros, uint[] uPlayerTechDataIDs, uint[] uDefenderTechDataIDs,
        int nSeed, bool bWinOrLose, int iRank, bool bReview, Dictionary<byte, List<uint>> dPvPEventBuff)
    {
        Begin(0, nSeed, false, false, false);
        AddHeros(m_RightTeam, cPlayerHeros, uPlayerTechDataIDs, false);
        AddHeros(m_LeftTeam, cDefenderHeros, uDefenderTechDataIDs, true);
        if (dPvPEventBuff == null)
            return;
        foreach (KeyValuePair<byte, List<uint>> buffs in dPvPEventBuff)
        {
            BattleTeam team = buffs.Key == BattleCalc.TeamIndex(true) ? m_LeftTeam : m_RightTeam;
            foreach (CTeamPos pos in team.m_Units.Keys)
            {
                foreach (uint uBuffID in buffs.Value)
                    team.BuffEffect(pos, uBuffID, true, true, 0f);
            }
        }
    }

    void Begin(uint uMapID, int nSeed, bool bPvE, bool bPointCollection, bool bGuild)
    {
        m_uMapID = uMapID;
        m_nSeed = nSeed;
        m_PvEBattle = bPvE;
        m_PointCollectionBattle = bPointCollection;
        m_GuildBattle = bGuild;
        m_bLose = false;
        m_Repatch = false;
        m_LeftTeam.Clear();
        m_RightTeam.Clear();
        if (m_BattleMenu != null)
            m_BattleMenu.ObjShow(false);
    }

    void AddHeros(BattleTeam team, CHeroData[] heros, uint[] uTechDataIDs, bool bEnemy)
    {
        if (heros == null)
            return;
        float[] fTechBonus = _WORKSHOPDATA_.GetTechBonus(uTechDataIDs);
        foreach (CHeroData hero in heros)
        {
            if (hero != null && hero.pDBData != null)
                team.AddUnit(new CHero(hero.pDBData, fTechBonus, hero.nPos, BattleCalc.TeamIndex(bEnemy)));
        }
    }

    void AddHeros(BattleTeam team, CHero[] heros)
    {
        if (heros == null)
            return;
        foreach (CHero hero in heros)
        {
            if (hero != null)
                team.AddUnit(hero);
        }
    }

    void OpenMenu(GameObject go)
    {
        if (m_BattleMenu == null)
        {
            m_BattleMenu = GData.dataLoadManager.LoadObject("BattleMenu", "ResGUI/BattleWnd/").GetComponent<BattleMenu>();
            m_BattleMenu.transform.parent = transform;
            m_BattleMenu.transform.localPosition = new Vector3(0f, 0f, -500f);
        }
        // SetTitle reads the stage's map and area names; battles without a stage keep the title.
        if (_GAMEDATA_<uint, _MAPDATA_>.GetData(m_uMapID) != null &&
            (m_GuildBattle || _GAMEDATA_<uint, _AREADATA_>.GetData(m_uMapID / 100) != null))
        {
            m_BattleMenu.SetTitle(m_uMapID, "1", m_GuildBattle);
        }
        m_BattleMenu.ObjShow(true);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.BATTLE_MENU);
    }

    /// <summary>
    /// Shows the lost-battle alert; its OK closes the battle. m_bLose stays set while the alert
    /// waits, so the game's exit prompt (which destroys m_Alert) can bring it back.
    /// </summary>
    public void BattleLose()
    {
        m_bLose = true;
        m_Alert = AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f),
            _STRINGDATA_.GetString(LOSE_STRING_ID), OnLoseOK).gameObject;
    }

    void OnLoseOK()
    {
        m_bLose = false;
        CloseBattle(true);
    }

    /// <summary>Leaves the battle for the map (bOpenMap) or the main window; both close this window.</summary>
    public void CloseBattle(bool bOpenMap)
    {
        if (m_Alert != null)
            Destroy(m_Alert);
        if (bOpenMap)
            MainScreen.self.OpenMapWndInner(true);
        else
            MainScreen.self.OpenMainWnd();
    }
}

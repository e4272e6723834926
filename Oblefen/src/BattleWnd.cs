using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN.Battle;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

/// <summary>
/// The battle screen. It stands the player's heroes in the right BattleTeam and the defenders in
/// the left one, each by its line-up position, and carries the battle kind (PvE, point collection,
/// guild) that the menu and the quit request read. The menu button opens BattleMenu. The server
/// decides the outcome; a lost battle waits in m_bLose while its alert (m_Alert) is up.
/// The fight itself (units acting, skills, the waves' enemies) is not written, and no data names
/// the enemies: this window plays a plain stand-in for it. The battle plays the map's waves (its
/// _WAVEDATA_ rows) one after another, WAVE_SECONDS of game time each, with no units fighting (a
/// battle with no waves in the data plays one); the time stands while the pause menu is up. A wave
/// that bGetWaveDataItems marks drops its items. After the last wave the battle sends the verify
/// request of its kind, and the reply closes it; a PvP battle, whose outcome came with it
/// (bWinOrLose), closes won or shows the lost alert.
/// </summary>
public class BattleWnd : MonoBehaviour
{
    /// <summary>String id of the text of the lost-battle alert.</summary>
    public const uint LOSE_STRING_ID = 5517;
    /// <summary>Game time that each wave of the stand-in fight lasts.</summary>
    public const float WAVE_SECONDS = 2f;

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
    /// <summary>The map's waves in order; one null entry for a battle with no waves in the data.</summary>
    private List<_WAVEDATA_> m_Waves = new List<_WAVEDATA_>();
    private int m_nWave;
    private float m_fWaveTime;
    private bool m_bPlaying;
    private byte[] m_bGetWaveDataItems;
    private List<uint> m_DropItems = new List<uint>();
    private bool m_PvPBattle;
    private bool m_bPvPWin;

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
        m_bGetWaveDataItems = bGetWaveDataItems;
        AddHeros(m_RightTeam, RightHeros, uTechDataIDs, false);
    }

    public void OpenGuildBattle(CHero[] cPlayerHeros, uint uMapID, float fDropRateBonus, int nSeed, uint[] uPlayerTechDataIDs, byte[] bGetWaveDataItems)
    {
        Begin(uMapID, nSeed, false, false, true);
        m_bGetWaveDataItems = bGetWaveDataItems;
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
        m_PvPBattle = true;
        m_bPvPWin = bWinOrLose;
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
        m_PvPBattle = false;
        m_bGetWaveDataItems = null;
        m_DropItems.Clear();
        m_Waves.Clear();
        for (uint n = 1; _GAMEDATA_<uint, _WAVEDATA_>.GetData(uMapID * 100 + n) != null; ++n)
            m_Waves.Add(_GAMEDATA_<uint, _WAVEDATA_>.GetData(uMapID * 100 + n));
        if (m_Waves.Count == 0)
            m_Waves.Add(null);
        m_nWave = 1;
        m_fWaveTime = 0f;
        m_bPlaying = true;
    }

    void Update()
    {
        if (!m_bPlaying || (m_BattleMenu != null && m_BattleMenu.gameObject.activeSelf))
            return;
        m_fWaveTime += Time.deltaTime;
        if (m_fWaveTime < WAVE_SECONDS)
            return;
        _WAVEDATA_ wave = m_Waves[m_nWave - 1];
        if (wave != null && m_bGetWaveDataItems != null && m_nWave <= m_bGetWaveDataItems.Length && m_bGetWaveDataItems[m_nWave - 1] != 0)
            m_DropItems.AddRange(wave.uDropItems.Where(u => u != 0));
        if (m_nWave < m_Waves.Count)
        {
            ++m_nWave;
            m_fWaveTime = 0f;
            ShowWave();
            return;
        }
        m_bPlaying = false;
        EndBattle();
    }

    /// <summary>The last wave is over: the verify request of the battle's kind goes out; its reply closes the battle.</summary>
    void EndBattle()
    {
        if (m_PvPBattle)
        {
            if (m_bPvPWin)
                CloseBattle(true);
            else
                BattleLose();
        }
        else if (m_PvEBattle)
            NetworkTask.PostPacket(new C2M_PvEVerifyBattle { nSeed = m_nSeed });
        else if (m_PointCollectionBattle)
            NetworkTask.PostPacket(new C2M_PointCollectionVerifyBattle { nSeed = m_nSeed });
        else if (m_GuildBattle)
            NetworkTask.PostPacket(new C2M_GuildVerifyBattle { uMapID = m_uMapID, nSeed = m_nSeed, uDropItems = m_DropItems.ToArray() });
        else
        {
            NetworkTask.PostPacket(new C2M_VerifyBattle { uMapID = m_uMapID, nSeed = m_nSeed, lBattleStartTime = lBattleStartTime,
                uDropItems = m_DropItems.ToArray() });
        }
    }

    /// <summary>The wave number in the menu's title; SetTitle reads the stage's map and area names, so battles without a stage keep the title.</summary>
    void ShowWave()
    {
        if (m_BattleMenu != null && _GAMEDATA_<uint, _MAPDATA_>.GetData(m_uMapID) != null &&
            (m_GuildBattle || _GAMEDATA_<uint, _AREADATA_>.GetData(m_uMapID / 100) != null))
        {
            m_BattleMenu.SetTitle(m_uMapID, m_nWave.ToString(), m_GuildBattle);
        }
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
        ShowWave();
        m_BattleMenu.ObjShow(true);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.BATTLE_MENU);
    }

    /// <summary>
    /// Shows the lost-battle alert; its OK closes the battle. m_bLose stays set while the alert
    /// waits, so the game's exit prompt (which destroys m_Alert) can bring it back.
    /// </summary>
    public void BattleLose()
    {
        m_bPlaying = false;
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
        {
            // A battle resumed at log-in comes before any map page was opened: open the first, as
            // MainScreen.OpenMapWnd does.
            if (MapWnd2.m_NowPage == 0)
                MapWnd2.m_NowPage = 1;
            MainScreen.self.OpenMapWndInner(true);
        }
        else
            MainScreen.self.OpenMainWnd();
    }
}

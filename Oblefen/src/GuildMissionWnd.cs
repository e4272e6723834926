/*
 * Drives the guild mission screen. Eight stage heads show how far each stage has progressed.
 * Picking a head opens a status panel with three difficulties, and picking a difficulty opens a
 * four-slot team editor that can send a request to start the battle. m_BeSelectMapID is set when a
 * stage is picked and holds the base map ID. SelectDifficult, ShowReward, EditTeam and
 * GoMissionBattle add the difficulty (0-2) to that base to reach their map data. m_PosNum records
 * which slot opened the hero picker, so GetSelectHero, the picker's callback, knows where to place
 * the chosen hero.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using TELRELIN;
using TELRELIN.GameData;
using Oblefen.Tasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols;
using TELRELIN.Network;

public class GuildMissionWnd : GeneralWnd<GuildMissionWnd>
{   
    /// <summary>
    /// Four team slots. Array order is the slot order used by EditTeam, GetSelectHero and
    /// GetSelectedHeroUID, and GoMissionBattle maps these slots into packet positions.
    /// </summary>
    public EditPvPTeamObj[]            m_EditTeamObjs  = new EditPvPTeamObj[4];
    /// <summary>
    /// Base map ID of the picked stage, taken from the server time and the stage position.
    /// Difficulties 0, 1 and 2 are stored under base, base+1 and base+2.
    /// </summary>
    [HideInInspector]
    public UInt32                   m_BeSelectMapID           = 0;

    /// <summary>
    /// Sprite name stems indexed by stage position 0-7. GetMapStatus appends "_off" and "_on" to
    /// them, so the atlas needs both names for each stem.
    /// </summary>
    private string[] m_Seal = { "Soul", "Ghost", "Evil", "Monster", "Demon", "Massacre", "Spirit", "Die" };
    /// <summary>
    /// Backdrop colours indexed by the same stage position as m_Seal. Both arrays must stay in step
    /// with m_SnakeHeadBtns.
    /// </summary>
    private Color[] m_SealColors = { new Color(0.22f, 1f, 0.29f), new Color(1, 0.52f, 0.96f), new Color(1, 0.55f, 0), new Color(0, 0.66f, 1),
                                     new Color(1, 0.09f, 0), new Color(0.75f,0.32f,1),new Color(1,1,0), new Color(0,0.41f,1)};

    public GameObject       m_MissionStatusArea        = null;
    public GameObject       m_MissionEditTeamArea      = null;

    // MissionStatusArea
    public GameObject[]         m_SnakeHeadBtns             = null; //0-7
    public GameObject[]         m_SnakeHeadSeals            = null; //0-7
    public GameObject           m_GuildMissionRuleBtn       = null;
    public GameObject           m_GuildMissionWaveObj       = null;
    public GameObject[]         m_Arrow                     = null;
    public UISprite[]           m_SnakeHeadPics             = null; //0-7
    public UISprite[]           m_SnakeHeadSealLines        = null; //0-7
    public UISprite[]           m_SnakeClickBoxes           = null; //0-7
    public UILabel              m_BattleTime                = null;

    public UILabel              m_MapStatusTitle            = null;
    public UILabel              m_MapStatusDescation        = null;
    public UISprite             m_SnakeSealColorBG          = null;
    public UISprite             m_SnakeSealWord             = null;
    public UISprite             m_SnakeSealLight            = null;
    public UISprite             m_SnakeSealPointLine        = null;
    public UISprite             m_SnakeSealPointEnergy      = null;
    public UILabel              m_SnakeSealPoint            = null;
    public UILabel[]            m_SnakeSealCosts            = null; //0-2
    public GameObject[]         m_SelectDifficultBtns       = null; //0-2

    //MissionEditTeamArea
    public UILabel              m_EditTeamMapTitle          = null;
    public UILabel              m_MapLimitDescation         = null;
    public GameObject[]         m_MapRewardBtns             = null; //0-2
    public UISprite[]           m_MapRewardPics             = null; //0-2
    public GameObject           m_BattleStartBtn            = null;
    public UISprite             m_GoBattleSprite            = null;

    public AlertHeroSelectWnd   m_AlertHeroSelectWnd        = null;

    /// <summary>
    /// Difficulty 0-2 chosen in SelectDifficult. Every later map lookup adds it to m_BeSelectMapID.
    /// </summary>
    private byte    m_BeSelectDifficult     = 0;
    /// <summary>
    /// Stays -1 until EditTeam runs. After that it is the index of the slot the hero picker fills.
    /// </summary>
    private int     m_PosNum                = -1;

    void Start()
    {
        // Click handlers are registered once. SetMissionMainWnd then fills in progress from the
        // guild info held at that moment.
        SetBtn();
        SetMissionMainWnd();

        GData.soundManager.PlayBgm("04_chara_take01", "ResDATA/BGM", false);
    }

    void Update()
    {
        // The first arrow hides once the stage strip's x passes 300, and the second once it drops
        // below -300.
        m_Arrow[0].SetActive(!(m_GuildMissionWaveObj.transform.localPosition.x > 300));
        m_Arrow[1].SetActive(!(m_GuildMissionWaveObj.transform.localPosition.x < -300));
    }

    void SetBtn()
    {
        UIEventListener.Get(m_GuildMissionRuleBtn).onClick += OpenRuleArea;
        foreach(GameObject Obj in m_SnakeHeadBtns)
        {
            // All heads share one handler, which finds the stage from the button's index in
            // m_SnakeHeadBtns.
            UIEventListener.Get(Obj).onClick += GetMapStatus;
        }
        foreach (GameObject Obj in m_SelectDifficultBtns)
        {
            UIEventListener.Get(Obj).onClick += SelectDifficult;
        }
        foreach(GameObject Obj in m_MapRewardBtns)
        {
            UIEventListener.Get(Obj).onClick += ShowReward;
        }
        foreach(EditPvPTeamObj Obj in m_EditTeamObjs)
        {
            UIEventListener.Get(Obj.gameObject).onClick += EditTeam;
        }
        UIEventListener.Get(m_BattleStartBtn).onClick += GoMissionBattle;
    }

    void OpenRuleArea(GameObject Obj)
    {
        // Opens the rule popup in front of this window at z -100, with a title and body from the
        // string table and no second title.
        GuildMoneyTreeRuleObj.Create(transform, new Vector3(0,0,-100), _STRINGDATA_.GetString(2402), string.Empty, _STRINGDATA_.GetString(2403));
    }

    void GetMapStatus(GameObject go)
    {
        // The pressed button's index is the stage position 0-7. It selects the schedule entry, the
        // seal name and the colour.
        int nMapPos = Array.IndexOf(m_SnakeHeadBtns, go);
        // Remaining seal fraction. A schedule of 40 gives 1 - 40/100 = 0.6. The float cast keeps
        // the division from truncating to 0 or 1.
        float fSealPoint = 1 - (float)GData.PlayerParams.m_GuildInfo.iMissionSchedule[nMapPos] / 100;
        
        m_MissionStatusArea.SetActive(true);
        m_BeSelectMapID = _MAPDATA_.GetGuildMapID(GData.PlayerParams.GetServerTimeTicks(), nMapPos);
        // The three difficulties are read from consecutive map IDs. The title and description come
        // from difficulty 0.
        _MAPDATA_[] DataArr = new _MAPDATA_[3] { _GAMEDATA_<uint, _MAPDATA_>.GetData(m_BeSelectMapID), 
                                                 _GAMEDATA_<uint, _MAPDATA_>.GetData(m_BeSelectMapID + 1), 
                                                 _GAMEDATA_<uint, _MAPDATA_>.GetData(m_BeSelectMapID + 2) };

        m_MapStatusTitle.text = DataArr[0].pName;
        m_MapStatusDescation.text = DataArr[0].pComment;
        m_SnakeSealColorBG.color = m_SealColors[nMapPos];
        m_SnakeSealWord.spriteName = m_Seal[nMapPos] + "_off";
        m_SnakeSealLight.spriteName = m_Seal[nMapPos] + "_on";
        m_SnakeSealPointLine.fillAmount = fSealPoint;
        if (fSealPoint > 0)
        {
            m_SnakeSealPointEnergy.gameObject.SetActive(true);
            // Moves the energy marker along a 180-wide bar centred on 0. A fraction of 0.6 gives x
            // = 180*0.6 - 90 = 18, and a fraction of 1 gives 90.
            m_SnakeSealPointEnergy.gameObject.transform.localPosition = new Vector3(180 * fSealPoint - 90, m_SnakeSealPointEnergy.gameObject.transform.localPosition.y, m_SnakeSealPointEnergy.gameObject.transform.localPosition.z);
        }
        else
        {
            // A stage with schedule 100 has fraction 0, so the marker is hidden.
            m_SnakeSealPointEnergy.gameObject.SetActive(false);
        }
        // Shows the same remaining amount in points. A schedule of 40 shows "60/100".
        int nReducePoint = 100 - GData.PlayerParams.m_GuildInfo.iMissionSchedule[nMapPos];
        m_SnakeSealPoint.text = nReducePoint + "/100";
        // Writes one cost per difficulty, so m_SnakeSealCosts needs at least three labels.
        for (int i = 0; i < DataArr.Count(); ++i)
        {
            m_SnakeSealCosts[i].text = _STRINGDATA_.GetString(2412) + DataArr[i].nCostAP.ToString();
        }
        // Registers the status panel with the back-key stack.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.GUILD_MISSION_STATUS);
    }

    void SelectDifficult(GameObject go)
    {
        int nDifficult = Array.IndexOf(m_SelectDifficultBtns, go);
        // Starting a new team clears every slot and greys the start button until GetSelectHero
        // places a hero.
        m_GoBattleSprite.color = Color.gray;
        foreach(EditPvPTeamObj Obj in m_EditTeamObjs)
        {
            Obj.Reset();
        }
        m_BeSelectDifficult = (byte)nDifficult;
        m_MissionStatusArea.SetActive(false);
        m_MissionEditTeamArea.SetActive(true);
        _MAPDATA_ MapData = _GAMEDATA_<uint, _MAPDATA_>.GetData(m_BeSelectMapID + (uint)nDifficult);
        // Colour code placed before the difficulty name: none for difficulty 0, green for 1, red
        // for 2. The name itself is string 2406 + difficulty.
        string[] sColors = { string.Empty , "[00ff00]", "[ff0000]" };
        m_EditTeamMapTitle.text = MapData.pName + sColors[nDifficult] + "(" + _STRINGDATA_.GetString((uint)(2406 + nDifficult)) + ")";
        // Each nonzero hazard flag adds its text. limitOption values 1-6 each add one restriction
        // text, and other values add none. This matches the default filter in EditTeam.
        m_MapLimitDescation.text = string.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}{9}", MapData.poison != 0 ? _STRINGDATA_.GetString(2413) + ". " : string.Empty,
                                                                                   MapData.silent != 0 ? _STRINGDATA_.GetString(2414) + ". " : string.Empty,
                                                                                   MapData.sleep != 0 ? _STRINGDATA_.GetString(2415) + ". " : string.Empty,
                                                                                   MapData.nosp != 0 ? _STRINGDATA_.GetString(2416) + ". " : string.Empty,
                                                                                   MapData.limitOption == 1 ? _STRINGDATA_.GetString(2417) + ". " : string.Empty,
                                                                                   MapData.limitOption == 2 ? _STRINGDATA_.GetString(2418) + ". " : string.Empty,
                                                                                   MapData.limitOption == 3 ? _STRINGDATA_.GetString(2419) + ". " : string.Empty,
                                                                                   MapData.limitOption == 4 ? _STRINGDATA_.GetString(2420) + ". " : string.Empty,
                                                                                   MapData.limitOption == 5 ? _STRINGDATA_.GetString(2421) + ". " : string.Empty,
                                                                                   MapData.limitOption == 6 ? _STRINGDATA_.GetString(2422) + ". " : string.Empty);
        // With no flag and no option the text is empty, so a fallback string is shown instead.
        if (m_MapLimitDescation.text == string.Empty)
        {
            m_MapLimitDescation.text = _STRINGDATA_.GetString(2423);
        }

        // A gift item ID of 0 means that reward slot is empty, so its button is hidden. Reward
        // slot n shows uGiftItem n+1.
        if (MapData.uGiftItem1 != 0)
        {
            m_MapRewardBtns[0].SetActive(true);
            _ITEMDATA_ data = _GAMEDATA_<uint, _ITEMDATA_>.GetData(MapData.uGiftItem1);
            m_MapRewardPics[0].LoadAndSetIconExbyItemIcon(data.pIcon, data.pPath);
        }
        else
        {
            m_MapRewardBtns[0].SetActive(false);
        }

        if (MapData.uGiftItem2 != 0)
        {
            m_MapRewardBtns[1].SetActive(true);
            _ITEMDATA_ data = _GAMEDATA_<uint, _ITEMDATA_>.GetData(MapData.uGiftItem2);
            m_MapRewardPics[1].LoadAndSetIconExbyItemIcon(data.pIcon, data.pPath);
        }
        else
        {
            m_MapRewardBtns[1].SetActive(false);
        }

        if (MapData.uGiftItem3 != 0)
        {
            m_MapRewardBtns[2].SetActive(true);
            _ITEMDATA_ data = _GAMEDATA_<uint, _ITEMDATA_>.GetData(MapData.uGiftItem3);
            m_MapRewardPics[2].LoadAndSetIconExbyItemIcon(data.pIcon, data.pPath);
        }
        else
        {
            m_MapRewardBtns[2].SetActive(false); 
        }
        // Registers the team editor with the back-key stack.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.GUILD_MISSION_EDIT);
    }

    void ShowReward(GameObject go)
    {
        // Re-reads the map for the current stage and difficulty, so the tip matches the rewards
        // SelectDifficult displayed.
        int rewardIndex = Array.IndexOf(m_MapRewardBtns, go);
        _MAPDATA_ MapData = _GAMEDATA_<uint, _MAPDATA_>.GetData(m_BeSelectMapID + m_BeSelectDifficult);
        _ITEMDATA_ ItemData;
        switch (rewardIndex)
        {
            case 0:
                ItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(MapData.uGiftItem1);
                break;
            case 1:
                ItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(MapData.uGiftItem2);
                break;
            case 2:
                ItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(MapData.uGiftItem3);
                break;
            default:
                // A button not found in m_MapRewardBtns gives index -1, and nothing is shown.
                return;
        }

        // The tip window is created once and reused afterwards. In both cases its data is set
        // again.
        if (ItemTipWnd.m_Self == null)
        {
            ItemTipWnd.Create(this.transform, new UnityEngine.Vector3(0, 0, -300), true);
            // Items with cType 2 use the equipment view. All other items use the plain item view.
            if (ItemData.cType != 2)
            {
                ItemTipWnd.m_Self.SetItemData(ItemData);
            }
            else
            {
                ItemTipWnd.m_Self.SetEquipData(ItemData);
            }
        }
        else
        {
            NGUITools.SetActive(ItemTipWnd.m_Self.gameObject, true);
            if (ItemData.cType != 2)
            {
                ItemTipWnd.m_Self.SetItemData(ItemData);
            }
            else
            {
                ItemTipWnd.m_Self.SetEquipData(ItemData);
            }
        }

        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ITEM_TIP_WND);
    }

    void EditTeam(GameObject go)
    {
        // Remembers which slot was clicked, so GetSelectHero can fill it when the picker returns.
        m_PosNum = Array.IndexOf(m_EditTeamObjs, go.GetComponent<EditPvPTeamObj>());
        // Destroys any earlier picker at once before opening a new one.
        if(m_AlertHeroSelectWnd != null)
            DestroyImmediate(m_AlertHeroSelectWnd.gameObject);

        BackKeys.self.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ALERT_HERO_SELECT);
        HeroSelectWnd.FilterType FilterType;
        _MAPDATA_ MapData = _GAMEDATA_<uint, _MAPDATA_>.GetData(m_BeSelectMapID + m_BeSelectDifficult);
        // limitOption values 1-6 map to the same restrictions the limit description lists. Any
        // other value uses the general guild filter.
        switch (MapData.limitOption)
        {
            case 1:
                FilterType = HeroSelectWnd.FilterType.R_ONLY;
                break;
            case 2:
                FilterType = HeroSelectWnd.FilterType.G_ONLY;
                break;
            case 3:
                FilterType = HeroSelectWnd.FilterType.B_ONLY;
                break;
            case 4:
                FilterType = HeroSelectWnd.FilterType.CHINA_ONLY;
                break;
            case 5:
                FilterType = HeroSelectWnd.FilterType.JAPAN_ONLY;
                break;
            case 6:
                FilterType = HeroSelectWnd.FilterType.INDIA_ONLY;
                break;
            default:
                FilterType = HeroSelectWnd.FilterType.GUILD_EDIT_TEAM;
                break;
        }
        // Opens the picker at z -500, in front of this window, allowing one hero. The result is
        // passed to GetSelectHero.
        m_AlertHeroSelectWnd = AlertHeroSelectWnd.Create(this.transform, new Vector3(0, 0, -500), HeroSelectWnd.WndSize.ROWS_4, 1, HeroSelectWnd.HeroNumType.TYPE_D, GetSelectHero, FilterType);
    }

    public void GoMissionBattle(GameObject go)
    {
        // At least one slot must hold a hero with a positive unique ID. Empty slots still add
        // their XID, for the duplicate check below.
        bool bCanFight = false;
        List<UInt32> XIDs = new List<UInt32>();
        foreach (EditPvPTeamObj Obj in m_EditTeamObjs)
        {
            if(Obj.m_HeroDBData != null && Obj.m_HeroDBData.lUniqID > 0)
            {
                bCanFight = true;
            }
            XIDs.Add(Obj.GetHeroXID());
        }
        if (!bCanFight)
        {
            return;
        }

        //TW检查
        if (GData.CheckCountry_TI())
        {
            // When GData.CheckCountry_TI() is true, a team with two heroes sharing a picture ID is
            // refused: the first repeat sends note 4632 and stops. XIDs with no hero data are
            // skipped.
            List<uint> WaitforCheck = new List<uint>();
            foreach (uint xid in XIDs)
            {
                _HERODATA_ data = _GAMEDATA_<uint, _HERODATA_>.GetData(xid);
                if (data != null)
                {
                    if (WaitforCheck.Contains(data.uPicid))
                    {
                        MainTask.m_MainTask.SendNote(4632);
                        return;
                    }
                    else WaitforCheck.Add(data.uPicid);
                }
            }
        }
        
        //检查服务器开关
        if (!GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.SSF_GUILD_MONEY_TREE))
        {
            // When the switch flag is off, an alert is shown and nothing is sent.
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(2429), null, false);
            return;
        }

        //检查挑战次数
        if (GData.PlayerParams.GetGuildBattleTime() <= 0)
        {
            // With no battles left, the player is offered the use of item 1019, and the answer
            // goes to OnUseItemAddCount. The battle is not started on this click either way.
            _ITEMDATA_ ChallengeToken = _GAMEDATA_<uint, _ITEMDATA_>.GetData(1019);
            if (ChallengeToken == null)
                return;
            AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), string.Format(_STRINGDATA_.GetString(2434), ChallengeToken.pName), new AlertYesNo.OnCallBack(OnUseItemAddCount));
            return;
        }

        //检查副本是否已开启
        _MAPDATA_ MapData = _GAMEDATA_<uint, _MAPDATA_>.GetData(m_BeSelectMapID + m_BeSelectDifficult);
        // Shifts server time back by three hours before taking whole days, so the day number
        // changes at 03:00 instead of midnight.
        TimeSpan CheckTime = new TimeSpan(GData.PlayerParams.GetServerTimeTicks()) - new TimeSpan(3, 0, 0);
        // Example: at 02:00 server time the shifted span is still short of the next whole day, so
        // the previous day's number is checked. CheckGuildMapID decides whether the map is open on
        // that day.
        int nDayNumber = (int)CheckTime.TotalDays;
        // A missing map is treated the same as a closed one.
        if (MapData == null || ! MapData.CheckGuildMapID(nDayNumber))
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(2426), null, false);
            return;
        }

        C2M_GuildCreateBattle GuildCreateBattle = new C2M_GuildCreateBattle();
        // Slots 0 and 3 keep their positions. Slot 1 goes to lHeroIDs[2] and slot 2 to
        // lHeroIDs[1]. Empty slots send 0.
        GuildCreateBattle.lHeroIDs[0] = m_EditTeamObjs[0].m_HeroDBData != null ? m_EditTeamObjs[0].m_HeroDBData.lUniqID : 0;
        GuildCreateBattle.lHeroIDs[2] = m_EditTeamObjs[1].m_HeroDBData != null ? m_EditTeamObjs[1].m_HeroDBData.lUniqID : 0;
        GuildCreateBattle.lHeroIDs[1] = m_EditTeamObjs[2].m_HeroDBData != null ? m_EditTeamObjs[2].m_HeroDBData.lUniqID : 0;
        GuildCreateBattle.lHeroIDs[3] = m_EditTeamObjs[3].m_HeroDBData != null ? m_EditTeamObjs[3].m_HeroDBData.lUniqID : 0;
        GuildCreateBattle.uMapID = MapData.id;
        NetworkTask.PostPacket(GuildCreateBattle);
    }

    /// <summary>
    /// Callback of the yes/no alert. Without any 1019 item it only shows an alert; otherwise it
    /// asks the server to add a battle count.
    /// </summary>
    private void OnUseItemAddCount()
    {
        if (GData.PlayerParams.GetItemNum(1019) <= 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(3828), null, false);
        }
        else
            NetworkTask.PostPacket(new C2M_AddGuildBattleCount());
    }

    private void SetMissionMainWnd()
    {
        // Guide 46 plays while the guild mission guide flag is still unset.
        if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.GuildMissionNewHand))
            NewHandWnd.ShowNewHand(46);

        // The click boxes are kept but hidden only while guide group 46 is the current step.
        // Otherwise they are destroyed.
        foreach (UISprite sp in m_SnakeClickBoxes)
        {
            if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndex].uGroup == 46)
            {
                sp.gameObject.SetActive(false);
            }
            else
            {
                DestroyImmediate(sp.gameObject);
            }
        }


        // The sum of all eight schedules. 800 means every stage is at 100.
        int nScheduleSum = 0;

        foreach (int i in GData.PlayerParams.m_GuildInfo.iMissionSchedule)
        {
            nScheduleSum += i;
        }

        // The saved completion mark is cleared whenever the stages are not all full, so guide 48
        // can play again after the next full clear.
        if (nScheduleSum != 800 && PlayerPrefs.GetInt("GuildMissionComplite") == 1)
        {
            PlayerPrefs.SetInt("GuildMissionComplite", 0);
        }

        // Guide 48 plays only when the first guide is done, every stage is full and the mark is
        // not 1.
        if (GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.GuildMissionNewHand) && nScheduleSum == 800 && PlayerPrefs.GetInt("GuildMissionComplite") != 1)
        {
            NewHandWnd.ShowNewHand(48);
        }

        m_BattleTime.text = _STRINGDATA_.GetString(8208) + GData.PlayerParams.GetGuildBattleTime();

        // Each head's seal line and picture fade as its stage progresses. A schedule of 25 gives
        // fill and alpha 0.75, and 100 gives 0. Dividing by 100f keeps the result fractional.
        for(int i = 0; i < m_SnakeHeadSealLines.Count(); ++i)
        {
            float fLineStatus = 1 - GData.PlayerParams.m_GuildInfo.iMissionSchedule[i] / 100f;
            m_SnakeHeadSealLines[i].fillAmount = fLineStatus;
            m_SnakeHeadPics[i].alpha = fLineStatus;
        }
    }

    void GetSelectHero(List<DB_HERO_DATA> heroList)
    {
        // An empty or null result clears the slot the picker was opened for and recomputes the
        // start button tint.
        if (heroList == null || heroList.Count == 0)
        {
            m_EditTeamObjs[m_PosNum].Reset();
            m_GoBattleSprite.color = Color.gray;
            foreach (EditPvPTeamObj Obj in m_EditTeamObjs)
            {
                if(Obj.m_HeroDBData != null && Obj.m_HeroDBData.lUniqID > 0)
                {
                    m_GoBattleSprite.color = Color.white;
                }
            }
            return;
        }
        // If the picked hero already sits in another slot, the two slots swap. Example: slots A,
        // B, C, D with m_PosNum 3 and B picked become A, D, C, B.
        DB_HERO_DATA ExchangeHeroData = new DB_HERO_DATA();
        int nSamePos = -1;

        for (int i = 0;i<m_EditTeamObjs.Length;++i)
        {
            DB_HERO_DATA HeroData = (i != m_PosNum) ? m_EditTeamObjs[i].m_HeroDBData : heroList[0];
            if(i != m_PosNum && HeroData != null && HeroData.lUniqID == heroList[0].lUniqID)
            {
                ExchangeHeroData = m_EditTeamObjs[m_PosNum].m_HeroDBData;
                nSamePos = i;
            }
        }

        // The voice line is keyed by the picked hero's picture ID and plays only when its data
        // exists.
        ProtoHero pickedHero = new ProtoHero(heroList[0]);
        if(pickedHero.XmlData != null)
        GData.soundManager.PlayVoice("edit01", pickedHero.XmlData.uPicid.ToString(), true);

        // Only the first hero in the list is used.
        m_EditTeamObjs[m_PosNum].UpdateData(heroList[0]);
        if(nSamePos != -1)
        {
            m_EditTeamObjs[nSamePos].UpdateData(ExchangeHeroData);
        }
        // The start button turns white if any slot holds a hero with a positive unique ID.
        m_GoBattleSprite.color = Color.gray;
        foreach (EditPvPTeamObj Obj in m_EditTeamObjs)
        {
            if (Obj.m_HeroDBData != null && Obj.m_HeroDBData.lUniqID > 0)
            {
                m_GoBattleSprite.color = Color.white;
            }
        }
    }

    public void ObjShow(bool bShow)
    {
        // Showing the window resets it to the stage overview with both panels closed, and sets the
        // main screen title and background.
        if (bShow)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            m_MissionStatusArea.SetActive(false);
            m_MissionEditTeamArea.SetActive(false);
            MainScreen.self.ChangeTitleAndBg(2401, "mainscreen_title_green", "mainscreen_bg", "ui01");
        }
        else if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Goes back from the team editor to the status panel of the same stage.
    /// </summary>
    public void ReturnToStatus()
    {
        m_MissionStatusArea.SetActive(true);
        m_MissionEditTeamArea.SetActive(false);
    }

    /// <summary>
    /// Returns one entry per slot in slot order, not in the reordered packet order used by
    /// GoMissionBattle.
    /// </summary>
    public List<long> GetSelectedHeroUID()
    {
        List<long> HeroUIDs = new List<long>();
        for(int i = 0; i < m_EditTeamObjs.Length; ++i)
        {
            HeroUIDs.Add(m_EditTeamObjs[i].GetHeroUID());
        }
        return HeroUIDs;
    }

    /// <summary>
    /// Returns -1 until a slot has been clicked.
    /// </summary>
    public int GetPosNum()
    {
        return m_PosNum;
    }
}

/*
 * Drives a Unity NGUI PvP screen. It shows the player's rank, points and remaining battles, up to
 * three opponent teams drawn from GData.PlayerParams.m_PvPBattleDefenders, and a row of the
 * player's own heroes. Panels are switched on and off so that the defender view, team editor,
 * battle review, rule text or shop shows as each button is pressed. The team editor serves two
 * flows: OnPvPEdit and CloseAndSaveTeam edit the defence team and send C2M_SetPvPTeam, while
 * BattleStart and OnPvPBattleStartBtn pick an attack team and send C2M_StartPvPBattle. Slots are
 * filled through AlertHeroSelectWnd and its GetSelectHero callback. m_NowDefenders, m_DefenderTeam
 * and m_cPosNum carry the choice between these calls, so BattleStart must run before
 * OnPvPBattleStartBtn.
 */
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using Oblefen.Tasks;
using System;
using System.Linq;

public class PvPWnd : GeneralWnd<PvPWnd>
{
    /// <summary>
    /// Holds the main buttons; it is shown together with the defender panel and hidden while the
    /// editor or the review is open.
    /// </summary>
    public GameObject m_PvPBtnArea;
    public GameObject m_PvPEditBtn;             //設定隊伍按鈕
    public GameObject m_RuleBtn;                //說明按鈕
    public GameObject m_RankingBoardBtn;        //排行榜按鈕
    public GameObject m_GetBonusBtn;            //得分商店按鈕
    public GameObject m_BattleReveiwBtn;        //戰報按鈕

    public GameObject m_MyPvPRank;               //玩家PvP名次旗子動畫物件
    public UILabel m_MyPvPRankLabel;              //玩家PvP名次旗子文字

    public GameObject m_HeroArea;               //Nature防守武將
    /// <summary>
    /// Filled by SetPvPHero with one spawned MapHeroObj per shown hero; SetPvPHero and CleanHero
    /// destroy and clear these objects before the list is reused.
    /// </summary>
    public List<MapHeroObj> m_MapHeroObjList = new List<MapHeroObj>();  // 武将数据

    public GameObject m_PvPDefenderArea;        //防守面板
    /// <summary>
    /// Slot i of every three-element array below shows m_NowDefenders[i]; the click handlers find
    /// the slot again with Array.IndexOf on m_HeroObjFace or m_BattleStart.
    /// </summary>
    public GameObject[] m_PvPDefendersObj = new GameObject[3]; //防守隊伍
    public UILabel[] m_DefendersNameLabel = new UILabel[3];    //防守隊伍玩家名字
    public UILabel[] m_DefenderRankLabel = new UILabel[3];    //防守隊伍PvP名次
    public UILabel[] m_AdviceLvLabel = new UILabel[3];     //推薦戰力
    public GameObject[] m_BattleStart = new GameObject[3]; //對戰按鈕
    public UISprite[] m_HeroObjCase = new UISprite[3];     //武將底圖
    public UISprite[] m_HeroObjFace = new UISprite[3];     //武將臉部

    public GameObject m_ShowDefenderTeam;               //顯示防守隊伍強大駙毯
    /// <summary>
    /// One entry per hero of the previewed team; ShowDefenderTeam hides the entries past that
    /// team's hero count.
    /// </summary>
    public GameObject[] m_DefenderTeamHerobj = new GameObject[4];       //武將外圍物件
    public UISprite[] m_ShowDefenderHeroFace = new UISprite[4];         //武將臉部
    public UILabel[] m_ShowDefenderLvLabel = new UILabel[4];            //武將等級
    public UISprite[] m_ShowDefenderRankSprite = new UISprite[4];       //武將Rank
    public GameObject m_BlackBtn;                                       //關掉面板

    public UILabel m_PvPBonusPointLabel;        //玩家得分文字
    public UILabel m_SurplusCountLabel;         //剩餘次數文字
    public GameObject m_ChangeDefenderBtn;      //更換對手按鈕
    public GameObject m_GetRewardBtn;           //領取獎勵按鈕
    /// <summary>
    /// Editor slot 0 to 3 chosen in ClickEditObj; GetSelectHero writes the picked hero into this
    /// slot and GetPosNum exposes it.
    /// </summary>
    private byte m_cPosNum;                     //編輯第幾個
    public GameObject m_PvPEditTeamArea;
    public AlertHeroSelectWnd m_AlertHeroSelectWnd;
    public GameObject m_PvPBattleStartBtn;      //設定完自己隊伍後出戰按鈕
    public UILabel m_PvPEditTeamTitleLabel;     //設定隊伍與編輯標題文字

    /// <summary>
    /// Starts empty so BattleStart and ShowDefenderTeam return at once until SetDefenders has
    /// chosen opponents; an empty candidate pool leaves the previous choice in place.
    /// </summary>
    private PVP_BATTLE_DATA[] m_NowDefenders = new PVP_BATTLE_DATA[0];   //這次對戰的對象
    private System.Random m_Random = new System.Random();
    /// <summary>
    /// Cached in BattleStart so ConfirmToBuyCount can compare it with the player's points after the
    /// dialog is confirmed.
    /// </summary>
    private int m_BuyCountPrice;                //購買次數價格

    /// <summary>
    /// Slot index to position flag: 0 is _BATTLE_POS1_, 1 is _BATTLE_POS1_2_, 2 is _BATTLE_POS1_1_,
    /// 3 is _BATTLE_POS1_3_; OnPvPEdit, CloseAndSaveTeam and OnPvPBattleStartBtn all use this same
    /// mapping.
    /// </summary>
    public EditPvPTeamObj[] m_EditTemObjs = new EditPvPTeamObj[4];
    /// <summary>
    /// Index into m_NowDefenders set by BattleStart; OnPvPBattleStartBtn sends that opponent to the
    /// server.
    /// </summary>
    private int m_DefenderTeam;

    /// <summary>
    /// Set by OnChangeDefenderBtn so that the next SetDefenders keeps the player's hero row;
    /// SetDefenders clears it again.
    /// </summary>
    private bool m_TouchChangeDefender;     //有按到更換

    public GameObject m_PvPEventBuffObj;        //目前事件增益按鈕
    public UILabel m_ChangeBuffTimeLabel;       //下次更換時間

    public GameObject m_PvPReviewArea;          //戰報區
    public UIGrid m_PvPReviewGrid;
    private List<PvPReviewObj> m_PvPReviewObjList = new List<PvPReviewObj>();
    /// <summary>
    /// Last list drawn by ShowBattleReveiw; only its first entry's lTime is compared to decide
    /// whether to rebuild.
    /// </summary>
    private List<PVP_REVIEW_DATA> m_PvPReviewObjData = new List<PVP_REVIEW_DATA>();
    /// <summary>
    /// When true, SetDefenders opens the review after drawing; it is reset there unless the
    /// candidate pool is empty, since that case returns early.
    /// </summary>
    public bool m_Review = false;

    public GuildMoneyTreeRuleObj m_PvPRuleArea; //規則面板
    public UILabel m_PvPHistoryRankLabel;       //歷史最高名次       
    public UILabel m_PvPRuleTitleLabel;         //規則標題
    public UILabel m_PvPRuleContextLabel;       //規則內容

    /// <summary>
    /// Keyed by buff kind; OnBuffShow indexes keys 0 through 6, so each of them must be present
    /// before the buff button is pressed.
    /// </summary>
    private Dictionary<byte, List<uint>> m_PvPEventBuff;    //目前活動中的增益列表
    /// <summary>
    /// DateTime ticks of the next buff change; 0 means none is known, and the buff button shows
    /// only while this lies in the future.
    /// </summary>
    private long m_ChangeBuffTime;      //增益下次換的時間

    /// <summary>
    /// Fire effects spawned per hero by ShowDefenderTeam, kept so the next preview can destroy
    /// them.
    /// </summary>
    private List<GameObject> m_HeroParticleObj = new List<GameObject>();    // 英雄火焰動態特效List

    public PvPShopWnd m_PvPShopWnd;
    public GameObject m_PvPShopArea;

    private void Start()
    {
        // Handlers are attached here, once; every panel then starts hidden until SetDefenders or
        // another view opens it.
        SetBtn();
        m_ShowDefenderTeam.SetActive(false);
        m_PvPBtnArea.SetActive(false);
        m_PvPDefenderArea.SetActive(false);
        m_PvPEditTeamArea.SetActive(false);
        m_PvPReviewArea.SetActive(false);

        m_PvPRuleArea.gameObject.transform.position = new Vector3(0, 0, -1350);    //第一次使用的時候初始化此位置
        m_PvPRuleArea.gameObject.SetActive(false);  //第一次使用的時候初始化規則物件失能
    }

    // 设定按钮
    private void SetBtn()
    {                   
        // Each line uses +=, so calling SetBtn again would attach a second handler to every
        // button.
        UIEventListener.Get(m_PvPEditBtn).onClick += OnPvPEdit;              //設定隊伍
        UIEventListener.Get(m_RuleBtn).onClick += OnRuleShow;                //說明
        UIEventListener.Get(m_RankingBoardBtn).onClick += OnRankingBoard;    //排行榜
        // This click is handled by MainScreen.self.GetPVPShopData and not by this class.
        UIEventListener.Get(m_GetBonusBtn).onClick += MainScreen.self.GetPVPShopData;    //得分商店
        UIEventListener.Get(m_BattleReveiwBtn).onClick += OnBattleReveiw;    //戰報
        UIEventListener.Get(m_BlackBtn).onClick += OnBlackBtn;               //關面板
        UIEventListener.Get(m_ChangeDefenderBtn).onClick += OnChangeDefenderBtn;
        UIEventListener.Get(m_GetRewardBtn).onClick += OnGetRewardBtn;
        UIEventListener.Get(m_PvPBattleStartBtn).onClick += OnPvPBattleStartBtn;
        UIEventListener.Get(m_PvPEventBuffObj).onClick += OnBuffShow;

        // 設定娛樂編輯隊伍區
        foreach (var herObj in m_HeroObjFace)
        {
            // The listener sits on the face sprite's GameObject, and OnShowDefenderTeam turns that
            // sprite back into a slot index.
            UIEventListener.Get(herObj.gameObject).onClick += OnShowDefenderTeam;
        }

        foreach (var start in m_BattleStart)
        {
            // OnBattleStartTeam maps the clicked button to its slot with Array.IndexOf.
            UIEventListener.Get(start).onClick += OnBattleStartTeam;
        }

        foreach (var editObj in m_EditTemObjs)
        {
            // Each editor slot opens the hero picker for its own index through OnClickEditObj.
            UIEventListener.Get(editObj.gameObject).onClick += OnClickEditObj;
        }
    }    

    /// <summary>
    /// 打開Wnd時關閉防守隊伍畫面
    /// </summary>
    public void ClosePvPWnd()
    {
        // Hides every panel, the shop area included, which Start does not touch.
        m_ShowDefenderTeam.SetActive(false);
        m_PvPBtnArea.SetActive(false);
        m_PvPDefenderArea.SetActive(false);
        m_PvPEditTeamArea.SetActive(false);
        m_PvPReviewArea.SetActive(false);
        m_PvPRuleArea.gameObject.SetActive(false);
        m_PvPShopArea.SetActive(false);
    }

    /// <summary>
    /// 像GameServer要求PvP的目標
    /// </summary>
    public void GetDefenders()
    {
        // The stored battle data is replaced by an empty PVP_BATTLE_DATA, and that same object
        // goes out as playerPvPData in the request.
        GData.PlayerParams.m_MyPvPBattleData = new PVP_BATTLE_DATA();
        NetworkTask.PostPacket(new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetPvPBattleData() { playerPvPData = GData.PlayerParams.m_MyPvPBattleData });
    }

    // 设防守者名单
    public void SetDefenders(PVP_BATTLE_DATA myData, Dictionary<byte, List<uint>> t_PvPEventBuff = null, long t_ChangeBuffTime = 0)
    {
        // Switches to the defender view and closes the editor and the review.
        m_PvPBtnArea.SetActive(true);
        m_PvPDefenderArea.SetActive(true);
        m_PvPEditTeamArea.SetActive(false);
        m_PvPReviewArea.SetActive(false);

        // Each optional argument replaces the stored value only when given; OnChangeDefenderBtn
        // passes null, null and 0 so the stored data is reused.
        if (t_ChangeBuffTime != 0)
        {
        m_ChangeBuffTime = t_ChangeBuffTime;
        }

        if (myData != null)
        {
            GData.PlayerParams.m_MyPvPBattleData = myData;
        }

        if (t_PvPEventBuff != null)
        {
            m_PvPEventBuff = t_PvPEventBuff;
        }

        // Compares against DateTime.Now.Ticks; a stored time tomorrow shows the button with that
        // time formatted as yyyy/MM/dd HH:mm, while 0 or a past time hides it.
        if (m_ChangeBuffTime == 0 || m_ChangeBuffTime < DateTime.Now.Ticks)
        {
            m_PvPEventBuffObj.SetActive(false);
        }
        else
        {
            m_PvPEventBuffObj.SetActive(true);
            m_ChangeBuffTimeLabel.text = new DateTime(m_ChangeBuffTime).ToString("yyyy/MM/dd HH:mm");
        }
        
        // The pool size picks the layout: 0 hides all three slots and returns after drawing labels
        // and the own team, 1 or 2 show the whole pool, and 3 or more draw three distinct entries
        // at random.
        switch (GData.PlayerParams.m_PvPBattleDefenders.Count())
        {
            case 0: //0隻隊伍
                m_PvPDefendersObj[0].SetActive(false);
                m_PvPDefendersObj[1].SetActive(false);
                m_PvPDefendersObj[2].SetActive(false);
                SetLable();
                SetPvPHero(GData.PlayerParams.m_MyPvPBattleData.cHeroDatas.ToList());
                return;

            case 1://1隻隊伍
                m_NowDefenders = GData.PlayerParams.m_PvPBattleDefenders;
                m_PvPDefendersObj[0].SetActive(true);
                m_PvPDefendersObj[1].SetActive(false);
                m_PvPDefendersObj[2].SetActive(false);
                break;

            case 2://2隻隊伍
                m_NowDefenders = GData.PlayerParams.m_PvPBattleDefenders;
                m_PvPDefendersObj[0].SetActive(true);
                m_PvPDefendersObj[1].SetActive(true);
                m_PvPDefendersObj[2].SetActive(false);
                break;

            default:
                // Each loop body runs once, but "i--; continue" repeats the draw until it differs
                // from the earlier picks; with a pool of exactly 3, the third draw retries until
                // it hits the one index left.
                int iNum1 = -1;
                int iNum2 = -1;
                int iNum3 = -1;
                iNum1 = m_Random.Next(0, GData.PlayerParams.m_PvPBattleDefenders.Count());
                for (int i = 0; i < 1; i++)
                {                    
                    iNum2 = m_Random.Next(0, GData.PlayerParams.m_PvPBattleDefenders.Count());
                    if (iNum2 == iNum1)
                    {
                        i--; continue;
                    }
                }
                for (int i = 0; i < 1; i++)
                {
                    iNum3 = m_Random.Next(0, GData.PlayerParams.m_PvPBattleDefenders.Count());
                    if (iNum3 == iNum1 || iNum3 == iNum2)
                    {
                        i--; continue;
                    }
                }                
                PVP_BATTLE_DATA defender1 = GData.PlayerParams.m_PvPBattleDefenders[iNum1];
                PVP_BATTLE_DATA defender2 = GData.PlayerParams.m_PvPBattleDefenders[iNum2];
                PVP_BATTLE_DATA defender3 = GData.PlayerParams.m_PvPBattleDefenders[iNum3];

                m_NowDefenders = new PVP_BATTLE_DATA[3] { defender1 ,defender2,defender3 };
                m_PvPDefendersObj[0].SetActive(true);
                m_PvPDefendersObj[1].SetActive(true);
                m_PvPDefendersObj[2].SetActive(true);
                break;
        }

        // Fills only as many slots as there are current defenders; hidden slots keep their old
        // text.
        for (int i = 0; i < m_NowDefenders.Count(); i++)
        {
            m_DefendersNameLabel[i].text = m_NowDefenders[i].sNameString;
            m_DefenderRankLabel[i].text = m_NowDefenders[i].iRank.ToString();

            // If the main hero has no game data, the face and case sprites keep whatever they
            // showed before.
            _HERODATA_ xHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_NowDefenders[i].uMainHeroID);
            if (xHeroData != null)
            {
                m_HeroObjFace[i].transform.localScale = new Vector3(0, 0, 1);
             // The face comes from ResDATA/MERC_BALL/ named by the hero's uPicid; the case sprite
             // is picked from the hero's attribute.
             m_HeroObjFace[i].LoadAndSetIconEx(xHeroData.uPicid.ToString(), "ball_1", "ResDATA/MERC_BALL/", true, false);

                m_HeroObjCase[i].spriteName = TransData.AttribBallName(xHeroData.cAttrib);  //屬性底圖
            }
            // The advice value is the highest nLevel in the team, for example levels 30, 45 and 12
            // give 45; a team with no heroes shows 0.
            int iMaxLevel = 0;
            foreach (var xHeroDB in m_NowDefenders[i].cHeroDatas)
            {
                if (xHeroDB.nLevel > iMaxLevel)
                {
                    iMaxLevel = xHeroDB.nLevel;
                }
            }
            m_AdviceLvLabel[i].text = iMaxLevel.ToString();
        }

        SetLable();

        // After a change-opponent click the player's hero row is left as it is; in every other
        // case it is rebuilt from m_MyPvPBattleData.
        if (m_TouchChangeDefender)
        {
            m_TouchChangeDefender = false;
        }
        else
        {
            SetPvPHero(GData.PlayerParams.m_MyPvPBattleData.cHeroDatas.ToList());
        }

        // Opens the review only after the defender view is drawn; the flag is then cleared so it
        // fires once.
        if (m_Review)
        {
            OnBattleReveiw(null);
        }
        m_Review = false;
    }

    /// <summary>
    /// Only redraws the labels, so m_MyPvPBattleData must already hold the new battle count.
    /// </summary>
    public void BuyBattleCount()    // 购买次数
    {
        SetLable();
    }

    /// <summary>
    /// With flag true the player's hero row is removed first, then the defence editor opens as if
    /// its button had been pressed.
    /// </summary>
    public void GoPvPEditWnd(bool flag = false)
    {
        if (flag)
        {
            CleanHero();
        }

        OnPvPEdit(m_PvPEditBtn);
    }

    // 设文字
    private void SetLable()
    {
        // Rank and remaining count get prefixes from string ids 8207 and 8208; the points label
        // shows the bare number.
        m_MyPvPRankLabel.text = _STRINGDATA_.GetString(8207) + GData.PlayerParams.m_MyPvPBattleData.iRank.ToString();
        m_PvPBonusPointLabel.text = GData.PlayerParams.m_MyPvPBattleData.iPvPPoint.ToString();
        m_SurplusCountLabel.text = _STRINGDATA_.GetString(8208) + GData.PlayerParams.m_MyPvPBattleData.bPvPCount.ToString();
    }

    /// <summary>
    /// 設定隊伍
    /// </summary>
    /// <param name="obj"></param>
    private void OnPvPEdit(GameObject obj)
    {
        // Opens the editor for the defence team; the start button stays hidden here, whereas
        // BattleStart shows it.
        MainScreen.self.ChangeTitleAndBg(8202);        
        m_PvPEditTeamTitleLabel.text = _STRINGDATA_.GetString(8213);

        m_PvPBtnArea.SetActive(false);
        m_PvPDefenderArea.SetActive(false);
        m_PvPEditTeamArea.SetActive(true);
        m_PvPBattleStartBtn.SetActive(false);
        m_PvPReviewArea.SetActive(false);

        // All slots are cleared first so that heroes no longer in the team do not linger.
        foreach (EditPvPTeamObj editObj in m_EditTemObjs)
        {
            editObj.Reset();
        }
        
        // The flag checks run in order, so a hero with more than one position bit lands in the
        // first matching slot, and a hero with none is not placed.
        foreach (DB_HERO_DATA xHeroDB in GData.PlayerParams.m_MyPvPBattleData.cHeroDatas)
        {
            if ((xHeroDB.uFlag & MyDefine._BATTLE_POS1_) != 0)
            {
                m_EditTemObjs[0].UpdateData(xHeroDB);
                continue;
            }

            if ((xHeroDB.uFlag & MyDefine._BATTLE_POS1_2_) != 0)
            {
                m_EditTemObjs[1].UpdateData(xHeroDB);
                continue;
            }

            if ((xHeroDB.uFlag & MyDefine._BATTLE_POS1_1_) != 0)
            {
                m_EditTemObjs[2].UpdateData(xHeroDB);
                continue;
            }

            if ((xHeroDB.uFlag & MyDefine._BATTLE_POS1_3_) != 0)
            {
                m_EditTemObjs[3].UpdateData(xHeroDB);
                continue;
            }
        }

        // Adds a back-key entry for this editor mode.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL,BackKeys.BackBtnType.PVP_WND_EDIT_MYTEAM);
    }

    public void CloseAndSaveTeam()
    {
        // With all four slots empty, the stored team and the server are left unchanged: an alert
        // shows and the back action runs instead.
        if (m_EditTemObjs[0].m_HeroDBData == null && m_EditTemObjs[1].m_HeroDBData == null && m_EditTemObjs[2].m_HeroDBData == null && m_EditTemObjs[3].m_HeroDBData == null)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(8219), null);
            BackKeys.self.PlayBackFunc();
            return;
        }

        MainScreen.self.ChangeTitleAndBg(8201);
        // PVP_TEAM is 0x780, the mask of the four position bits; XOR with uint.MaxValue gives its
        // complement, so the AND below clears any old position before the new one is set.
        const uint uClearFlag = (uint)DB_HERO_DATA.FLAG.PVP_TEAM;
        const uint uClearFlagQuery= uClearFlag ^ uint.MaxValue;

        // For each filled slot the PvP position bits are cleared and the slot's own bit is set; a
        // hero in slot 2 ends up with only _BATTLE_POS1_1_ among them. These flags are written
        // onto the slots' DB_HERO_DATA objects before the duplicate check below runs.
        List<DB_HERO_DATA> playerHeroList = new List<DB_HERO_DATA>();
        List<uint> playerHeroXIDList = new List<uint>(); 
        for (int i = 0; i < 4; i++)
        {
            if (m_EditTemObjs[i].m_HeroDBData == null)
            {
                continue;
            }

            m_EditTemObjs[i].m_HeroDBData.uFlag &= uClearFlagQuery;

            uint pos = 0;
            switch (i)
            {
                case 0: pos = MyDefine._BATTLE_POS1_; break;
                case 1: pos = MyDefine._BATTLE_POS1_2_; break;
                case 2: pos = MyDefine._BATTLE_POS1_1_; break;
                case 3: pos = MyDefine._BATTLE_POS1_3_; break;
                default: break;
            }

            m_EditTemObjs[i].m_HeroDBData.uFlag |= pos; // 設定部隊傭兵位置
          
            playerHeroList.Add(m_EditTemObjs[i].m_HeroDBData);
            playerHeroXIDList.Add(m_EditTemObjs[i].GetHeroXID());
        }

        // TI國家版, 不允許英雄重複
        if (GData.CheckCountry_TI())
        {
            // Duplicates are found by uPicid, so two heroes with the same picture id are rejected,
            // and XIDs without game data are skipped; on a clash a note shows, the back-key entry
            // is added again and nothing is saved.
            List<uint> uCheckList = new List<uint>();

            foreach (uint xid in playerHeroXIDList)
            {
                _HERODATA_ xHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(xid);
                if (xHeroData != null)
                {
                    if (uCheckList.Contains(xHeroData.uPicid))
                    {
                        MainTask.m_MainTask.SendNote(4634, null); // 編隊裡有相同英雄
                        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.PVP_WND_EDIT_MYTEAM);
                        return;
                    }
                    uCheckList.Add(xHeroData.uPicid);
                }
            }
        }
        // The stored team is replaced only after every check has passed, and it is then sent to
        // the server.
        GData.PlayerParams.m_MyPvPBattleData.cHeroDatas = playerHeroList.ToArray();

        NetworkTask.PostPacket(new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_SetPvPTeam() { playerPvPData = GData.PlayerParams.m_MyPvPBattleData });
    }

    // 規則表
    private void OnRuleShow(GameObject obj)
    {
        // iHistoryRank fills the placeholder of string 8232; these three labels are shared with
        // OnBuffShow, which overwrites them.
        m_PvPHistoryRankLabel.text = string.Format(_STRINGDATA_.GetString(8232), GData.PlayerParams.m_MyPvPBattleData.iHistoryRank);
        m_PvPRuleTitleLabel.text = _STRINGDATA_.GetString(8217);
        m_PvPRuleContextLabel.text = _STRINGDATA_.GetString(8218);

        m_PvPRuleArea.gameObject.SetActive(true);
        m_PvPRuleArea.PlayAnim(true);
    }

    // 活動增益
    private void OnBuffShow(GameObject obj)
    {
        string BuffDescription = string.Empty;

        // Kinds 0 to 6 take their names from string ids 8243 to 8249, and every item in a kind
        // adds one tip followed by a blank line.
        for (byte i = 0; i < 7; i++)
        {
            string KindDescription = _STRINGDATA_.GetString(Convert.ToUInt32(8243 + i));
            foreach (uint xItemID in m_PvPEventBuff[i])
            {
                BuffDescription = BuffDescription + TransData.GetPvPEventBuffTip(xItemID, KindDescription, GData.GetCountryString()) + "\n\n";
            }
        }

        m_PvPHistoryRankLabel.text = _STRINGDATA_.GetString(8242);
        m_PvPRuleTitleLabel.text = _STRINGDATA_.GetString(8241);
        m_PvPRuleContextLabel.text = BuffDescription;

        m_PvPRuleArea.gameObject.SetActive(true);
        m_PvPRuleArea.PlayAnim(true);
    }

    // 排行榜
    private void OnRankingBoard(GameObject obj)
    {
        // Passes the same rank text that SetLable builds.
        MainScreen.self.OpenRankingBoardWnd(3, _STRINGDATA_.GetString(8207) + GData.PlayerParams.m_MyPvPBattleData.iRank.ToString());
    }    

    public void OnGetBonus(DB_SHOP_ITEM_DATA[] aProductDatas)
    {
        // Loads a new PvPShopWnd on each call and parents it under the shop area, offset by -100
        // on z.
        m_PvPShopArea.SetActive(true);
        m_PvPShopWnd = GData.dataLoadManager.LoadObject("PvPShopWnd", "ResGUI/MapWnd/").GetComponent<PvPShopWnd>();     //將PvP商店打開

        m_PvPShopWnd.transform.parent = m_PvPShopArea.transform;
        m_PvPShopWnd.transform.position = m_PvPShopArea.transform.position + new Vector3(0, 0, -100);
        NGUITools.SetActive(m_PvPShopWnd.gameObject, true);

        m_PvPShopWnd.ObjShow(true, aProductDatas);        
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.PVP_WND, BackKeys.BackBtnType.PVP_WND_SHOP);
    }

    // 戦報
    private void OnBattleReveiw(GameObject obj)
    {
        // Switches to the review panel and asks the server for the reports; ShowBattleReveiw draws
        // them. SetDefenders also calls this with a null object.
        MainScreen.self.ChangeTitleAndBg(8206);
        m_PvPBtnArea.SetActive(false);
        m_PvPDefenderArea.SetActive(false);
        m_PvPEditTeamArea.SetActive(false);
        m_PvPBattleStartBtn.SetActive(false);
        m_PvPReviewArea.SetActive(true);
        
        NetworkTask.PostPacket(new C2M_GetPvPReview());
    }

    public void ShowBattleReveiw(List<PVP_REVIEW_DATA> cPvPReviewDatas)
    {
        // The list is rebuilt only when none is shown yet or the newest entry's lTime has changed;
        // when a list is already shown, cPvPReviewDatas must have at least one entry.
        if (m_PvPReviewObjData.Count == 0 || m_PvPReviewObjData[0].lTime != cPvPReviewDatas[0].lTime)
        {
            if (m_PvPReviewObjList.Count != 0)
            {
                foreach (PvPReviewObj xPvPReviewObj in m_PvPReviewObjList)
                {
                    Destroy(xPvPReviewObj.gameObject);
                }
                // Destroy only takes effect at the end of the frame, so the children are detached
                // first; otherwise Reposition would still lay out the old rows.
                m_PvPReviewGrid.gameObject.transform.DetachChildren();
                m_PvPReviewObjList.Clear();
            }

            foreach (PVP_REVIEW_DATA xPvPReviewData in cPvPReviewDatas)
            {
                PvPReviewObj xPvPReviewObj = PvPReviewObj.Create(m_PvPReviewGrid.transform, Vector3.zero, xPvPReviewData);
                m_PvPReviewObjList.Add(xPvPReviewObj);
            }

            m_PvPReviewGrid.sorted = true;
            m_PvPReviewGrid.Reposition();

            // Keeps the list reference for the next lTime comparison.
            m_PvPReviewObjData = cPvPReviewDatas;
        }
        // The back-key entry is added on every call, even when nothing was rebuilt.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.PVP_WND, BackKeys.BackBtnType.PVP_WND_REVIEW);
    }

    public void CloseBattleReveiw()
    {
        // Brings back the defender view and the player's own hero row after the review.
        SetPvPHero(GData.PlayerParams.m_MyPvPBattleData.cHeroDatas.ToList());
        m_PvPBtnArea.SetActive(true);
        m_PvPDefenderArea.SetActive(true);
        m_PvPEditTeamArea.SetActive(false);
        m_PvPReviewArea.SetActive(false);
    }    

    public void GetRewardRefresh()
    {
        // Refreshes only the points label.
        m_PvPBonusPointLabel.text = GData.PlayerParams.m_MyPvPBattleData.iPvPPoint.ToString();
    }

    /// <summary>
    /// 顯示防守隊伍陣型
    /// </summary>
    /// <param name="obj"></param>
    private void OnShowDefenderTeam(GameObject obj)
    {
        // The clicked sprite's index in m_HeroObjFace is the slot, and so the index into
        // m_NowDefenders.
        UISprite xHeroFace = obj.GetComponent<UISprite>();
        ShowDefenderTeam(Array.IndexOf(m_HeroObjFace, xHeroFace));
    }

    private void ShowDefenderTeam(int iTeamNum)
    {
        // Slots past the current defenders are ignored, for example slot 2 when only two opponents
        // are shown.
        if (m_NowDefenders.Count() <= iTeamNum)
        {
            return;
        }

        // SFC v110, 移除火素材
        if (m_HeroParticleObj.Count > 0)
        {
            // Effects of the last preview are destroyed at once so they do not stay over the new
            // portraits.
            foreach (GameObject xHeroParticleObj in m_HeroParticleObj)
                DestroyImmediate(xHeroParticleObj);
            m_HeroParticleObj.Clear();
        }

        _HERODATA_ heroData;
        _HEROGROUPDATA_ heroGroupData;
        // Entries past the team's size are hidden, so a three-hero team hides entry 3; a failed
        // data lookup leaves an entry visible with its old picture and labels.
        for (int i = 0; i < 4; i++)
        {
            if (i + 1 > m_NowDefenders[iTeamNum].cHeroDatas.Count())
            {
                m_DefenderTeamHerobj[i].SetActive(false);
            }
            else
            {
                m_DefenderTeamHerobj[i].SetActive(true);

                heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_NowDefenders[iTeamNum].cHeroDatas[i].uXID);
                if (heroData == null)
                    continue;

                heroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(heroData.uPicid);
                if (heroGroupData == null)
                    continue;

                // The y scale is derived as -nOffsetY - 68, so nOffsetY 12 gives -80.
                m_ShowDefenderHeroFace[i].transform.localScale = new Vector3(0, -heroGroupData.nOffsetY - 68, -3);
                m_ShowDefenderHeroFace[i].LoadAndSetIconEx(heroGroupData.uSDPicID + "w-00", heroGroupData.pPicPath, "ResDATA/MERC_PIC/" + heroGroupData.pPicPath + "/", false, true);
                // The effect is parented to the portrait's parent, placed 20 units below the
                // portrait, and tracked so the next preview removes it.
                m_HeroParticleObj.Add(MainScreen.self.SetHeroParticleObj(heroData, m_ShowDefenderHeroFace[i].transform.parent, m_ShowDefenderHeroFace[i].transform.localPosition - new Vector3(0, 20, 0)));
                
                m_ShowDefenderLvLabel[i].text = m_NowDefenders[iTeamNum].cHeroDatas[i].nLevel.ToString();
                m_ShowDefenderRankSprite[i].spriteName = _HERODATA_.GetPicName(heroData.cRank, GData.GetCountryString());
            }
        }

        m_ShowDefenderTeam.SetActive(true);
    }

    // 關閉防守隊伍陣型畫面
    private void OnBlackBtn(GameObject obj)
    {
        m_ShowDefenderTeam.SetActive(false);
    }

    // 更換對手
    private void OnChangeDefenderBtn(GameObject obj)
    {
        // The flag is set before the redraw so the hero row is kept; a new random pick is made
        // from the stored pool with no server request.
        m_TouchChangeDefender = true;
        SetDefenders(null,null,0);
    }

    // 領取得分
    private void OnGetRewardBtn(GameObject obj)
    {
        // Outside the JP build the reward is shown over 10000, so 2500 reads as 2500/10000;
        // confirming sends the reward request.
        if (GData.PlayerParams.m_MyPvPBattleData.iPvPReward > 0)
        {
            string rewardFortenThousand = string.Empty;
            if (GData.CheckCountry_JP())
            {
                rewardFortenThousand = GData.PlayerParams.m_MyPvPBattleData.iPvPReward.ToString();
            }
            else
            {
                rewardFortenThousand = GData.PlayerParams.m_MyPvPBattleData.iPvPReward + "/10000";
            }

            AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), string.Format(_STRINGDATA_.GetString(8239), rewardFortenThousand),ConfirmToGetReward);
        }
        else
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(8240), null);
        }        
    }

    private void ConfirmToGetReward()
    {
        NetworkTask.PostPacket(new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetPvPReward());
    }

    /// <summary>
    /// 開始與防守隊伍對戰
    /// </summary>
    /// <param name="obj"></param>
    private void OnBattleStartTeam(GameObject obj)
    {
        BattleStart(Array.IndexOf(m_BattleStart, obj));
    }

    /// <summary>
    /// 開始以防守隊伍對戰
    /// </summary>
    /// <param name="iTeamNum"></param>
    private void BattleStart(int iTeamNum)
    {
        // A slot index past the current defenders is ignored.
        if (m_NowDefenders.Count() <= iTeamNum)
        {
            return;
        }

        // With no battles left, the price of special product 9202 is cached, and a buy offer
        // appears only when iCanBuy is above 0 outside the JP build; otherwise an alert shows.
        if (GData.PlayerParams.m_MyPvPBattleData.bPvPCount <= 0)
        {
            m_BuyCountPrice = (int)GData.PlayerParams.GetSpecialProduct(9202).uShopProductPrice;

            if (GData.PlayerParams.m_MyPvPBattleData.iCanBuy > 0 && !GData.CheckCountry_JP())
            {
                AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), string.Format(_STRINGDATA_.GetString(8233), GData.PlayerParams.m_MyPvPBattleData.iCanBuy, m_BuyCountPrice), ConfirmToBuyCount);
            }
            else
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(8226), null);
            }
        }
        else 
        {
            // The opponent's heroes take the hero row, and the last attack team comes back from
            // the PlayerPrefs keys PvPAct1 to PvPAct4 that OnPvPBattleStartBtn writes.
            MainScreen.self.ChangeTitleAndBg(8215);
            SetPvPHero(m_NowDefenders[iTeamNum].cHeroDatas.ToList());            
            m_PvPEditTeamTitleLabel.text = _STRINGDATA_.GetString(8214);
            for (int i = 0; i < 4; i++)
            {
                // An empty key, or a unique id the player no longer owns, leaves that slot empty.
                if (PlayerPrefs.GetString("PvPAct" + (i + 1)) != string.Empty)
                {
                    DB_HERO_DATA xHeroDBdata = GData.PlayerParams.GetHeroDataBylUniqID(Convert.ToInt64(PlayerPrefs.GetString("PvPAct" + (i + 1))));
                    if (xHeroDBdata != null)
                    {
                        m_EditTemObjs[i].UpdateData(xHeroDBdata);
                    }
                    else
                    {
                        m_EditTemObjs[i].Reset();
                    }
                }
                else
                {
                    m_EditTemObjs[i].Reset();
                }
            }
            m_PvPBtnArea.SetActive(false);
            m_PvPDefenderArea.SetActive(false);
            m_PvPEditTeamArea.SetActive(true);
            m_PvPBattleStartBtn.SetActive(true);
            m_PvPReviewArea.SetActive(false);
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.PVP_WND_EDIT_BATTLE_TEAM);

            // Remembered so OnPvPBattleStartBtn sends this opponent.
            m_DefenderTeam = iTeamNum;
        }
    }
    
    private void ConfirmToBuyCount()
    {
        // With fewer points than the cached price the charge screen opens and no purchase is sent.
        if (GData.PlayerParams.GetPoints() < m_BuyCountPrice)
        {
            MainTask.m_MainTask.GoToChargePoint();
            return;
        }

        NetworkTask.PostPacket(new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_BuyPvPBattleCount());                
    }

    public void CloseBattleTeam()
    {
        // Returns from the attack editor to the defender view and redraws the player's own heroes.
        MainScreen.self.ChangeTitleAndBg(8201);
        SetPvPHero(GData.PlayerParams.m_MyPvPBattleData.cHeroDatas.ToList());
        m_PvPBtnArea.SetActive(true);
        m_PvPDefenderArea.SetActive(true);
        m_PvPEditTeamArea.SetActive(false);
        m_PvPReviewArea.SetActive(false);
    }

    // 編輯隊伍按下以後
    private void OnClickEditObj(GameObject obj)
    {
        EditPvPTeamObj editTeamObj = obj.GetComponent<EditPvPTeamObj>();
        // Array.IndexOf gives -1 for an unknown object, and the byte cast turns that into 255,
        // which ClickEditObj rejects through its length check.
        ClickEditObj((byte)Array.IndexOf(m_EditTemObjs, editTeamObj));
    }

    // 初始化英雄選單
    private void ClickEditObj(byte cPosNum)
    {
        // 選到空的就不處理
        if (cPosNum >= m_EditTemObjs.Length)
        {
            return;
        }

        // Saved so GetSelectHero knows which slot to fill.
        m_cPosNum = cPosNum;

        // 如果已经有HeroWnd了，删掉重建
        if( m_AlertHeroSelectWnd != null )
            DestroyImmediate( m_AlertHeroSelectWnd.gameObject );

        // Adds a back-key entry and opens a fresh picker whose choice comes back through
        // GetSelectHero.
        BackKeys.self.AddWnd( BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ALERT_HERO_SELECT );
        m_AlertHeroSelectWnd = AlertHeroSelectWnd.Create( base.transform, new Vector3( 0, 0, -100 ), HeroSelectWnd.WndSize.ROWS_4, 1 , HeroSelectWnd.HeroNumType.TYPE_D, GetSelectHero, HeroSelectWnd.FilterType.PVP_EDIT_TEAM);        
    }

    // 出戰
    private void OnPvPBattleStartBtn(GameObject obj)
    {
        // With all slots empty the back action runs, an alert shows, and no battle is sent.
        if (m_EditTemObjs[0].m_HeroDBData == null && m_EditTemObjs[1].m_HeroDBData == null && m_EditTemObjs[2].m_HeroDBData == null && m_EditTemObjs[3].m_HeroDBData == null)
        {
            BackKeys.self.PlayBackFunc();
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(8220), null);
            return;
        }

        const uint uClearFlag = (uint)DB_HERO_DATA.FLAG.PVP_TEAM;
        const uint uClearFlagQuery = uClearFlag ^ uint.MaxValue;

        // 將陣上傭兵清除flag
        // 設定部隊傭兵位置
        // 產生最新的position list
        List<DB_HERO_DATA> playerHeroList = new List<DB_HERO_DATA>();
        List<uint> playerHeroXIDList = new List<uint>(); 
        // Same flag rewrite as CloseAndSaveTeam: each filled slot's hero keeps only the position
        // bit of its slot.
        for (int i = 0; i < 4; i++)
        {
            if (m_EditTemObjs[i].m_HeroDBData == null)
            {
                continue;
            }

            m_EditTemObjs[i].m_HeroDBData.uFlag &= uClearFlagQuery;

            uint pos = 0;
            switch (i)
            {
                case 0: pos = MyDefine._BATTLE_POS1_; break;
                case 1: pos = MyDefine._BATTLE_POS1_2_; break;
                case 2: pos = MyDefine._BATTLE_POS1_1_; break;
                case 3: pos = MyDefine._BATTLE_POS1_3_; break;
                default: break;
            }

            m_EditTemObjs[i].m_HeroDBData.uFlag |= pos;
            
            playerHeroList.Add(m_EditTemObjs[i].m_HeroDBData);
            playerHeroXIDList.Add(m_EditTemObjs[i].GetHeroXID());
        }

        // TI國家版, 不允許英雄重複
        if (GData.CheckCountry_TI())
        {
            // Same picture-id duplicate check as CloseAndSaveTeam, but on a clash no back-key
            // entry is added.
            List<uint> uCheckList = new List<uint>();

            foreach (uint xid in playerHeroXIDList)
            {
                _HERODATA_ xHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(xid);
                if (xHeroData != null)
                {
                    if (uCheckList.Contains(xHeroData.uPicid))
                    {
                        MainTask.m_MainTask.SendNote(4634, null); // 編隊裡有相同英雄
                        return;
                    }
                    uCheckList.Add(xHeroData.uPicid);
                }
            }
        }

        // Sends the opponent chosen in BattleStart through m_DefenderTeam.
        NetworkTask.PostPacket(new C2M_StartPvPBattle() { 
            login_id = GData.PlayerParams.m_SelfData.login_id, 
            playerHeroData = playerHeroList.ToArray(), 
            defenderPvPData = m_NowDefenders[m_DefenderTeam],
        });

        // All four keys are cleared first, so a slot left empty stays empty the next time
        // BattleStart restores the team.
        PlayerPrefs.SetString("PvPAct1", string.Empty);
        PlayerPrefs.SetString("PvPAct2", string.Empty);
        PlayerPrefs.SetString("PvPAct3", string.Empty);
        PlayerPrefs.SetString("PvPAct4", string.Empty);

        // Each hero's unique id is stored under the key of its position: _BATTLE_POS1_2_ goes to
        // PvPAct2 and _BATTLE_POS1_1_ to PvPAct3, matching slots 1 and 2.
        foreach (DB_HERO_DATA xHeroDB in playerHeroList)
	    {
            string prefsKey = string.Empty;
            
            if ((xHeroDB.uFlag & MyDefine._BATTLE_POS1_) != 0)
            {
                prefsKey = "PvPAct1";
            }
            else if ((xHeroDB.uFlag & MyDefine._BATTLE_POS1_1_) != 0)
            {
                prefsKey = "PvPAct3";
            }
            else if ((xHeroDB.uFlag & MyDefine._BATTLE_POS1_2_) != 0)
            {
                prefsKey = "PvPAct2";
            }
            else if ((xHeroDB.uFlag & MyDefine._BATTLE_POS1_3_) != 0)
            {
                prefsKey = "PvPAct4";
            }

            if (prefsKey != string.Empty)
            {
                PlayerPrefs.SetString(prefsKey, xHeroDB.lUniqID.ToString());
            }            
	    }

        // Writes the preferences to storage now rather than waiting for the application to quit.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 取得此次編輯陣形是編輯第幾個
    /// </summary>
    /// <returns></returns>
    public byte GetPosNum()
    {
        return m_cPosNum;
    }

    // 取得目前陣形上的UID
    public List<long> GetSelectedHeroUID()
    {
        // One entry per slot in slot order, empty slots included.
        List<long> UIDList = new List<long>();
        for (int i = 0; i < m_EditTemObjs.Length; i++)
        {
            UIDList.Add(m_EditTemObjs[i].GetHeroUID());
        }
        return UIDList;
    }

    private void GetSelectHero(List<DB_HERO_DATA> heroList)
    {
        // A null or empty selection clears the current slot.
        if (heroList == null || heroList.Count == 0)
        {
            m_EditTemObjs[m_cPosNum].Reset();
            return;
        }

        // If the picked hero already sits in another slot, the two slots swap; with A in slot 0
        // and B in slot 2, picking B for slot 0 puts B in 0 and A in 2.
        DB_HERO_DATA swapHeroData = new DB_HERO_DATA();
        int swapPosNum = -1;

        for (int i = 0; i < m_EditTemObjs.Length; i++)
        {
            DB_HERO_DATA pData = i != m_cPosNum ? m_EditTemObjs[i].m_HeroDBData : heroList[0];

            if (i != m_cPosNum && pData != null 
                && pData.lUniqID == heroList[0].lUniqID)
            {
                swapHeroData = m_EditTemObjs[m_cPosNum].m_HeroDBData;
                swapPosNum = i;
            }
        }

        // The edit voice plays only when the hero has XML data.
        var xProtoHero = new ProtoHero(heroList[0]);
        if (null != xProtoHero.XmlData)
            GData.soundManager.PlayVoice("edit01", xProtoHero.XmlData.uPicid.ToString(), true);

        m_EditTemObjs[m_cPosNum].UpdateData(heroList[0]);

        if (swapPosNum != -1)
        {
            m_EditTemObjs[swapPosNum].UpdateData(swapHeroData);
        }
    }

    /// <summary>
    /// 設定傭兵顯示於此面板與保存此傭兵之資料
    /// </summary>
    /// <param name="dbHeros"></param>
    private void SetPvPHero(List<DB_HERO_DATA> dbHeros)
    {
        // Every hero object from the last call is destroyed before the row is rebuilt.
        foreach (MapHeroObj hero in m_MapHeroObjList)
        {
            if (hero != null)
                Destroy(hero.gameObject);
        }
        m_MapHeroObjList.Clear();

        MapHeroObj heroObj = null;
        int cnt = 1;

        // Keyed by the masked position bits, so heroes are ordered by flag value and only the
        // first hero per key is kept; heroes without position bits all share key 0, and only one
        // of them shows.
        SortedList<uint, DB_HERO_DATA> sortData = new SortedList<uint, DB_HERO_DATA>();
        uint uMask = (uint)DB_HERO_DATA.FLAG.PVP_TEAM;

        foreach (DB_HERO_DATA pData in dbHeros)
        {
            uint uKey = pData.uFlag & uMask;

            if (sortData.ContainsKey(uKey))
            {
                continue;
            }
            sortData.Add(uKey, pData);
        }

        foreach( DB_HERO_DATA pData in sortData.Values )
        {
            heroObj = GData.dataLoadManager.LoadObject("MapHeroObj", "ResGUI/MapWnd/").GetComponent<MapHeroObj>();
            heroObj.transform.parent = m_HeroArea.transform;
            // x = (cnt - n) * 90 + (cnt - 1) * 90, where n is the input count; n = 4 gives -270,
            // -90, 90 and 270, which centres the row with 180 between heroes.
            heroObj.transform.localPosition = new Vector3((cnt - dbHeros.Count) * 90 + (cnt - 1) * 90, 104, 0);
            heroObj.transform.eulerAngles = Vector3.zero;
            heroObj.transform.localScale = Vector3.one;
            NGUITools.SetActive(heroObj.gameObject, true);
            heroObj.SetPvPHero(pData, true);
            m_MapHeroObjList.Add(heroObj);

            ++cnt;
        }
    }

    /// <summary>
    /// 銷毀傭兵
    /// </summary>
    public void CleanHero()
    {
        // Same teardown as the start of SetPvPHero, without building a new row.
        foreach (MapHeroObj hero in m_MapHeroObjList)
        {
            if (hero != null)
                Destroy(hero.gameObject);
        }
        m_MapHeroObjList.Clear();
    }
}

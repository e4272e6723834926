/*
 * Runs a window for editing parties and starting battles. The player pages between stored parties,
 * and the window shows each party's cost, link skills and buff icons before sending a
 * create-battle request. Create puts the map and friend into m_SendNeedData, then calls ObjShow,
 * which runs Init, UpdateData and OpenSelectParty in that order. Paging saves the current party,
 * advances the static m_cParty and builds a new PartyObj page. EndPlay then adopts that page and
 * ChangeTitle recalculates it. CreateBattleCheckNeedData collects the request fields and posts the
 * packet only once map, friend and team have all been set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class PartyWnd : GeneralWnd<PartyWnd>
{
    #region Create

    public UISprite m_ModeButtonPic;
    public UISprite m_Sword1Sprite;
    public UISprite m_Sword2Sprite;

    public UISprite m_GoBattleBtnBg;
    public UILabel m_AreaCh;
    public UILabel m_AreaName;
    public UILabel m_Cost;
    public UILabel m_SelectPartyTitle;
    public UILabel m_GoBattleLabel;
    public UILabel m_ModeDisplay;

    public GameObject m_AreaTitle;
    public GameObject m_Sword1;
    public GameObject m_Sword2;

    /// <summary>
    /// 出征按鈕
    /// </summary>
    public GameObject m_GoBattleBtn;
    public GameObject m_GoBattleBtnObj;

    /// <summary>
    /// 更換隊伍按鈕(拖動頁面)
    /// </summary>
    public GameObject m_ChangeSelectPartyBtn;
    public GameObject m_ChangeSelectPartyBtnLeft;
    public GameObject m_ChangeSelectPartyBtnRight;


    public GameObject m_CtrlStatusBtn;//基本面版控制

    public GameObject m_LinkSkillBtn;

    public Transform m_PartyObjParent;

    /// <summary>
    /// When this is non-null the window is in friend battle mode. When it is null, Init hides the
    /// area title and battle button, and paging and OnDestroy save the party to the server.
    /// </summary>
    public CLIENT_FRIEND_DATA m_FriendData;
    /// <summary>
    /// Create fills in the map and friend here, and GoBattle adds the team, stamp and members
    /// before sending.
    /// </summary>
    public CreateBattleCheckNeedData m_SendNeedData = new CreateBattleCheckNeedData();

    #endregion

    #region Attribute

    [HideInInspector]
    public bool bDisplay = true;
    [HideInInspector]
    public static byte m_cParty = 0;//下線時隊伍設置(存Server)
    [HideInInspector]
    public FriendDataTip m_FriendDataTip = null;
    [HideInInspector]
    public PartyObj m_PartyObj = null;
    [HideInInspector]
    public long m_stamp = 0;
    [HideInInspector]
    public string pLinkSkills;
    private long m_lCostMax = 0;
    [HideInInspector]
    public int m_nNowCost;
    /// <summary>
    /// Set when a page change starts and cleared in EndPlay, so a second swipe cannot start another
    /// page while one is still animating.
    /// </summary>
    bool bPlay = false;
    /// <summary>
    /// Set by GoBattleAnim; while it is true, ChangePage and GoBattle return at once.
    /// </summary>
    bool m_bAnim;
    bool m_bInit = false;
    #endregion

    #region Event

    void Start()
    {
        UIEventListener.Get(m_GoBattleBtn).onClick = GoBattle;
        UIEventListener.Get(m_ChangeSelectPartyBtn).onDrag = ChangePage;
        UIEventListener.Get(m_ChangeSelectPartyBtnLeft).onClick = ChangePageLeft;
        UIEventListener.Get(m_ChangeSelectPartyBtnRight).onClick = ChangePageRight;
        // Uses += where the other handlers use =, so any handler already on this button stays
        // attached.
        UIEventListener.Get(m_CtrlStatusBtn).onClick += CtrlStatus;
        UIEventListener.Get(m_LinkSkillBtn).onClick = ShowLinkSkill;
        if (GData.CheckCountry_JP()) m_LinkSkillBtn.SetActive(false);

        // Create calls ObjShow before Unity runs Start, so this flip lands after ObjShow has drawn
        // the toggle. Tutorial mode therefore opens with status panels off and redraws the icon
        // and label to match.
        if (NewHandWnd.m_Self != null)
        {
            bDisplay = !bDisplay;
            m_ModeButtonPic.LoadAndSetIconExbyAtlas(bDisplay ? "on" : "off", "ui13");
            m_ModeDisplay.text = bDisplay ? _STRINGDATA_.GetString(3811) : _STRINGDATA_.GetString(3810);
        }
    }

    public void NewHandUseClickPos1Obj()
    {
        m_PartyObj.OnClickEditObj(0);
    }

    void ShowLinkSkill(GameObject Obj)
    {
        // Falls back to a fixed string when ChangeTitle found no link-skill pair for the current
        // page.
        string pTextTotal =  pLinkSkills == string.Empty ? _STRINGDATA_.GetString(4635) : pLinkSkills;
        GuildMoneyTreeRuleObj.Create(this.transform, new Vector3(0.0f, 0.0f, -850.0f), _STRINGDATA_.GetString(1179), string.Empty, pTextTotal);
    }

    void CtrlStatus(GameObject go)
    {
        bDisplay = !bDisplay;
        m_ModeButtonPic.LoadAndSetIconExbyAtlas(bDisplay ? "on" : "off", "ui13");
        m_ModeDisplay.text = bDisplay ? _STRINGDATA_.GetString(3811) : _STRINGDATA_.GetString(3810);
        CtrlStatus();
    }

    void CtrlStatus()
    {
        // Applies the on/off toggle to every hero slot on the current page. EndPlay calls this
        // too, so a new page follows the current setting.
        foreach (var pPartyHeroObj in m_PartyObj.m_PartyHeroObjs)
        {
                pPartyHeroObj.m_StatusObjs.SetActive(bDisplay);
        }
    }

    /// <summary>
    /// 拖動Page的Event
    /// </summary>
    /// <param name="Obj"></param>
    void ChangePageLeft(GameObject Obj)
    {
        // The buttons pass a fixed ±15 delta, which clears ChangePage's 10-unit drag threshold;
        // +15 moves back one party and -15 moves forward one.
        ChangePage(Obj, new Vector2(15.0f, 0.0f));
    }

    void ChangePageRight(GameObject Obj)
    {
        ChangePage(Obj, new Vector2(-15.0f, 0.0f));
    }

    void ChangePage(GameObject Obj, Vector2 Delta)
    {
        if (m_bAnim) return;
        // Drags of 10 units or less on the x axis are ignored, so small touches do not change
        // page.
        if (Mathf.Abs(Delta.x) > 10.0f)
        {
            if (bPlay) return;
            // In edit mode the current party must save first; SaveParty returns false on duplicate
            // portraits in the TI country branch, and then the page stays put.
            if (m_FriendData == null)
            {
                if (!SaveParty(null))
                {
                    return;
                }
            }
            bPlay = true;
            GData.soundManager.PlaySound("click_page", "ResDATA/SOUND");
            // A positive x delta picks the previous party (GetPartyNum(false)), and a negative one
            // picks the next. The old page is sent out in the matching direction.
            if (Delta.x > 0.0f)
            {// 向左拖動
                PartyObj.Create(m_PartyObjParent, gameObject,
                    GetPartyNum(false),
                    m_FriendData, m_FriendDataTip.SetData, ChangePage, true,true);

                m_FriendDataTip.m_infotype = FriendDataTip.INFOTYPE.HERO;

                if (m_PartyObj != null)
                {
                    m_PartyObj.SetOutToPos(false);
                    m_PartyObj.PlayLeftOut();
                }

            }
            else
            {// 向右拖動
                PartyObj.Create(m_PartyObjParent, gameObject,
                    GetPartyNum(true),
                    m_FriendData, m_FriendDataTip.SetData, ChangePage, false,true);

                m_FriendDataTip.m_infotype = FriendDataTip.INFOTYPE.HERO;

                if (m_PartyObj != null)
                {
                    m_PartyObj.SetOutToPos(true);
                    m_PartyObj.PlayLeftOut();
                }
            }
        }
    }

    public void NewHandGoBattle()
    {
        GoBattle(null);
    }

    /// <summary>
    /// 出征按鈕的Event
    /// </summary>
    /// <param name="Obj"></param>
    void GoBattle(GameObject Obj)
    {
        if (m_bAnim) return;

        #region 防止同將

        // Collects one ID per slot in slot order, for the request's member list.
        List<long> pMembers = new List<long>();
        bool pPartyIsChange = false;

        // In the TI country branch, any two own heroes that share a portrait ID block the battle
        // with a note. Friend-marked slots are skipped here.
        if (GData.CheckCountry_TI())
        {
            List<uint> heroXIDs = new List<uint>();
            foreach (PartyHeroObj pPartyHeroObj in m_PartyObj.m_PartyHeroObjs)
            {//驗證用將庫
                if (pPartyHeroObj.m_FriendMark.activeSelf == false) heroXIDs.Add(pPartyHeroObj.GetHeroXID());
            }

            List<uint> pChPicIDs = new List<uint>();
            foreach (uint uHeroID in heroXIDs)
            {//換取武將圖鑑ID
                _HERODATA_ pHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(uHeroID);
                if (pHeroData != null)
                {
                    if (pChPicIDs.Contains(pHeroData.uPicid))
                    {
                        Oblefen.Tasks.MainTask.m_MainTask.SendNote(4634);
                        return;
                    }
                    pChPicIDs.Add(pHeroData.uPicid);
                }
            }
        }

        foreach (PartyHeroObj pPartyHeroObj in m_PartyObj.m_PartyHeroObjs)
        {
            // A friend slot goes into the member list as 0, not as the hero's unique ID.
            long id = pPartyHeroObj.m_FriendMark.activeInHierarchy ? 0 : pPartyHeroObj.GetHeroUID();
            pMembers.Add(id);

            // After the first mismatch the comparison stops, but IDs are still collected so
            // pMembers holds all slots.
            if (pPartyIsChange) continue;

            // Compares each slot's ID with the stored party field for its position. For example, a
            // CP_2P slot is checked against lMain3. Positions outside these six cases are never
            // compared.
            switch (pPartyHeroObj.m_ActPos)
            {
                case CTeamPos.CP_1P:
                    if (id != GData.PlayerParams.m_Party[m_cParty].lMain1) { pPartyIsChange = true; }
                    break;
                case CTeamPos.CP_1PR:
                    if (id != GData.PlayerParams.m_Party[m_cParty].lMain2) { pPartyIsChange = true; }
                    break;
                case CTeamPos.CP_2P:
                    if (id != GData.PlayerParams.m_Party[m_cParty].lMain3) { pPartyIsChange = true; }
                    break;
                case CTeamPos.CP_2PR:
                    if (id != GData.PlayerParams.m_Party[m_cParty].lMain4) { pPartyIsChange = true; }
                    break;
                case CTeamPos.CP_3P:
                    if (id != GData.PlayerParams.m_Party[m_cParty].lSub1) { pPartyIsChange = true; }
                    break;
                case CTeamPos.CP_3PR:
                    if (id != GData.PlayerParams.m_Party[m_cParty].lSub2) { pPartyIsChange = true; }
                    break;
            }
        }

        #endregion

        // The member array is only attached when the layout differs from the stored party;
        // otherwise the server gets just the party number.
        if (pPartyIsChange)
        {// 隊伍有改變
            m_SendNeedData.SetMembers(pMembers.ToArray());
        }
        m_SendNeedData.SetTeam(m_cParty);
        m_SendNeedData.send.stamp = m_stamp;
        // Send posts only when map, friend and team were set; Create sets the first two, and
        // SetTeam runs just above.
        if (!m_SendNeedData.Send())
        {
        }
        // Runs after the request is queued, to free assets and memory from the party screen.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(true);
            }
            GData.soundManager.PlayBgm("04_chara_take01", "ResDATA/BGM");
            m_lCostMax = GData.PlayerParams.GetCostLimit();

            // Init must run first because UpdateData and OpenSelectParty use the m_FriendDataTip
            // it creates.
            Init();
            UpdateData();
            OpenSelectParty();

            m_ModeButtonPic.LoadAndSetIconExbyAtlas(bDisplay ? "on" : "off", "ui13");
            m_ModeDisplay.text = bDisplay ? _STRINGDATA_.GetString(3811) : _STRINGDATA_.GetString(3810);
        }
        else
        {
            gameObject.SetActive(bShow);
        }

    }

    void Init()
    {
        // Runs once per window instance; later ObjShow(true) calls skip creating the tip and
        // resetting the swords.
        if (!m_bInit)
        {
            m_FriendDataTip = FriendDataTip.Create(transform, new Vector3(0.0f, 0.0f, -900.0f));
            m_FriendDataTip.m_infotype = FriendDataTip.INFOTYPE.PLAYER;
            m_Sword1Sprite.LoadAndSetIconExbyItemIcon("eq01A", "item_icon");
            m_Sword2Sprite.LoadAndSetIconExbyItemIcon("eq01A", "item_icon");
            m_Sword1.SetActive(false);
            m_Sword2.SetActive(false);

            // In edit mode there is no battle to start, so the area title and battle button stay
            // hidden.
            if (m_FriendData == null)
            {
                m_AreaTitle.SetActive(false);
                m_GoBattleBtnObj.SetActive(false);
            }
            m_bInit = true;
        }
    }

    void UpdateData()
    {
        m_FriendDataTip.CloseFriendDataTip(null);
        m_FriendDataTip.NoShowBtn();

        // When the battle tutorial flag is set and the party tutorial flag is not, this hands
        // control back to the main screen's tutorial callback.
        if (GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.NHF_BATTLE) && !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.NHF_PARTY)) MainScreen.self.NewHandCallBackDo();

        if (m_FriendData != null)
        {
            m_AreaName.text = _GAMEDATA_<uint, _MAPDATA_>.GetData(m_SendNeedData.send.uMapID).pName;
            // The area record is keyed by map ID divided by 100. For example, map 1203 looks up
            // area 12.
            string areaName = _GAMEDATA_<uint, _AREADATA_>.GetData(m_SendNeedData.send.uMapID / 100).pName;
            // An area name that begins with "[" has its first eight characters removed before
            // display.
            m_AreaCh.text = areaName.Substring(0, 1) == "[" ? areaName.Remove(0, 8) : areaName;
        }
    }

    /// <summary>
    /// 開啟選取隊伍頁面
    /// </summary>
    void OpenSelectParty()
    {
        MainScreen.self.ChangeTitleAndBg(509, "mainscreen_title_red", "mainscreen_bg", "ui01");

        // Builds the page for the stored m_cParty without advancing it, unlike ChangePage, which
        // goes through GetPartyNum.
        PartyObj.Create(m_PartyObjParent, gameObject,
            m_cParty,
            m_FriendData, m_FriendDataTip.SetData, ChangePage,false, false);

        m_FriendDataTip.m_infotype = FriendDataTip.INFOTYPE.HERO;
    }

    void EndPlay(object Obj)
    {
        if (m_PartyObj != null)
        {
            // Stops and destroys the old page before the new one takes its place, so only one
            // PartyObj stays under the parent.
            m_PartyObj.m_Tween.enabled = false;
            m_PartyObj.gameObject.SetActive(false);
            GameObject.Destroy(m_PartyObj.gameObject);
        }

        // Obj is expected to be the finished tween, and the PartyObj on its game object becomes
        // the current page.
        m_PartyObj = (Obj as UITweener).gameObject.GetComponent<PartyObj>();

        ChangeTitle(m_PartyObj.m_PartyHeroObjs);
        CtrlStatus();
        // Clearing this last lets the next swipe through only after the title, cost and status
        // panels are up to date.
        bPlay = false;
    }

    /// <summary>
    /// 當改變更頁時調整表頭
    /// </summary>
    /// <param name="aPartyHeroObjs"></param>
    void ChangeTitle(PartyHeroObj[] aPartyHeroObjs)
    {
        pLinkSkills = string.Empty;
        // The title string ID is 4601 plus the party index, so party 2 uses string 4603.
        m_SelectPartyTitle.text = _STRINGDATA_.GetString(4601u + m_cParty);
        int iTotal = 0;
        foreach (PartyHeroObj pPartyHeroObj in aPartyHeroObjs)
        {
            if (pPartyHeroObj.m_HeroDBData == null) continue;

            DB_HERO_DATA pDBHeroData = null;
            // Only heroes found in the player's hero table and in game data add to the cost; empty
            // slots and missing records add nothing.
            if (GData.PlayerParams.m_HeroDatas.TryGetValue(pPartyHeroObj.m_HeroDBData.lUniqID, out pDBHeroData))
            {
                _HERODATA_ pHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(pDBHeroData.uXID);
                if (pHeroData == null)
                {
                    continue;
                }
                iTotal += (int)pHeroData.uCost;
            }
            else
            {
                continue;
            }
        }
        m_nNowCost = iTotal;
        // Shown as "now/max"; for example, costs 5, 7 and 3 against a limit of 20 display "15/20".
        m_Cost.text = m_nNowCost + "/" + m_lCostMax;

        //計算連結技能
        foreach (PartyHeroObj pPartyHeroObj in aPartyHeroObjs)
        {
            // Checks every ordered pair of filled slots, so A with B and B with A are each looked
            // up on their own.
            foreach (PartyHeroObj pOtherHeroObj in aPartyHeroObjs)
            {
                if (pPartyHeroObj.m_HeroDBData == null || pOtherHeroObj.m_HeroDBData == null) continue;

                ProtoHero pHero = new ProtoHero(pPartyHeroObj.m_HeroDBData);
                ProtoHero pOtherHero = new ProtoHero(pOtherHeroObj.m_HeroDBData);

                if (pHero == pOtherHero) continue;

                uint id = 0;
                // A nonzero group-skill ID for the pair gives a link skill: two lines of tip text
                // are appended and the skill is added to both heroes' lists.
                if ((id = pHero.GroupData.GetHGSkill(pOtherHero.GroupData.id)) > 0)
                {
                    CSkill pSkill = new CSkill(id);
                    pLinkSkills += string.Format(_STRINGDATA_.GetString((uint)Cross.CMainTask.Attr_Text.LINKTIP_1), pHero.XmlData.pName, pOtherHero.XmlData.pName);
                    pLinkSkills += string.Format(_STRINGDATA_.GetString((uint)Cross.CMainTask.Attr_Text.LINKTIP_2), pSkill.SkillData.pName, TransData.GetSkillTip(pSkill, pHero.nATK, GData.GetCountryString()));
                    pPartyHeroObj.m_LinkSkills.Add(pSkill);
                    pOtherHeroObj.m_LinkSkills.Add(pSkill);
                }
            }
        }

        //set Team skill
        foreach (PartyHeroObj pPartyHeroObj in aPartyHeroObjs)
        {
            // Only heroes with a position and data get a team skill. Front slots take PFSkill and
            // the R slots take PRSkill; the CP_3P positions reach the default case and are
            // skipped.
            if (pPartyHeroObj.m_ActPos == CTeamPos.CP_NONE || pPartyHeroObj.m_HeroDBData == null) continue;
            ProtoHero pHero = new ProtoHero(pPartyHeroObj.m_HeroDBData);
            CSkill pSkill = null;
            switch (pPartyHeroObj.m_ActPos)
            {
                case CTeamPos.CP_1P:
                case CTeamPos.CP_2P:
                    pSkill = pHero.PFSkill;
                    break;
                case CTeamPos.CP_1PR:
                case CTeamPos.CP_2PR:
                    pSkill = pHero.PRSkill;
                    break;
                default:
                    break;
            }

            if (pSkill == null) continue;
            pPartyHeroObj.m_LinkSkills.Add(pSkill);

            // Goes over link skills and the team skill together, but only for heroes that got a
            // team skill above.
            foreach (CSkill cSkill in pPartyHeroObj.m_LinkSkills)
            {
                if (cSkill == null || cSkill.SkillData == null)
                {
                    continue;
                }
                // A skill that targets SELF marks only its owner; other target types scan the
                // whole page for positioned targets.
                if (cSkill.SkillData.cTarget == (int)CSkillData.TargetType.SELF)
                {
                    SetBuffPic(pPartyHeroObj, cSkill);
                }
                else
                {
                    foreach (PartyHeroObj pPartyHeroObjTarget in aPartyHeroObjs)
                    {
                        if (pPartyHeroObjTarget.m_ActPos == CTeamPos.CP_NONE)
                        {
                            continue;
                        }
                        switch (cSkill.SkillData.cTarget)
                        {
                            // FRONT_LINE marks every hero in the four front positions, whoever
                            // owns the skill.
                            case (int)CSkillData.TargetType.FRONT_LINE:
                                if (pPartyHeroObjTarget.m_ActPos == CTeamPos.CP_1P || pPartyHeroObjTarget.m_ActPos == CTeamPos.CP_1PR || pPartyHeroObjTarget.m_ActPos == CTeamPos.CP_2P || pPartyHeroObjTarget.m_ActPos == CTeamPos.CP_2PR)
                                {
                                    SetBuffPic(pPartyHeroObjTarget, cSkill);
                                }
                                break;
                            // WITH_BACK pairs 1P with 2P and 1PR with 2PR in either direction, and
                            // marks both owner and target.
                            case (int)CSkillData.TargetType.WITH_BACK:
                                if ((pPartyHeroObj.m_ActPos == CTeamPos.CP_1P && pPartyHeroObjTarget.m_ActPos == CTeamPos.CP_2P) ||
                                    (pPartyHeroObj.m_ActPos == CTeamPos.CP_1PR && pPartyHeroObjTarget.m_ActPos == CTeamPos.CP_2PR) ||
                                    (pPartyHeroObj.m_ActPos == CTeamPos.CP_2P && pPartyHeroObjTarget.m_ActPos == CTeamPos.CP_1P) ||
                                    (pPartyHeroObj.m_ActPos == CTeamPos.CP_2PR && pPartyHeroObjTarget.m_ActPos == CTeamPos.CP_1PR))
                                {
                                    SetBuffPic(pPartyHeroObj, cSkill);
                                    SetBuffPic(pPartyHeroObjTarget, cSkill);
                                }
                                break;
                            // WITH_UP_DOWN pairs 1P with 1PR and 2P with 2PR in either direction,
                            // and marks both heroes.
                            case (int)CSkillData.TargetType.WITH_UP_DOWN:
                                
                                if ((pPartyHeroObj.m_ActPos == CTeamPos.CP_1P && pPartyHeroObjTarget.m_ActPos == CTeamPos.CP_1PR) ||
                                    (pPartyHeroObj.m_ActPos == CTeamPos.CP_1PR && pPartyHeroObjTarget.m_ActPos == CTeamPos.CP_1P) ||
                                    (pPartyHeroObj.m_ActPos == CTeamPos.CP_2P && pPartyHeroObjTarget.m_ActPos == CTeamPos.CP_2PR) ||
                                    (pPartyHeroObj.m_ActPos == CTeamPos.CP_2PR && pPartyHeroObjTarget.m_ActPos == CTeamPos.CP_2P))
                                {
                                    SetBuffPic(pPartyHeroObj, cSkill);
                                    SetBuffPic(pPartyHeroObjTarget, cSkill);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }

        //Update RecoSoul text
        foreach (var pPartyHeroObj in aPartyHeroObjs)
        {
            // Runs after all buffs are applied, so each label shows the total that SetBuffPic
            // added up.
            pPartyHeroObj.m_HeroRecoSoulPoint.text = pPartyHeroObj.m_RecoSoulPoint.ToString();
        }
    }

    public void SetBuffPic(PartyHeroObj heroObj, CSkill skill)
    {
        if (heroObj.m_HeroDBData == null) return;
        var buffDatas = new List<_BUFFDATA_>();
        // Each skill carries up to two buffs, and an ID with no data is skipped.
        _BUFFDATA_ buff =  _GAMEDATA_<uint, _BUFFDATA_>.GetData(skill.SkillData.uBuff1);
        if(buff != null)
            buffDatas.Add(buff);
        buff = _GAMEDATA_<uint, _BUFFDATA_>.GetData(skill.SkillData.uBuff2);
        if (buff != null)
            buffDatas.Add(buff);
        foreach (var buffData in buffDatas)
        {
            if (buffData.cBuffType == (int)_BUFFDATA_.BuffType.RECO_SOUL)
            {
                // RECO_SOUL buffs add to a counter instead of lighting an icon. The value is
                // truncated, so an add of 2.7 counts as 2.
                heroObj.m_RecoSoulPoint += (int)(buffData.fBuffAdd);
                continue;
            }
            GameObject spritePic;
            // Other buff types light the hero's icon for that type by setting it white; a type
            // with no icon is ignored.
            if (heroObj.m_BuffPicDic.TryGetValue((_BUFFDATA_.BuffType)buffData.cBuffType, out spritePic))
            {
                (spritePic.GetComponent<UISprite>()).color = Color.white;
            }
        }
        
        
    }
    #endregion

    public int GetNowCost()
    {
        return m_nNowCost;
    }

    /// <summary>
    /// 抓出需要去哪一隊
    /// </summary>
    /// <param name="bNext"></param>
    /// <returns></returns>
    private byte GetPartyNum(bool bNext)
    {// true next ; false back
        // Moves forward with wrap-around. With 3 parties, index 2 goes to 0.
        if (bNext)
        {// 下一組
            if (m_cParty + 1 >= GData.PlayerParams.m_Party.Count)
            {
                m_cParty = 0;
            }
            else
            {
                ++m_cParty;
            }
        }
        else
        {// 上一組
            // Moves back with wrap-around. With 3 parties, index 0 goes to 2.
            if (m_cParty == 0)
            {
                m_cParty = (byte)(GData.PlayerParams.m_Party.Count - 1);
            }
            else
            {
                --m_cParty;
            }
        }
        return m_cParty;
    }

    public bool SaveParty(GameObject go)
    {
        // Friend mode never saves, and the false return stops no caller in that mode.
        if (m_FriendData != null) return false;

        List<long> lHeroUniqIDs = new List<long>();
        List<uint> heroXIDs = new List<uint>();
        foreach (PartyHeroObj partyHeroObj in m_PartyObj.m_PartyHeroObjs)
        {
            // Unlike GoBattle, friend slots are not replaced by 0 here; each slot's GetHeroUID
            // goes into the list.
            long id = partyHeroObj.GetHeroUID();
            lHeroUniqIDs.Add(id);
            heroXIDs.Add(partyHeroObj.GetHeroXID());
        }

        if (GData.CheckCountry_TI())
        {
            List<uint> pHeroPicIDS = new List<uint>();
            foreach (uint uHeroID in heroXIDs)
            {//換取武將圖鑑ID
                _HERODATA_ pHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(uHeroID);
                if (pHeroData != null)
                {
                    if (pHeroPicIDS.Contains(pHeroData.uPicid))
                    {
                        Oblefen.Tasks.MainTask.m_MainTask.SendNote(4634);
                        return false;
                    }
                    pHeroPicIDS.Add(pHeroData.uPicid);
                }
            }
        }

        DB_PARTY pDBParty = GData.PlayerParams.m_Party[m_cParty];
        // List indices 0 to 5 are compared in the order lMain1, lMain3, lMain2, lMain4, lSub1,
        // lSub2. If all six match, no packet is sent and the call still counts as a success.
        if (pDBParty.lMain1 == lHeroUniqIDs[0] &&
            pDBParty.lMain3 == lHeroUniqIDs[1] &&
            pDBParty.lMain2 == lHeroUniqIDs[2] &&
            pDBParty.lMain4 == lHeroUniqIDs[3] &&
            pDBParty.lSub1 == lHeroUniqIDs[4] &&
            pDBParty.lSub2 == lHeroUniqIDs[5])
        {
            return true;//沒有改變
        }
        // Sends the six IDs in slot order with the current party index.
        TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_SaveParty() { HeroUniqIDs = lHeroUniqIDs.ToArray(), cPartyNum = m_cParty });
        return true;
    }

    public IEnumerator GoBattleAnim()
    {
        // Hides the back button and sets m_bAnim, so paging and the battle button do nothing
        // during the animation.
        MainScreen.self.m_BackKeys.m_BackBtn.gameObject.SetActive(false);
        m_bAnim = true;
        NGUITools.SetActive(m_GoBattleLabel.gameObject, false);

        Vector3 v3SwordFrom = new Vector3(-500.0f, -500.0f, 0.0f);
        Vector3 v3SwordTo = Vector3.zero;

        m_Sword1.SetActive(true);
        m_Sword2.SetActive(true);
        m_Sword1Sprite.transform.localPosition = v3SwordFrom;
        m_Sword2Sprite.transform.localPosition = v3SwordFrom;

        // Each sword slides from (-500,-500) to its origin over 0.3 seconds, and the second starts
        // 0.15 seconds after the first.
        TweenPosition TP_Sword1 = m_Sword1Sprite.gameObject.AddComponent<TweenPosition>();
        TP_Sword1.from = v3SwordFrom;
        TP_Sword1.to = v3SwordTo;
        TP_Sword1.duration = 0.3f;
        TP_Sword1.Play(true);

        TweenPosition TP_Sword2 = m_Sword2Sprite.gameObject.AddComponent<TweenPosition>();
        TP_Sword2.from = v3SwordFrom;
        TP_Sword2.to = v3SwordTo;
        TP_Sword2.duration = 0.3f;
        TP_Sword2.delay = 0.15f;
        TP_Sword2.Play(true);
        // At 0.35 seconds the first sword is done and tilts 3 degrees; the second finishes at 0.45
        // seconds, right when the extra 0.1-second wait ends.
        yield return new WaitForSeconds(0.35f);

        m_Sword1Sprite.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 3.0f));
        yield return new WaitForSeconds(0.1f);

        m_Sword2Sprite.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 3.0f));

        Vector3 battleBtnBgScale = m_GoBattleBtnBg.transform.localScale;
        // The button background grows to ten times its size over one second while fading out in
        // half a second.
        TweenScale TP_GoBattleBtnBg = m_GoBattleBtnBg.gameObject.AddComponent<TweenScale>();
        TP_GoBattleBtnBg.from = battleBtnBgScale * 1.0f;
        TP_GoBattleBtnBg.to = battleBtnBgScale * 10.0f;
        TP_GoBattleBtnBg.duration = 1.0f;
        TP_GoBattleBtnBg.Play(true);
        // Moves the background to z -1260 so the growing image draws in front of the rest of the
        // window.
        m_GoBattleBtnBg.transform.position = new Vector3(m_GoBattleBtnBg.transform.position.x, m_GoBattleBtnBg.transform.position.y, -1260.0f);

        TweenAlpha TA_GoBattleBtnBg = m_GoBattleBtnBg.gameObject.AddComponent<TweenAlpha>();
        TA_GoBattleBtnBg.from = 1.0f;
        TA_GoBattleBtnBg.to = 0.0f;
        TA_GoBattleBtnBg.duration = 0.5f;
        TA_GoBattleBtnBg.Play(true);

        TweenAlpha TA_Sword1Sprite = m_Sword1Sprite.gameObject.AddComponent<TweenAlpha>();
        TA_Sword1Sprite.from = 1.0f;
        TA_Sword1Sprite.to = 0.0f;
        TA_Sword1Sprite.duration = 0.3f;
        TA_Sword1Sprite.Play(true);

        TweenAlpha TA_Sword2Sprite = m_Sword2Sprite.gameObject.AddComponent<TweenAlpha>();
        TA_Sword2Sprite.from = 1.0f;
        TA_Sword2Sprite.to = 0.0f;
        TA_Sword2Sprite.duration = 0.3f;
        TA_Sword2Sprite.Play(true);

        // The coroutine ends 0.2 seconds later, while the background scale tween is still running.
        yield return new WaitForSeconds(0.2f);
        yield break;
    }

    public static PartyWnd Create(Transform parentTrans, Vector3 localPos, uint mapID = 0, long FriendID = 0, CLIENT_FRIEND_DATA friendData = null, long stamp = 0)
    {
        // Loads the prefab through the base class, which sets m_Self, the instance used below.
        PartyWnd.Create("PartyWnd", "ResGUI/BattleWnd/");
        m_Self.transform.parent = parentTrans;
        // Despite the parameter name, this sets the world position.
        m_Self.transform.position = localPos;
        NGUITools.SetActive(m_Self.gameObject, true);

        // Setting map and friend here also raises the flags that CreateBattleCheckNeedData.Send
        // needs; a zero friend ID still counts as set.
        m_Self.m_SendNeedData.SetMapID(mapID);
        m_Self.m_SendNeedData.SetFriend(FriendID);
        m_Self.m_FriendData = friendData;
        m_Self.m_stamp = stamp;

        // Must run after the fields above are set, because Init and UpdateData read m_FriendData
        // and the map ID.
        m_Self.ObjShow(true);

        // Registers this window with the back-key handler under PARTY_WND.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.PARTY_WND);

        return m_Self;
    }

    private void OnDestroy()
    {
        // Saves the party on the way out, the same way as before a page change; in friend mode the
        // call returns without saving.
        SaveParty(null);//结束时储存编队
    }
}

/// <summary>
/// Collects the fields of a create-battle request and records which ones have been set, so Send can
/// refuse an incomplete request.
/// </summary>
public class CreateBattleCheckNeedData
{
    bool bSetMap = false;       // 地圖ID
    bool bSelectFriend = false; // 好友(可空)
    bool bSelectTeam = false;   // 主角隊伍
    /// <summary>
    /// Set by SetMembers but not checked by Send, since the member list is optional.
    /// </summary>
    bool bChangePartyMember = false; // 隊伍成員更換

    public C2M_CreateBattle send = new C2M_CreateBattle();

    public void SetMapID(uint uID)
    {
        send.uMapID = uID;
        bSetMap = true;
    }

    public void SetFriend(long lFInviteID)
    {
        send.FriendInviteID = lFInviteID;
        bSelectFriend = true;
    }

    public void SetTeam(byte cTeam)
    {
        send.cPartyNum = cTeam;
        bSelectTeam = true;
    }

    public void SetMembers(long[] lMembers)
    {
        send.lPartyMembers = lMembers;
        bChangePartyMember = true;
    }

    public bool Send()
    {
        // Map, friend and team must all have been set, in any order; otherwise nothing is posted
        // and false comes back.
        if (bSetMap && bSelectFriend && bSelectTeam)
        {
            TELRELIN.NetworkTasks.NetworkTask.PostPacket(send);
            return true;
        }
        return false;
    }

}

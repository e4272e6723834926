/*
 * Drives a three-page map selection window, with party heroes and an announcement carousel shown
 * alongside. Page 1 shows the map-type buttons. Choosing one plays their tweens in reverse, and
 * the tween's finish callback opens page 2, the area list. Page 2 is built directly or, for
 * special events, from a server reply in OnM2C_LoadSPArea. Clicking an area goes through
 * ClosePage2 and ClosePage2CallBack into ShowPage3, which lists the area's maps, either for normal
 * play or for multi-run raids. The statics m_NowPage, m_NowMapType and m_uAreaID outlive the
 * instance, so ObjShow can reopen the last page, and Init must run before any page is built.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System;
using System.IO;

/// <summary>
/// Other code reaches the live instance through GeneralWnd&lt;MapWnd&gt;.m_Self, as
/// OnM2C_LoadSPArea does, rather than through a reference to this object.
/// </summary>
public class MapWnd : GeneralWnd<MapWnd>
{
    /// <summary>
    /// Stored in the static m_NowMapType, which picks the branch taken in ShowPage2, InitListPage2
    /// and ClosePage2. PvEQuest has empty branches there; its button posts a request instead of
    /// changing page.
    /// </summary>
    public enum MapType
    {
        MainQuest = 0,
        SPEvent = 1,
        PvPBattle = 2,
        PvEQuest = 3
    }
    /// <summary>
    /// Used both as the x spacing between announcement pictures in InitAnnounce and as the slide
    /// distance in both page-effect coroutines, so the layout and the slide change together.
    /// </summary>
    private const int m_nMovePos = 720;        //1ページあたりの移動量
    public PvPWnd m_PvPWnd;
    public GameObject m_PvPWndObj;

    /// <summary>
    /// These three lists are filled together in InitAnnounce, so the same index names the same
    /// announcement in each; NextPage and FrontPage index all three with m_nindex and m_nextindex.
    /// </summary>
    private List<MapAnnPicObj> m_MapAnnPicObjList = new List<MapAnnPicObj>();   //マップアナウンスピック一覧
    private List<UIPanel> m_CharaPanelList = new List<UIPanel>();               //マップアナウンス座標一覧
    private List<Vector3> m_ObjStartPos = new List<Vector3>();                  //マップアナウンスの親オブジェクト待機座標
    
    private int m_nindex = 0;           //現在のページ数
    /// <summary>
    /// In NextPage and FrontPage this ends up holding the index of the picture being slid out, the
    /// one shown before the move.
    /// </summary>
    private int m_nextindex = 0;        //次のページ数

    /// <summary>
    /// Set true when a slide starts and cleared at the end of either effect coroutine; NextPage and
    /// FrontPage do nothing while it is true.
    /// </summary>
    private bool m_bIsMoving = false;   //ムービング中フラグ
    /// <summary>
    /// Used as the slide's duration in seconds: the effect coroutines divide the elapsed time by it
    /// to get a 0..1 factor.
    /// </summary>
    private float m_fMoveSpeed = 0.3f;  //ムービングのスピード

    public GameObject m_NextCharaBtn;           //次アヘボタン
    public GameObject m_PreviousCharaBtn;       //前アヘボタン
    public UILabel m_AreaCh;
    public UILabel m_AreaName;
    public GameObject m_MapListWarning;
    
    public GameObject m_HeroArea;
    public GameObject m_AnnounceArea;
    public UISprite m_MapPic;
    public UISprite m_MapPicBack;
    
    public UISprite m_PvPBtnPic;

    public GameObject m_EditBtn;
    public TweenPosition[] m_MapTypeBtn;
    public TweenScale m_MapTypePVPBtn;
    public TweenPosition m_MapTypePVEBtn;
    public UIGrid m_MapAreaGrid;
    public UIDraggablePanel m_MapAreaDragPanel;
    public UIDraggablePanel m_MapAreaDragPanel2;
    public UIGrid m_MapGrid;
    public InviteFriendBattleWnd m_InviteFriendBattleWnd;
    
    public GameObject m_RaidsButton;
    public GameObject m_RaidsCheck;
    /// <summary>
    /// When true, page 3 lists only cleared maps and a click starts a raid; its value is mirrored
    /// to the PlayerPrefs key "Raids".
    /// </summary>
    private bool m_bRaids;
    
    public UILabel[] m_MapTitle;
    
    /// <summary>
    /// Holds 1, 2 or 3 once a page has been built; it starts at 0, and ObjShow builds no page for
    /// 0.
    /// </summary>
    public static byte m_NowPage;
    public static MapType m_NowMapType;
    
    public GameObject m_ActivityBtn;
    public GameObject m_ActivityObj;
    public GameObject m_ActivityBg;
    public GameObject m_ActivityBlackBtn;
    /// <summary>
    /// Hold the one or two activity pictures built by SetActivityMap, which destroys them before
    /// building new ones.
    /// </summary>
    private MapAnnPicObj m_AnnPicObj1;
    private MapAnnPicObj m_AnnPicObj2;
    /// <summary>
    /// Set true by OnOpenActivityObj and false by OnCloseActivityObj.
    /// </summary>
    private bool m_ActivityObjStatus;
    
    public List<MenuBtn01> m_MapAreaBtns = new List<MenuBtn01>();
    public List<MapObj> m_MapObjList = new List<MapObj>();
    public List<MapHeroObj> m_MapHeroObjList = new List<MapHeroObj>();

    /// <summary>
    /// The area shown on page 3. ShowPage3 and InitListPage3 write it; UpdateMap, ObjShow and
    /// OnCheckRaids read it. CheckArea treats 0 as no area.
    /// </summary>
    public static uint m_uAreaID = 0;
    
    private bool bInit=false; //init是否运行过
    /// <summary>
    /// Tracks the last ObjShow(bool) request, so the parameterless ObjShow can flip it.
    /// </summary>
    private bool m_bShow;

    private void Init()
    {
        // All listeners below are added with +=, so without this guard each later ObjShow(true)
        // would attach them again and every click would fire its handler more than once.
        if (bInit)
        {
            return;
        }
        bInit = true;
        
        if (m_MapTypePVEBtn != null)
        {
            // The PvE button needs both the PvE switch flag and level 30 or more; ShowPage1
            // repeats this test, and ResetPage tests it together with the button being assigned.
            if (GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.SSF_Pve) 
                && GData.PlayerParams.m_SelfData.nLevel >= 30)
            {
                m_MapTypePVEBtn.gameObject.SetActive(true);
            }
            else
            {
                m_MapTypePVEBtn.gameObject.SetActive(false);
            }
        }
        
        MainScreen.self.ChangeTitleAndBg(507, "MapTitleBG", "mainscreen_bg", "ui01");
        GData.soundManager.PlayBgm("04_chara_take01", "ResDATA/BGM", false);
        
        // m_MapTypeBtn must hold at least two tweens, since indexes 0 and 1 are wired here.
        UIEventListener.Get(m_EditBtn).onClick += EditTeam;
        UIEventListener.Get(m_MapTypeBtn[0].gameObject).onClick += OnMapTypeBtn1;
        UIEventListener.Get(m_MapTypeBtn[1].gameObject).onClick += OnMapTypeBtn2;
        if (m_MapTypePVPBtn != null)
        {
            UIEventListener.Get(m_MapTypePVPBtn.gameObject).onClick += OnMapTypeBtn3;
        }
        if (m_MapTypePVEBtn != null)
        {
            UIEventListener.Get(m_MapTypePVEBtn.gameObject).onClick += OnMapTypeBtn4;
        }
        UIEventListener.Get(m_NextCharaBtn.gameObject).onClick += NextPage;
        UIEventListener.Get(m_PreviousCharaBtn.gameObject).onClick += FrontPage;
        UIEventListener.Get(m_RaidsButton.gameObject).onClick += OnCheckRaids;
        UIEventListener.Get(m_ActivityBtn).onClick += OnOpenActivityObj;
        UIEventListener.Get(m_ActivityBlackBtn).onClick += OnCloseActivityObj;
        
        // The hero strip sits at y 170 when CheckCountry_CH or CheckCountry_TI is true, otherwise
        // at y 120.
        if (GData.CheckCountry_CH() || GData.CheckCountry_TI())
        {
            m_HeroArea.transform.position = new Vector3(0, 170, -120);
        }
        else
        {
            m_HeroArea.transform.position = new Vector3(0, 120, -120);
        }
        // Carousel arrows, announcement area and activity button start hidden; the page methods
        // turn them on when their content exists.
        m_NextCharaBtn.SetActive(false);
        m_PreviousCharaBtn.SetActive(false);
        m_AnnounceArea.SetActive(false);
        m_ActivityBtn.SetActive(false);
        if (m_PvPWndObj != null)
        {
            m_PvPWndObj.SetActive(false);
        }
        // Runs before any page is built, so the backgrounds follow the static m_UAreaID left from
        // an earlier visit, or the fallback when that area has no data.
        UpdateMap();
        SetHero();
        if (m_PvPBtnPic != null)
        {
            if (GData.CheckCountry_JP())
            {
                m_PvPBtnPic.LoadAndSetIconExbyAtlas("pvp_system_JP", "uiWordForJP", true);
            }
            else
            {
                m_PvPBtnPic.LoadAndSetIconExbyAtlas("PvP_btn", "ui08", true);
            }
        }

        // m_MapTitle needs at least two entries here, and four when the PvE button is assigned,
        // since index 3 is then moved too.
        if (GData.CheckCountry_TI())
        {
            Vector3 titlePos = m_MapTitle[0].gameObject.transform.localPosition;
            titlePos.x = 25;
            m_MapTitle[0].gameObject.transform.localPosition = titlePos;
            m_MapTitle[0].lineWidth = 300;

            titlePos = m_MapTitle[1].gameObject.transform.localPosition;
            titlePos.x = -5;
            m_MapTitle[1].gameObject.transform.localPosition = titlePos;
            m_MapTitle[1].lineWidth = 300;

            if (m_MapTypePVEBtn != null)
            {
                titlePos = m_MapTitle[3].gameObject.transform.localPosition;
                titlePos.x = -115;
                m_MapTitle[3].gameObject.transform.localPosition = titlePos;
            }
        }
    }
    
    //エリアの更新
    private void UpdateMap()
    {
        // When no area data is found, the fallback background set is used and the area name and
        // warning are hidden.
        var uAreaData = _GAMEDATA_<uint, _AREADATA_>.GetData(m_uAreaID);
        if (null == uAreaData)
        {
            string strID = "4";
            // Random.Range with int bounds excludes the upper one, so each layer independently
            // gets variant 0 or 1.
            m_MapPic.SetIconEx("battle_bg_" + strID + "_m_" + UnityEngine.Random.Range(0, 2), "battle_bg_" + strID, "ResDATA/BATTLE/BG/", true, true);
            // Subtracts 271 from whatever FillHeight SetIconEx left; the same reduction follows
            // the area picture below and is in SetMapPicFillHeight.
            m_MapPic.FillHeight = m_MapPic.FillHeight - 271;
            m_MapPicBack.SetIconEx("battle_bg_" + strID + "_t_" + UnityEngine.Random.Range(0, 2), "battle_bg_" + strID, "ResDATA/BATTLE/BG/", true, true);

            m_AreaName.transform.parent.gameObject.SetActive(false);
            m_MapListWarning.SetActive(false);

            return;
        }

        if (uAreaData.type == _AREADATA_.Type.Event)
        {
            // Event areas show the area id modulo 1000 in a formatted string; for example id 2015
            // gives "15".
            m_AreaCh.text = string.Format(_STRINGDATA_.GetString(3501), (m_uAreaID % 1000).ToString());
        }
        else if (uAreaData.type == _AREADATA_.Type.Activity)
        {
            m_AreaCh.text = _STRINGDATA_.GetString(3503);
        }
        else
        {
            m_AreaCh.text = string.Empty;
        }

        // A name starting with "[" loses its first 8 characters, so "[abcdef]Forest" shows as
        // "Forest". pName must be non-empty, because Substring(0, 1) on an empty string throws.
        m_AreaName.text = uAreaData.pName.Substring(0, 1) == "[" ? uAreaData.pName.Remove(0, 8) : uAreaData.pName;
        m_AreaName.transform.parent.gameObject.SetActive(true);
        m_MapListWarning.SetActive(true);

        // With an empty pPic the pictures from the previous call stay in place.
        if (uAreaData.pPic != string.Empty)
        {
            m_MapPic.SetIconEx(uAreaData.pPic + "_m_" + UnityEngine.Random.Range(0, 2), uAreaData.pPic, "ResDATA/BATTLE/BG/", true, true);
            m_MapPic.FillHeight = m_MapPic.FillHeight - 271;
            m_MapPicBack.SetIconEx(uAreaData.pPic + "_t_" + UnityEngine.Random.Range(0, 2), uAreaData.pPic, "ResDATA/BATTLE/BG/", true, true);
        }
    }
    
    /// <summary>
    /// Applies the same 271 reduction as UpdateMap; the object parameter is ignored.
    /// </summary>
    private void SetMapPicFillHeight(object obj)
    {
        m_MapPic.FillHeight = m_MapPic.FillHeight - 271;
    }

    public void SetPvPHero(List<DB_HERO_DATA> dbHeros)
    {
        // Null checks matter because a destroyed Unity object compares equal to null while its
        // list entry remains.
        foreach (var hero in m_MapHeroObjList)
        {
            if (hero != null)
            {
                Destroy(hero.gameObject);
            }
        }
        m_MapHeroObjList.Clear();

        MapHeroObj mapHeroObj = null;

        int HeroNum = 1;

        // The SortedList is keyed by uFlag masked with pvpPosMask. Only the first hero for each
        // masked value is kept, and the heroes are laid out in ascending key order.
        SortedList<uint, DB_HERO_DATA> SortHero = new SortedList<uint, DB_HERO_DATA>();

        // Heroes whose flag bits under this mask are equal collapse to the first one seen in
        // dbHeros.
        uint pvpPosMask = (uint)DB_HERO_DATA.FLAG.PVP_TEAM;

        foreach (var heroData in dbHeros)
        {
            uint posBits = heroData.uFlag & pvpPosMask;
            if (SortHero.ContainsKey(posBits))
            {
                continue;
            }
            SortHero.Add(posBits, heroData);
        }

        foreach (var heroData in SortHero.Values)
        {
            mapHeroObj = GData.dataLoadManager.LoadObject("MapHeroObj", "ResGUI/MapWnd/").GetComponent<MapHeroObj>();

            mapHeroObj.transform.parent = m_HeroArea.transform;

            // x = (2n - Count - 1) * 90, with Count taken from dbHeros rather than from the
            // deduplicated SortHero. With 3 heroes, n = 1, 2, 3 gives -180, 0 and 180, a row
            // spaced 180 apart and centred on 0.
            mapHeroObj.transform.localPosition = new Vector3((HeroNum - dbHeros.Count) * 90 + (HeroNum - 1) * 90, 104, 0);

            mapHeroObj.transform.eulerAngles = Vector3.zero;
            mapHeroObj.transform.localScale = Vector3.one;
            NGUITools.SetActive(mapHeroObj.gameObject, true);
            mapHeroObj.SetPvPHero(heroData, true);

            m_MapHeroObjList.Add(mapHeroObj);

            HeroNum++;
        }
    }

    /// <summary>
    /// Same teardown as the start of SetHero and SetPvPHero, leaving the hero strip empty.
    /// </summary>
    public void CleanHero()
    {
        foreach (var hero in m_MapHeroObjList)
        {
            if (hero != null)
            {
                Destroy(hero.gameObject);
            }
        }
        m_MapHeroObjList.Clear();
    }


    public void SetHero()
    {
        // 清理旧数据
        foreach (var hero in m_MapHeroObjList)
        {
            if (hero != null)
            {
                Destroy(hero.gameObject);
            }
        }
        m_MapHeroObjList.Clear();

        // Uses the party number held in the static PartyWnd.m_cParty; with no such party the strip
        // stays empty after the clear above.
        DB_PARTY party = GData.PlayerParams.GetPartyByNum(PartyWnd.m_cParty);
        if (null == party)
        {
            return;
        }

        List<long> ids = new List<long>();

        // The order Main1, Main3, Main2, Main4, Sub1, Sub2 sets left-to-right placement; ids not
        // found in m_HeroDatas are left out, so the row shrinks and stays centred.
        if (GData.PlayerParams.m_HeroDatas.ContainsKey(party.lMain1))
        {
            ids.Add(party.lMain1);
        }
        if (GData.PlayerParams.m_HeroDatas.ContainsKey(party.lMain3))
        {
            ids.Add(party.lMain3);
        }
        if (GData.PlayerParams.m_HeroDatas.ContainsKey(party.lMain2))
        {
            ids.Add(party.lMain2);
        }
        if (GData.PlayerParams.m_HeroDatas.ContainsKey(party.lMain4))
        {
            ids.Add(party.lMain4);
        }
        if (GData.PlayerParams.m_HeroDatas.ContainsKey(party.lSub1))
        {
            ids.Add(party.lSub1);
        }
        if (GData.PlayerParams.m_HeroDatas.ContainsKey(party.lSub2))
        {
            ids.Add(party.lSub2);
        }

        MapHeroObj mapHeroObj = null;

        int heroNum = 1;

        foreach (var id in ids)
        {
            if (!GData.PlayerParams.m_HeroDatas.ContainsKey(id))
            {
                continue;
            }

            mapHeroObj = GData.dataLoadManager.LoadObject("MapHeroObj", "ResGUI/MapWnd/").GetComponent<MapHeroObj>();

            mapHeroObj.transform.parent = m_HeroArea.transform;

            // Same centring formula as SetPvPHero with ids.Count: 6 heroes give x from -450 to 450
            // in steps of 180.
            mapHeroObj.transform.localPosition = new Vector3((heroNum - ids.Count) * 90 + (heroNum - 1) * 90, 104, 0);

            mapHeroObj.transform.eulerAngles = Vector3.zero;
            mapHeroObj.transform.localScale = Vector3.one;
            NGUITools.SetActive(mapHeroObj.gameObject, true);
            mapHeroObj.SetHero(GData.PlayerParams.m_HeroDatas[id], null, true);
            // Only party heroes get this handler; SetPvPHero adds no click.
            UIEventListener.Get(mapHeroObj.gameObject).onClick += OpenHeroMenuWnd;

            m_MapHeroObjList.Add(mapHeroObj);

            heroNum++;
        }
    }

    private void OpenHeroMenuWnd(GameObject obj)
    {
        // Opens the hero menu for the clicked hero's data and records a back key from it to this
        // window, then destroys this window.
        MainScreen.self.OpenHeroMenuWnd(obj.GetComponent<MapHeroObj>().m_dbHeroData);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAP_WND_NOW, BackKeys.BackBtnType.HERO_MENU_WND);
        DestroyWnd();
    }

    public void ObjShow()
    {
        if (m_bShow)
        {
            ObjShow(false);
        }
        else
        {
            ObjShow(true);
        }
    }

    public void ObjShow(bool bShow)
    {
        m_bShow = bShow;

        if (bShow)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(bShow);
            }

            // Init is guarded, so only the first show does its one-time setup.
            Init();

            // Page 3 is restored only when CheckArea accepts the saved area. If m_NowPage is 3 and
            // the area fails, or m_NowPage is 0, neither branch below matches and no page is
            // built.
            if (m_NowPage == 3 && CheckArea(m_uAreaID) != null)
            {
                ShowPage3(m_uAreaID);
            }
            else
            {
                if (m_NowPage == 2)
                {
                    // Reopening page 2 adds its back key and clears the PvP review flag.
                    ShowPage2(true, false);
                }
                else if (m_NowPage == 1)
                {
                    ShowPage1();
                }
            }
        }
        else
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(bShow);
            }
        }
    }

    /// <summary>
    /// Overload with an object[] parameter so ResetPage fits a callback signature.
    /// </summary>
    private void ResetPage(object[] callObjs)
    {
        ResetPage();
    }

    public void ResetPage()
    {
        foreach (var typeBtnTween in m_MapTypeBtn)
        {
            // Clearing callWhenFinished stops a leftover tween from calling ClosePage1CallBack
            // again when it next finishes.
            typeBtnTween.callWhenFinished = string.Empty;
            typeBtnTween.gameObject.SetActive(false);
        }
        if (m_MapTypePVPBtn != null)
        {
            m_MapTypePVPBtn.callWhenFinished = string.Empty;
            m_MapTypePVPBtn.gameObject.SetActive(false);
        }
        // The PvE button is hidden only when its unlock condition holds; otherwise its active
        // state is left as it was.
        if (GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.SSF_Pve) 
            && GData.PlayerParams.m_SelfData.nLevel >= 30
            && m_MapTypePVEBtn != null)
        {
            m_MapTypePVEBtn.callWhenFinished = string.Empty;
            m_MapTypePVEBtn.gameObject.SetActive(false);
        }
        
        foreach (var areaBtn in m_MapAreaBtns)
        {
            // DestroyImmediate removes the old buttons within this frame, so the rebuild and the
            // grid Reposition that follow do not see them.
            DestroyImmediate(areaBtn.gameObject);
        }
        m_MapAreaBtns.Clear();
        // Also removes grid children that were never added to m_MapAreaBtns.
        foreach (Transform trans in m_MapAreaGrid.transform)
        {
            DestroyImmediate(trans.gameObject);
        }

        foreach (var mapObj in m_MapObjList)
        {
            if (mapObj != null)
            {
                DestroyImmediate(mapObj.gameObject);
            }
        }
        m_MapObjList.Clear();
    }

    public void ShowPage1()
    {
        // Clears any page-2 or page-3 content before the type buttons tween back in.
        ResetPage();

        m_AreaName.transform.parent.gameObject.SetActive(false);
        m_MapListWarning.SetActive(false);

        m_NowPage = 1;
        foreach (var typeBtnTween in m_MapTypeBtn)
        {
            typeBtnTween.gameObject.SetActive(true);
            typeBtnTween.Play(true);
        }
        if (m_MapTypePVPBtn != null)
        {
            m_MapTypePVPBtn.gameObject.SetActive(true);
            m_MapTypePVPBtn.Play(true);
        }
        if (m_MapTypePVEBtn != null)
        {
            if (GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.SSF_Pve) 
                && GData.PlayerParams.m_SelfData.nLevel >= 30)
            {
                m_MapTypePVEBtn.gameObject.SetActive(true);
                m_MapTypePVEBtn.Play(true);
            }
            else
            {
                m_MapTypePVEBtn.gameObject.SetActive(false);
            }
        }
        m_RaidsButton.SetActive(false);
        m_AnnounceArea.SetActive(false);
        m_NextCharaBtn.SetActive(false);
        m_PreviousCharaBtn.SetActive(false);

        // The activity button and the C2M_LoadActivityMap request happen only with the
        // NewYearingTask switch on and no tutorial window open; SetActivityMap acts only while
        // m_NowPage is 1.
        if (GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.SSF_NewYearingTask)
            && MainScreen.self.m_NewHandWnd == null)
        {
            m_ActivityBtn.SetActive(true);
            NetworkTask.PostPacket(new C2M_LoadActivityMap());
        }
    }

    public void OnMapTypeBtn1(GameObject obj)
    {
        m_NowMapType = MapType.MainQuest;
        // NGUI calls the method named in callWhenFinished on eventReceiver when the tween
        // finishes, so renaming ClosePage1CallBack breaks this silently, with no compile error.
        m_MapTypeBtn[0].eventReceiver = gameObject;
        m_MapTypeBtn[0].callWhenFinished = "ClosePage1CallBack";
        ClosePage1();
    }
    public void OnMapTypeBtn2(GameObject obj)
    {
        m_NowMapType = MapType.SPEvent;
        m_MapTypeBtn[1].eventReceiver = gameObject;
        m_MapTypeBtn[1].callWhenFinished = "ClosePage1CallBack";
        ClosePage1();
    }
    /// <summary>
    /// PvP uses a TweenScale instead of a TweenPosition but chains to page 2 the same way.
    /// </summary>
    private void OnMapTypeBtn3(GameObject obj)
    {
        m_NowMapType = MapType.PvPBattle;
        m_MapTypePVPBtn.eventReceiver = gameObject;
        m_MapTypePVPBtn.callWhenFinished = "ClosePage1CallBack";
        ClosePage1();

    }

    private void OnMapTypeBtn4(GameObject obj)
    {
        // Below level 30 only an alert is shown; otherwise the PvE data request is posted and the
        // page is left unchanged here.
        if (GData.PlayerParams.m_SelfData.nLevel < 30)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(8309), null);
            return;
        }
        NetworkTask.PostPacket(new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_PvEData());
    }

    private void ClosePage1()
    {
        // Play(false) runs each tween in reverse; the chosen button's tween then calls
        // ClosePage1CallBack.
        foreach (var typeBtnTween in m_MapTypeBtn)
        {
            typeBtnTween.Play(false);
        }
        if (m_MapTypePVPBtn != null)
        {
            // Resetting from and to before the reverse play makes the PvP button shrink to zero
            // width and height.
            m_MapTypePVPBtn.from = new Vector3(0, 0, 1);
            m_MapTypePVPBtn.to = new Vector3(1, 1, 1);
            m_MapTypePVPBtn.Play(false);
        }
        // Unlike ShowPage1, this checks only the PvE switch flag and not the level.
        if (GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.SSF_Pve) && m_MapTypePVEBtn != null)
        {
            m_MapTypePVEBtn.Play(false);
        }
    }

    /// <summary>
    /// Reached by name from a tween's callWhenFinished; it opens page 2 with its default arguments.
    /// </summary>
    private void ClosePage1CallBack()
    {
        ShowPage2();
    }

    public void ShowPage2(bool bAddBackKey = true, bool bReview = false)
    {
        m_NowPage = 2;
        m_RaidsButton.SetActive(false);
        if (m_PvPWnd != null)
        {
            // bReview is handed to the PvP window before any branch runs.
            m_PvPWnd.m_Review = bReview;
        }

        switch (m_NowMapType)
        {
            case MapType.MainQuest:
                // True while the first-area tutorial flag is unset. That case shows tutorial 4 and
                // lists Story areas. Otherwise tutorial 9 may show, and Event areas are listed
                // with the second argument true.
                bool bIsNewHand = !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.NHF_MapWndAreaFirst);
                if (bIsNewHand)
                {
                    NewHandWnd.ShowNewHand(4);
                }
                else if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.NHF_MapWndArea)
                    && !bIsNewHand)
                {
                    NewHandWnd.ShowNewHand(9);
                }
                var list = new List<_AREADATA_>();
                if (bIsNewHand)
                {
                    list = _AREADATA_.GetAreaData(_AREADATA_.Type.Story, false);
                }
                else
                {
                    list = _AREADATA_.GetAreaData(_AREADATA_.Type.Event, true);
                }
                InitListPage2(list);

                if (bAddBackKey)
                {
                    MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAP_WND_LIST, BackKeys.BackBtnType.MAP_AREA_WND);
                }

                break;
            case MapType.SPEvent:
                if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.NHF_MapWndActivity))
                {
                    NewHandWnd.ShowNewHand(10);
                }
                // The special-event list is not built here; it arrives in the server's reply,
                // which OnM2C_LoadSPArea turns into page 2.
                TELRELIN.NetworkTasks.NetworkTask.PostPacket(new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_LoadSPArea());
                m_AnnounceArea.SetActive(true);

                if (bAddBackKey)
                {
                    MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAP_WND_LIST, BackKeys.BackBtnType.MAP_AREA_WND);
                }

                break;
            case MapType.PvPBattle:
                if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.NHF_MapWndPvPFirst))
                {
                    NewHandWnd.ShowNewHand(43);
                }
                
                // 标题修改
                MainScreen.self.ChangeTitleAndBg(8201, "MapTitleBG", "mainscreen_bg", "ui01");
                
                if (m_PvPWndObj != null)
                {
                    m_PvPWndObj.SetActive(true);
                }
                m_EditBtn.SetActive(false);
                // An empty list still runs ResetPage inside InitListPage2, and its PvP branch then
                // fetches defenders.
                InitListPage2(new List<_AREADATA_>());

                if (bAddBackKey)
                {
                    MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAP_WND_LIST, BackKeys.BackBtnType.PVP_WND);
                }

                m_AreaName.transform.parent.gameObject.SetActive(false);
                m_MapListWarning.SetActive(false);

                break;
            case MapType.PvEQuest:
                break;
        }
        
        // The activity button is shown only on page 1, and every page-2 branch ends here.
        m_ActivityBtn.SetActive(false);
    }
    
    //是否显示活动情报图标
    public void SetActivityMap()
    {
        // Activity pictures are built only on page 1; other pages leave the button as it is.
        if (m_NowPage != 1)
        {
            return;
        }
        //一次目押し
        bool bFirstToday = true;
        // The key holds DateTime.Now.ToString() from the previous call. Only DayOfYear is
        // compared, so the same day number in another year counts as already seen.
        if (PlayerPrefs.GetString("SetActivityMap") != string.Empty)
        {
            DateTime lastSetDate = System.Convert.ToDateTime(PlayerPrefs.GetString("SetActivityMap"));
            bFirstToday = System.DateTime.Now.DayOfYear != lastSetDate.DayOfYear; //是否今天第一次点击
        }
        
        if (GData.PlayerParams.m_ActivityDatas.Count > 0)
        {
            if (m_AnnPicObj1 != null)
            {
                Destroy(m_AnnPicObj1.gameObject);
            }
            if (m_AnnPicObj2 != null)
            {
                Destroy(m_AnnPicObj2.gameObject);
            }
            // With at least one activity the button tweens in; with none, the else branch tweens
            // it out.
            m_ActivityBtn.GetComponent<TweenScale>().Play(true);

            // One activity uses a 677 by 219 background with its picture centred; two use 677 by
            // 438 with pictures at y 90 and -90. With more than two neither branch builds
            // pictures, but the tween and timestamp steps below still run.
            if (GData.PlayerParams.m_ActivityDatas.Count == 1)
            {
                //活动数量为1
                m_ActivityBg.transform.localScale = new Vector3(677, 219, 1);
                m_AnnPicObj1 = GData.dataLoadManager.LoadObject("ActivityAnnPic", "ResGUI/MapWnd/").GetComponent<MapAnnPicObj>();
                NGUITools.SetActive(m_AnnPicObj1.gameObject, true);
                m_AnnPicObj1.transform.parent = m_ActivityObj.transform;
                m_AnnPicObj1.transform.localPosition = new Vector3(0, 0, -10);
                m_AnnPicObj1.SetPic(GData.PlayerParams.m_ActivityDatas[0].pic_id.ToString());
                m_AnnPicObj1.m_ActivityMapData = GData.PlayerParams.m_ActivityDatas[0];
                m_AnnPicObj1.transform.localScale = Vector3.one;
                //活动点击图标
                UIEventListener.Get(m_AnnPicObj1.gameObject).onClick += OpenActivity1;
            }
            else if (GData.PlayerParams.m_ActivityDatas.Count == 2)
            {
                //活动数量为2
                m_ActivityBg.transform.localScale = new Vector3(677, 438, 1);
                m_AnnPicObj1 = GData.dataLoadManager.LoadObject("ActivityAnnPic", "ResGUI/MapWnd/").GetComponent<MapAnnPicObj>();
                NGUITools.SetActive(m_AnnPicObj1.gameObject, true);
                m_AnnPicObj1.transform.parent = m_ActivityObj.transform;
                m_AnnPicObj1.transform.localPosition = new Vector3(0, 90, -10);
                m_AnnPicObj1.SetPic(GData.PlayerParams.m_ActivityDatas[0].pic_id.ToString());
                m_AnnPicObj1.m_ActivityMapData = GData.PlayerParams.m_ActivityDatas[0];
                m_AnnPicObj1.transform.localScale = Vector3.one;
                //活动点击图标1
                UIEventListener.Get(m_AnnPicObj1.gameObject).onClick += OpenActivity1;
                
                m_AnnPicObj2 = GData.dataLoadManager.LoadObject("ActivityAnnPic", "ResGUI/MapWnd/").GetComponent<MapAnnPicObj>();
                NGUITools.SetActive(m_AnnPicObj2.gameObject, true);
                m_AnnPicObj2.transform.parent = m_ActivityObj.transform;
                m_AnnPicObj2.transform.localPosition = new Vector3(0, -90, -10);
                m_AnnPicObj2.SetPic(GData.PlayerParams.m_ActivityDatas[1].pic_id.ToString());
                m_AnnPicObj2.m_ActivityMapData = GData.PlayerParams.m_ActivityDatas[1];
                m_AnnPicObj2.transform.localScale = Vector3.one;
                //活动点击图标2
                UIEventListener.Get(m_AnnPicObj2.gameObject).onClick += OpenActivity2;
            }

            // The popup opens by itself only on the first call of a day; the timestamp is
            // rewritten on every call that has activities.
            if (bFirstToday)
            {
                OnOpenActivityObj(null);
            }
            PlayerPrefs.SetString("SetActivityMap", System.DateTime.Now.ToString());
        }
        else
        {
            m_ActivityBtn.GetComponent<TweenScale>().Play(false);
        }
    }

    private void OnOpenActivityObj(GameObject obj)
    {
        // Returns early when GData.PlayerParams.CanClickBtn(1) is false; otherwise it plays the
        // popup's scale and position tweens forward.
        if (!GData.PlayerParams.CanClickBtn(1))
        {
            return;
        }
        m_ActivityObjStatus = true;
        m_ActivityObj.GetComponent<TweenScale>().Play(true);
        m_ActivityObj.GetComponent<TweenPosition>().Play(true);
    }

    private void OnCloseActivityObj(GameObject obj)
    {
        if (!GData.PlayerParams.CanClickBtn(1))
        {
            return;
        }
        m_ActivityObjStatus = false;
        // Reverse play returns the popup to its closed scale and position.
        m_ActivityObj.GetComponent<TweenScale>().Play(false);
        m_ActivityObj.GetComponent<TweenPosition>().Play(false);
    }

    private void OpenActivity1(GameObject obj)
    {
        // Requests data for the activity attached to the first picture in SetActivityMap;
        // OpenActivity2 does the same for the second.
        NetworkTask.PostPacket(new C2M_GetActivityData
            {
                uActivityID = m_AnnPicObj1.m_ActivityMapData.act_id
            });
    }
    private void OpenActivity2(GameObject obj)
    {
        NetworkTask.PostPacket(new C2M_GetActivityData
        {
            uActivityID = m_AnnPicObj2.m_ActivityMapData.act_id
        });
    }
    
    public void OnM2C_LoadSPArea(M2C_LoadSPArea recvparam)
    {
        // list stays parallel to aSPMapDatas and can contain nulls for unknown map ids;
        // InitListPage2 stops at the first null.
        List<_AREADATA_> list = new List<_AREADATA_>();
        List<uint> uAnnPicIds = new List<uint>();
        for (int i = 0; i < recvparam.aSPMapDatas.Length; i++)
        {
            _AREADATA_ spArea = _GAMEDATA_<uint, _AREADATA_>.GetData(recvparam.aSPMapDatas[i].uMapID);
            list.Add(spArea);
            // Each picture id is collected once, and only when the area's previous map rate is
            // exactly 1. Entries with pictures 5, 5 and 7 whose previous maps all have rate 1 give
            // [5, 7].
            if (spArea != null
                && !uAnnPicIds.Contains(recvparam.aSPMapDatas[i].uAnnPicID)
                && GData.PlayerParams.GetMapRate(spArea.uPreMap) == 1)
            {
                uAnnPicIds.Add(recvparam.aSPMapDatas[i].uAnnPicID);
            }
        }
        // Goes through the static instance rather than this object.
        GeneralWnd<MapWnd>.m_Self.InitListPage2(list);
        GeneralWnd<MapWnd>.m_Self.InitAnnounce(uAnnPicIds.ToArray(), recvparam.aSPMapDatas);
    }

    private void InitListPage2(List<_AREADATA_> list, bool bGoPvPWnd = false)
    {
        // Page 2 always hides the warning; only UpdateMap shows it again.
        m_MapListWarning.SetActive(false);

        ResetPage();
        
        if (!bGoPvPWnd)
        {
            foreach (var area in list)
            {
                // 判断是否拥有解锁这个区域的核心
                uint prevMapID = 0;
                // A null area ends the whole method, so later areas, the grid sort and the
                // ShowMenu call below are skipped.
                if (null != area)
                {
                    prevMapID = area.uPreMap;
                }
                else
                {
                    return;
                }

                // Rate of the map that must be cleared to unlock this area; it is used below to
                // grey the button out.
                byte rate = GData.PlayerParams.GetMapRate(prevMapID);

                MenuBtn01 areaBtn = GData.dataLoadManager.LoadObject("MenuBtn01", "ResGUI/CommonWnd/").GetComponent<MenuBtn01>();

                switch (m_NowMapType)
                {
                    case MapType.MainQuest:
                        areaBtn.m_BackGround.LoadAndSetIconExbyAtlas("menubtn_red", "ui05", true);
                        break;
                    case MapType.SPEvent:
                        areaBtn.m_BackGround.LoadAndSetIconExbyAtlas("menubtn_blue", "ui05", true);
                        break;
                    default:
                        break;
                }

                NGUITools.SetActive(areaBtn.gameObject, true);

                areaBtn.transform.parent = m_MapAreaGrid.transform;
                areaBtn.transform.localPosition = Vector3.zero;
                areaBtn.m_Text.text = area.pName;
                areaBtn.m_DragContent.draggablePanel = m_MapAreaDragPanel;
                areaBtn.m_ParaUInt = area.id;
                // The name is 100000 minus the id, so the ascending name sort below gives
                // descending id order: id 2003 becomes "97997" and comes before id 2001, "97999".
                areaBtn.name = (100000 - area.id).ToString();
                // Assigned with = rather than +=, so rebuilding never stacks handlers on a button.
                UIEventListener.Get(areaBtn.gameObject).onClick = ClosePage2;

                uint[] uMaps = _MAPDATA_.GetAreaMaps(area.id);

                // An area with no maps also ends the method early, like a null area.
                if (uMaps == null || uMaps.Length == 0)
                {
                    return;
                }

                // CLEAR when the area's last map has a positive rate, NEW otherwise; FocusMap
                // scrolls to the first NEW button.
                if (GData.PlayerParams.GetMapRate(uMaps[uMaps.Length - 1]) > 0)
                {
                    areaBtn.OpenStatusObj(MenuBtn01.StatusType.CLEAR);
                }
                else
                {
                    areaBtn.OpenStatusObj(MenuBtn01.StatusType.NEW);
                }


                // Greying out and removing the click apply only when CheckCountry_JP is true on
                // the MainQuest list, to areas whose prerequisite map exists but has rate 0.
                if ((prevMapID > 0 && rate == 0) && (GData.CheckCountry_JP() && m_NowMapType == MapType.MainQuest))
                {
                    areaBtn.m_BackGround.color = Color.gray;
                    UIEventListener.Get(areaBtn.gameObject).onClick = null;
                    areaBtn.OpenStatusObj(MenuBtn01.StatusType.NONE);
                }


                if (area.type == _AREADATA_.Type.Event || area.type == _AREADATA_.Type.Activity)
                {
                    foreach (ServerSet data in MainScreen.self.m_ServerSet)
                    {
                        // An entry matches when its area equals this area and server time is after
                        // lST and at or before lED, where 0 on either end leaves that end open.
                        if (data.uArea == area.id
                            && (data.lST == 0 || data.lST < GData.PlayerParams.GetServerTimeTicks())
                            && (data.lED == 0 || data.lED >= GData.PlayerParams.GetServerTimeTicks())
                            )
                        {
                            // uType 1 to 4 each pick a fixed label string; any other type clears
                            // the label.
                            switch (data.uType)
                            {
                                case 4:
                                    areaBtn.m_ActiveInfo.text = _STRINGDATA_.GetString(4709);
                                    break;
                                case 3:
                                    areaBtn.m_ActiveInfo.text = _STRINGDATA_.GetString(4707);
                                    break;
                                case 2:
                                    areaBtn.m_ActiveInfo.text = _STRINGDATA_.GetString(4708);
                                    break;
                                case 1:
                                    areaBtn.m_ActiveInfo.text = _STRINGDATA_.GetString(4706);
                                    break;
                                default:
                                    areaBtn.m_ActiveInfo.text = string.Empty;
                                    break;
                            }

                            // A nonzero end time is handed to the button as m_EDTime; an
                            // open-ended entry clears the timer text.
                            if (data.lED != 0)
                            {
                                areaBtn.m_EDTime = data.lED;
                            }
                            else
                            {
                                areaBtn.m_Timer.text = string.Empty;
                            }

                            break;
                        }
                        // Each non-matching entry before a match clears the label; the break on a
                        // match keeps the text it set.
                        areaBtn.m_ActiveInfo.text = string.Empty;
                    }
                }

                // Shown when either the recommended group or recommended heroes field is set;
                // OpenRecommendTip reads the area id from the button's parent.
                if (area.cRecommendGroup > 0 || area.uRecommendHeros > 0)
                {
                    areaBtn.m_RecommendBtn.gameObject.SetActive(true);
                    UIEventListener.Get(areaBtn.m_RecommendBtn.gameObject).onClick = OpenRecommendTip;
                }

                m_MapAreaBtns.Add(areaBtn);
            }

            m_MapAreaGrid.SetStartValue(true);

            // Parses the names set above; a button name that is not an integer would make
            // int.Parse throw here.
            m_MapAreaBtns.Sort((x, y) => int.Parse(x.name).CompareTo(int.Parse(y.name)));
            m_MapAreaGrid.Reposition();

            // 日服需要定位
            if (GData.CheckCountry_JP() && m_NowMapType == MapType.MainQuest)
            {
                // Started by name, and it waits one frame before reading button positions.
                StartCoroutine("FocusMap");
            }

        }

        switch (m_NowMapType)
        {
            case MapType.MainQuest:
                if (!GData.CheckCountry_JP())
                {
                    // MainQuest passes a +700 x offset for each button, SPEvent -700; when
                    // CheckCountry_JP is true, MainQuest skips ShowMenu.
                    MainScreen.self.ShowMenu(gameObject, m_MapAreaBtns.ConvertAll(p => p.transform).ToArray(),
                        Enumerable.Repeat(new Vector3(700.0f, 0, 0), m_MapAreaBtns.Count).ToArray());
                }
                break;
            case MapType.SPEvent:
                MainScreen.self.ShowMenu(gameObject, m_MapAreaBtns.ConvertAll(p => p.transform).ToArray(),
           Enumerable.Repeat(new Vector3(-700.0f, 0, 0), m_MapAreaBtns.Count).ToArray());
                break;
            case MapType.PvPBattle:
                if (m_PvPWnd != null)
                {
                    m_PvPWnd.GetDefenders();
                }
                break;
            case MapType.PvEQuest:
                break;
        }

    }

    private void OpenRecommendTip(GameObject obj)
    {
        // The click comes from the recommend button, whose parent carries the MenuBtn01 and the
        // area id in m_ParaUInt.
        GameObject jumpBtn = obj.transform.parent.gameObject;

        if (jumpBtn == null)
        {
            return;
        }

        MenuBtn01 areaBtn = jumpBtn.GetComponent<MenuBtn01>();

        if (areaBtn == null)
        {
            return;
        }

        uint id = areaBtn.m_ParaUInt;

        var areaData = _GAMEDATA_<uint, _AREADATA_>.GetData(id);

        if (areaData == null)
        {
            return;
        }

        // Opens the recommendation window under the main panel at z -1500 and fills it from the
        // area data.
        GeneralWnd<RecommendWnd>.Create("RecommendWnd", "ResGUI/MapWnd/", false);
        GeneralWnd<RecommendWnd>.m_Self.transform.parent = GData.m_MainPanel.transform;
        GeneralWnd<RecommendWnd>.m_Self.transform.localPosition = new Vector3(0, 0, -1500);
        GeneralWnd<RecommendWnd>.m_Self.gameObject.SetActive(true);

        GeneralWnd<RecommendWnd>.m_Self.SetData(areaData);
    }

    private void InitAnnounce(uint[] uAnnPicIds, DB_SPMAP_DATA[] aSPMapData)
    {
        m_AnnounceArea.gameObject.transform.parent.gameObject.SetActive(true);
        m_AnnounceArea.gameObject.SetActive(true);
        for (int i = 0; i < m_AnnounceArea.gameObject.transform.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so DetachChildren below also unparents
            // the old pictures and the rebuild sees an empty area now.
            Destroy(m_AnnounceArea.gameObject.transform.GetChild(i).gameObject);
        }
        m_MapAnnPicObjList.Clear();

        m_CharaPanelList.Clear();
        m_ObjStartPos.Clear();

        m_AnnounceArea.gameObject.transform.DetachChildren();

        int nPosX = 0;

        foreach (var uAnnPicId in uAnnPicIds.ToList())
        {
            // Every picture gets the same start position, and the slide effects use it as a world
            // position.
            m_ObjStartPos.Add(new Vector3(0, 60, -120));
            MapAnnPicObj mapAnnObj = null;
            mapAnnObj = GData.dataLoadManager.LoadObject("MapAnnPicObj", "ResGUI/MapWnd/").GetComponent<MapAnnPicObj>();
            NGUITools.SetActive(mapAnnObj.gameObject, true);
            mapAnnObj.transform.parent = m_AnnounceArea.transform;
            // Pictures are laid out left to right, 720 apart: 0, 720, 1440 and so on.
            mapAnnObj.transform.localPosition = new Vector3(nPosX, 0, 0);
            mapAnnObj.SetPic(uAnnPicId.ToString());
            // Each picture carries every SP entry with its picture id, so one picture can lead to
            // several areas.
            mapAnnObj.m_SPMapDatas = aSPMapData.ToList().FindAll(x => x.uAnnPicID == uAnnPicId).ToArray();
            mapAnnObj.name = (100000 - uAnnPicId).ToString();
            UIEventListener.Get(mapAnnObj.gameObject).onClick = ClosePage2_Ann;
            m_MapAnnPicObjList.Add(mapAnnObj);
            // The picture prefab must carry a UIPanel, since the slide effects fade through this
            // list.
            m_CharaPanelList.Add(mapAnnObj.gameObject.GetComponent<UIPanel>());

            nPosX += m_nMovePos;
        }

        m_nindex = 0;
        // The carousel arrows and the auto-advance run only with two or more pictures.
        if (m_MapAnnPicObjList.Count > 1)
        {
            m_NextCharaBtn.SetActive(true);
            m_PreviousCharaBtn.SetActive(true);
            StartCoroutine("TimeMove");
        }

    }

    private void ClosePage2_Ann(GameObject go)
    {
        MapAnnPicObj mapAnnObj = go.GetComponent<MapAnnPicObj>();

        uint mapId = 0;

        // Picks the first entry whose area's last map is uncleared; if all are cleared, mapId ends
        // as the last entry's. With entries for areas A and B, where A is cleared and B is not, B
        // is chosen.
        foreach (var spMapData in mapAnnObj.m_SPMapDatas.ToList())
        {
            mapId = spMapData.uMapID;
            uint[] uMaps = _MAPDATA_.GetAreaMaps(spMapData.uMapID);

            // An entry whose area has no maps ends the click with no page change.
            if (uMaps == null || uMaps.Length == 0)
            {
                return;
            }

            if (GData.PlayerParams.GetMapRate(uMaps[uMaps.Length - 1]) > 0)
            {
                continue;
            }

            break;
        }

        if (mapAnnObj == null || _GAMEDATA_<uint, _AREADATA_>.GetData(mapId) == null)
        {
            return;
        }


        // The chosen id reaches ClosePage2CallBack through the object array once the menu slide
        // ends.
        MainScreen.self.ShowMenu(
            gameObject,
            m_MapAreaBtns.ConvertAll(p => p.transform).ToArray(),
            Enumerable.Repeat(new Vector3(700.0f, 0, 0), m_MapAreaBtns.Count).ToArray(),
            false,
            false,
            ClosePage2CallBack,
            new object[] { mapId });
    }

    private void ClosePage2(GameObject go)
    {
        MenuBtn01 menu = go.GetComponent<MenuBtn01>();

        // Ignores clicks from objects without MenuBtn01 or with an unknown area id.
        if (menu == null || _GAMEDATA_<uint, _AREADATA_>.GetData(menu.m_ParaUInt) == null)
        {
            return;
        }

        switch (m_NowMapType)
        {
            case MapType.MainQuest:
                if (!GData.CheckCountry_JP())
                {
                    // The offset sign here is the opposite of the one InitListPage2 used for the
                    // same type: -700 for MainQuest, +700 for SPEvent.
                    MainScreen.self.ShowMenu(
                    gameObject,
                    m_MapAreaBtns.ConvertAll(p => p.transform).ToArray(),
                    Enumerable.Repeat(new Vector3(-700.0f, 0, 0), m_MapAreaBtns.Count).ToArray(),
                    false,
                    false,
                    ClosePage2CallBack,
                    new object[] { menu.m_ParaUInt });
                }
                else
                {
                    // When CheckCountry_JP is true, MainQuest goes straight to page 3 without a
                    // slide.
                    ClosePage2CallBack(new object[] { menu.m_ParaUInt });
                }
                break;
            case MapType.SPEvent:
                MainScreen.self.ShowMenu(
                    gameObject,
                    m_MapAreaBtns.ConvertAll(p => p.transform).ToArray(),
                    Enumerable.Repeat(new Vector3(700.0f, 0, 0), m_MapAreaBtns.Count).ToArray(),
                    false,
                    false,
                    ClosePage2CallBack,
                    new object[] { menu.m_ParaUInt });
                break;
            case MapType.PvPBattle:
                break;
            case MapType.PvEQuest:
                break;
        }

    }

    private void ClosePage2CallBack(object[] callObjs)
    {
        if (callObjs == null || callObjs.Length == 0)
        {
            return;
        }

        // The boxed value must be exactly a uint, because unboxing to any other type throws
        // InvalidCastException.
        uint uAreaID = (uint)callObjs[0];

        ShowPage3(uAreaID);
    }

    public void ShowPage3(uint uAreaID, bool bAddPage2BackKey = false)
    {
        // Set before InitListPage3 so UpdateMap and OnCheckRaids see the new area.
        m_uAreaID = uAreaID;

        if (bAddPage2BackKey)
        {
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAP_WND_LIST, BackKeys.BackBtnType.MAP_AREA_WND);
        }

        ResetPage();
        m_AnnounceArea.SetActive(false);

        DB_ITEM_DATA raidsItem = GData.PlayerParams.FindItem((uint)SSKP_ITEMID.SSKT_Raids);
        // Without raid items the mode is forced off and 0 is saved; with them, the saved choice is
        // restored.
        if (raidsItem == null || raidsItem.uNum == 0)
        {
            m_bRaids = false;
            PlayerPrefs.SetInt("Raids", 0);
            
            // CH、TI以外连扫本按钮都显示不出来
            m_RaidsButton.SetActive(GData.CheckCountry_CH() || GData.CheckCountry_TI());
            m_RaidsCheck.SetActive(m_bRaids);
        }
        else
        {
            m_bRaids = PlayerPrefs.GetInt("Raids") == 0 ? false : true;
            m_RaidsButton.SetActive(true);
            m_RaidsCheck.SetActive(m_bRaids);
        }

        // If CheckArea rejects the area, the list stays empty and m_NowPage is not set to 3.
        InitListPage3(uAreaID);
        // Continues an open tutorial while the first-area tutorial flag is still unset.
        if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.NHF_MapWndAreaFirst)
            && MainScreen.self.m_NewHandWnd != null)
        {
            MainScreen.self.NewHandCallBackDo();
        }
        // Looks up the area id divided by 100; if that entry is an Activity area, the type becomes
        // SPEvent.
        _AREADATA_ data = _GAMEDATA_<uint, _AREADATA_>.GetData(uAreaID / 100);
        if (data != null)
        {
            if (data.type == _AREADATA_.Type.Activity)
            {
                //活动地图
                m_NowMapType = MapType.SPEvent;
            }
        }

        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAP_AREA_WND, BackKeys.BackBtnType.MAP_WND);
        m_NextCharaBtn.SetActive(false);
        m_PreviousCharaBtn.SetActive(false);
    }

    /// <summary>
    /// Returns null for id 0, for an unknown area, or when the area's prerequisite map exists but
    /// has rate 0; otherwise returns the area data.
    /// </summary>
    private _AREADATA_ CheckArea(uint uAreaID)
    {
        if (uAreaID == 0)
        {
            return null;
        }

        _AREADATA_ areaData = _GAMEDATA_<uint, _AREADATA_>.GetData(uAreaID);

        if (null == areaData)
        {
            return null;
        }


        if (areaData.uPreMap > 0 && GData.PlayerParams.GetMapRate(areaData.uPreMap) == 0)
        {
            return null;
        }

        return areaData;
    }

    private void InitListPage3(uint uAreaID)
    {
        _AREADATA_ areaData = CheckArea(uAreaID);

        if (null == areaData)
        {
            return;
        }

        m_uAreaID = uAreaID;

        UpdateMap();

        // The foreach below needs a non-null array for any area that passes CheckArea.
        uint[] uMaps = _MAPDATA_.GetAreaMaps(uAreaID);

        int i = 1;

        foreach (uint id in uMaps)
        {
            uint mapIndex = _MAPDATA_.MapIndex(id);

            // A map after the first in its area is shown only when the map with the id one lower
            // has a nonzero rate, which relies on consecutive map ids.
            if ((mapIndex > 1) && GData.PlayerParams.GetMapRate(id - 1) == 0)
            {
                continue;
            }

            uint nrate = GData.PlayerParams.GetMapRate(id);

            // Raids mode lists only maps that already have a rate.
            if (m_bRaids && nrate <= 0)
            {
                continue;
            }

            MapObj mapObj = GData.dataLoadManager.LoadObject("MapObj", "ResGUI/MapWnd/").GetComponent<MapObj>();

            mapObj.transform.parent = m_MapGrid.transform;
            // Numbers the shown maps 1, 2, 3 in the order kept; the loop below renames them.
            mapObj.name = i.ToString();
            i++;
            mapObj.transform.localPosition = Vector3.zero;
            mapObj.transform.eulerAngles = Vector3.zero;
            mapObj.transform.localScale = Vector3.one;
            NGUITools.SetActive(mapObj.gameObject, true);
            mapObj.SetMap(id);

            if (!m_bRaids)
            {
                // Normal mode shows the map's status, opens the invite window on click and the
                // drop list on long press.
                mapObj.SetStatus(nrate != 0);
                mapObj.m_OnClickMapObj = OpenInviteFriendWnd;
                mapObj.m_OnClickLongMapObj = OpenItemDropListWnd;
            }
            else
            {
                mapObj.m_MapStatus.gameObject.SetActive(false);
                if (nrate > 0)
                {
                    // In raids mode the status is hidden and the background is tinted; a click
                    // goes to OnSendRaids.
                    mapObj.m_BG.color = new Color(0, 1f, 0.5f);
                }
                else
                {
                    mapObj.m_BG.color = new Color(0, 0.25f, 0.125f);
                }
                mapObj.m_OnClickMapObj = OnSendRaids;
                mapObj.m_OnClickLongMapObj = OpenItemDropListWnd;
            }

            m_MapObjList.Add(mapObj);
            
        }

        // With 3 maps named 1, 2, 3, i becomes 2, 1, 0 and the names become 104, 101, 102; the
        // loop reuses i through TryParse.
        int nAdd = m_MapObjList.Count;
        //设置摆放顺序
        foreach (var mapObj in m_MapObjList)
        {
            if (int.TryParse(mapObj.name, out i))
            {
                i = nAdd - i;
                if (i % 2 == 0)
                {
                    mapObj.name = (i + 102).ToString();
                }
                else
                {
                    mapObj.name = (i + 100).ToString();
                }
            }
        }

        m_MapGrid.Reposition();

        // Set only after a successful build; the early return above leaves the previous page
        // number.
        m_NowPage = 3;
    }

    private void EditTeam(GameObject obj)
    {
        MainScreen.self.OpenEditTeamWnd();
        // The back key records a return from the party window to this window.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAP_WND_NOW, BackKeys.BackBtnType.PARTY_WND);
    }

    private void OpenInviteFriendWnd(MapObj Obj)
    {
        if (Obj != null)
        {
            // A short click opens the friend invite window for that map id.
            MainScreen.self.OpenInviteFriendBattleWnd(Obj.m_uMapID);
        }
    }

    private void OpenItemDropListWnd(MapObj Obj)
    {
        if (Obj != null)
        {
            _MAPDATA_ MapData = _GAMEDATA_<uint, _MAPDATA_>.GetData(Obj.m_uMapID);
            if (null != MapData)
            {
                // A long press opens the drop list only when the map defines drop items; the list
                // opens 250 units nearer on z than this window.
                if (MapData.cDropItem != null)
                {
                    // 打开查看道具列表界面
                    Vector3 pos = gameObject.transform.localPosition;
                    pos.z -= 250;

                    ItemListWnd ilw = ItemListWnd.Create(transform.parent, pos);

                    GeneralWnd<ItemListWnd>.m_Self.ObjShow(true);

                    GeneralWnd<ItemListWnd>.m_Self.SetData(MapData.cDropItem);

                    GeneralWnd<ItemListWnd>.m_Self.SetTitleLabel(MapData.pName);

                    MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAP_ITEMLIST_WND, BackKeys.BackBtnType.MAP_WND);
                }
            }
        }
    }

    /// <summary>
    /// Set in OnSendRaids and read by SendRaidsOne and SendRaidsTen once the player answers the
    /// dialog.
    /// </summary>
    private uint m_RaidsMapID;
    private byte m_RaidsCount = 10;

    private void OnSendRaids(MapObj Obj)
    {
        // The raid item's data must exist, since pName is read without a null check.
        string itemName = _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)SSKP_ITEMID.SSKT_Raids).pName;
        DB_ITEM_DATA raidsItem = GData.PlayerParams.FindItem((uint)SSKP_ITEMID.SSKT_Raids);
        if (raidsItem == null || raidsItem.uNum == 0)
        {
            MainScreen.SendNote(5040, new object[] { itemName });
            return;
        }

        // One request runs at most 10 raids.
        uint count = raidsItem.uNum > 10 ? 10 : raidsItem.uNum;

        m_RaidsMapID = Obj.m_uMapID;

        // The map id divided by 100 gives the area id used to look up an AP campaign entry.
        uint uAreaID = m_RaidsMapID / 100;
        _MAPDATA_ map = _GAMEDATA_<uint, _MAPDATA_>.GetData(m_RaidsMapID);
        if (map == null)
        {
            return;
        }

        // Matches the same time window rule as InitListPage2, restricted to AP-type entries.
        ServerSet serverSet = MainScreen.self.m_ServerSet.ToList().Find(data => 
            data.uArea == uAreaID 
            && (data.lST == 0 || data.lST < GData.PlayerParams.GetServerTimeTicks()) 
            && (data.lED == 0 || data.lED >= GData.PlayerParams.GetServerTimeTicks()) 
            && data.uType == (uint)TELRELIN.Network.Protocols.GameClient.GameServer.A2M_ImportantInfo.ACTIVITY_INFO_TYPE.AIT_AP);

        int nCostAP = 0;

        // A campaign scales the cost and truncates it: cost 10 with dValue 0.5 costs 5.
        nCostAP = serverSet == null ? map.nCostAP : (int)(map.nCostAP * serverSet.dValue);
        int nPlayerAp = GData.PlayerParams.GetAP(GData.PlayerParams.GetServerTimeTicks(), GData.PlayerParams.GetApLimit());

        // Without AP for even one run, the alert offers RecoverAp.
        if (nCostAP > nPlayerAp)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), _STRINGDATA_.GetString(5001), RecoverAp);
            return;
        }

        // Caps the count at the runs AP can pay for. With 12 items, 35 AP and cost 10 the count is
        // 3; with 5 items and 100 AP it stays 5. The nCostAP > 0 test avoids dividing by zero.
        if (nCostAP > 0 && raidsItem.uNum > Utility.ToUInt(nPlayerAp / nCostAP))
        {
            count = (Utility.ToUInt(nPlayerAp / nCostAP) > 10) ? 10 : Utility.ToUInt(nPlayerAp / nCostAP);
        }

        m_RaidsCount = (byte)count;

        // Count is at least 1 here. Above 1, a second button sends m_RaidsCount; at 1, only the
        // single-run button is offered.
        if (count != 1)
        {
            AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), string.Format(_STRINGDATA_.GetString(5041), itemName, raidsItem.uNum), SendRaidsOne, SendRaidsTen, string.Format(_STRINGDATA_.GetString(5039), 1), string.Format(_STRINGDATA_.GetString(5039), count));
        }
        else
        {
            AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), string.Format(_STRINGDATA_.GetString(5041), itemName, raidsItem.uNum), SendRaidsOne, null, string.Format(_STRINGDATA_.GetString(5039), 1));
        }
    }

    /// <summary>
    /// Declared with new, so it hides the base member of the same name; it opens the AP recovery
    /// window and adds its back key.
    /// </summary>
    private new void RecoverAp()
    {
        MainScreen.self.OpenRecoverApWnd(transform.parent.gameObject, new Vector3(0, 0, -1500));
        MainScreen.self.m_RecoverApWnd.m_Tween.Play(true);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.RECOVER_AP_WND);
    }

    private void SendRaidsOne()
    {
        if (!GData.PlayerParams.CanClickBtn(1))
        {
            return;
        }
        // Posts a one-run raid request for the map chosen in OnSendRaids; SendRaidsTen below sends
        // m_RaidsCount runs the same way.
        if (m_RaidsMapID != 0)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.C2M_Raids raidsPacket = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_Raids();
            raidsPacket.mapID = m_RaidsMapID;
            raidsPacket.count = 1;
            NetworkTask.PostPacket(raidsPacket);
        }
    }

    private void SendRaidsTen()
    {
        if (!GData.PlayerParams.CanClickBtn(1))
        {
            return;
        }
        if (m_RaidsMapID != 0)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.C2M_Raids raidsPacket = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_Raids();
            raidsPacket.mapID = m_RaidsMapID;
            raidsPacket.count = m_RaidsCount;
            NetworkTask.PostPacket(raidsPacket);
        }
    }

    public void NewHandOpenInviteFriendWnd()
    {
        // m_MapObjList must be non-empty, or index 0 throws.
        OpenInviteFriendWnd(m_MapObjList[0]);
    }

    public void NewHandShowPage3()
    {
        ShowPage3(1001);
    }

    void OnDestroy()
    {
        // Only sets GData.g_NeedUnload when the window is destroyed.
        GData.g_NeedUnload = true;
    }

    #region 连扫
    //扫荡关卡
    private void OnCheckRaids(GameObject go)
    {
        //CH 切換圖標但鎖定（探索0星解鎖扫荡）
        uint[] uMaps = _MAPDATA_.GetAreaMaps(m_uAreaID);
        // When CheckCountry_CH is true, the toggle is refused until the area's last map is
        // cleared; uMaps must be a non-empty array here.
        if (GData.CheckCountry_CH() && GData.PlayerParams.GetMapRate(uMaps[uMaps.Length - 1]) <= 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(5043), null);
            return;
        }

        if (m_bRaids)
        {
            m_bRaids = false;
            PlayerPrefs.SetInt("Raids", 0);
            m_RaidsCheck.SetActive(false);
        }
        else
        {
            m_bRaids = true;
            PlayerPrefs.SetInt("Raids", 1);
            m_RaidsCheck.SetActive(true);
        }

        // Rebuilds page 3 so the list switches between all unlocked maps and cleared maps only.
        ResetPage();
        InitListPage3(m_uAreaID);
    }
    #endregion

    #region 滚动图片
    private void NextPage(object obj)
    {
        if (m_bIsMoving == false)
        {
            // Steps forward and wraps: with 3 pictures, index 2 moves to 0 and the outgoing index
            // becomes 2.
            m_nindex++;
            m_nextindex = m_nindex - 1;

            if (m_nindex >= m_MapAnnPicObjList.Count)
            {
                m_nindex = 0;
                m_nextindex = m_MapAnnPicObjList.Count - 1;
            }

            m_bIsMoving = true;
            m_MapAnnPicObjList[m_nindex].gameObject.SetActive(true);

            // Cancels the pending TimeMove, and any other coroutine on this object, before
            // starting the slide.
            StopAllCoroutines();

            StartCoroutine(
                DetailNextPageEffect(
                    m_CharaPanelList[m_nindex].gameObject,
                    m_CharaPanelList[m_nextindex].gameObject,
                    m_ObjStartPos[m_nindex],
                    m_ObjStartPos[m_nextindex],
                    m_CharaPanelList[m_nindex],
                    m_CharaPanelList[m_nextindex]
                    )
            );
        }
    }
    private void FrontPage(object obj)
    {
        if (m_bIsMoving == false)
        {
            // Steps back and wraps: index 0 moves to the last picture and the outgoing index
            // becomes 0.
            m_nindex--;
            m_nextindex = m_nindex + 1;

            if (m_nindex < 0)
            {
                m_nindex = m_MapAnnPicObjList.Count - 1;
                m_nextindex = 0;
            }

            m_bIsMoving = true;
            m_MapAnnPicObjList[m_nindex].gameObject.SetActive(true);

            StopAllCoroutines();

            // The outgoing panel is passed first here, the opposite of NextPage's argument order.
            StartCoroutine(
                DetailFrontPageEffect(
                    m_CharaPanelList[m_nextindex].gameObject,
                    m_CharaPanelList[m_nindex].gameObject,
                    m_ObjStartPos[m_nextindex],
                    m_ObjStartPos[m_nindex],
                    m_CharaPanelList[m_nextindex],
                    m_CharaPanelList[m_nindex]
                    )
            );
        }

    }
    /// <summary>
    /// Auto-advance: each slide restarts this coroutine, so with two or more pictures the carousel
    /// moves about every 3.3 seconds.
    /// </summary>
    private IEnumerator TimeMove()
    {
        //特定の時間を待つ
        yield return new WaitForSeconds(3.0f);
        NextPage(null);
    }

    private IEnumerator DetailNextPageEffect(GameObject Obj, GameObject FrontObj, Vector3 StartPos, Vector3 FrontStartPos, UIPanel Panel, UIPanel FrontPanel)
    {
        Vector3 MovDis = new Vector3(m_nMovePos, 0, 0);
        float fStartTime = Time.time;

        // The incoming picture slides from 720 to the right into place and fades in, while the
        // outgoing one slides 720 left and fades out.
        while ((Time.time - fStartTime) < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            Obj.transform.position = StartPos + (MovDis * (1.0f - fFactor));
            FrontObj.transform.position = FrontStartPos - (MovDis * fFactor);

            Panel.SetAlphaRecursive((1.0f * fFactor), false);
            FrontPanel.SetAlphaRecursive((1.0f * (1.0f - fFactor)), false);

            yield return new WaitForEndOfFrame();
        }

        // Snaps to the end state, since the last loop frame rarely lands exactly at factor 1, then
        // hides the outgoing picture.
        Obj.transform.position = StartPos;
        FrontObj.transform.position = FrontStartPos - MovDis;

        Panel.SetAlphaRecursive(1.0f, false);
        FrontPanel.SetAlphaRecursive(0.0f, false);
        FrontObj.SetActive(false);

        m_bIsMoving = false;

        StartCoroutine("TimeMove");
    }

    private IEnumerator DetailFrontPageEffect(GameObject Obj, GameObject FrontObj, Vector3 StartPos, Vector3 FrontStartPos, UIPanel Panel, UIPanel FrontPanel)
    {
        Vector3 MovDis = new Vector3(m_nMovePos, 0, 0);
        float fStartTime = Time.time;

        // Mirror of the next-page effect: the outgoing picture slides right and fades out while
        // the incoming one arrives from the left.
        while ((Time.time - fStartTime) < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            Obj.transform.position = StartPos + (MovDis * fFactor);
            FrontObj.transform.position = FrontStartPos - (MovDis * (1.0f - fFactor));

            Panel.SetAlphaRecursive((1.0f * (1.0f - fFactor)), false);
            FrontPanel.SetAlphaRecursive((1.0f * fFactor), false);

            yield return new WaitForEndOfFrame();
        }

        Obj.transform.position = StartPos + MovDis;
        FrontObj.transform.position = FrontStartPos;

        Panel.SetAlphaRecursive(0.0f, false);
        FrontPanel.SetAlphaRecursive(1.0f, false);
        Obj.SetActive(false);

        m_bIsMoving = false;

        StartCoroutine("TimeMove");
    }
    #endregion

    IEnumerator FocusMap()
    {
        // Waits one frame so the grid Reposition has placed the buttons before their y is read.
        yield return null;

        MenuBtn01 btn = m_MapAreaBtns.Find(x => x.m_StatusType == MenuBtn01.StatusType.NEW);

        if (btn != null)
        {
            // Moves the panel up by the button's y and shifts the clip centre the opposite way, so
            // the clip window stays put on screen while the content scrolls to that button.
            m_MapAreaDragPanel.gameObject.transform.localPosition -= new Vector3(0, btn.transform.localPosition.y, 0);
            m_MapAreaDragPanel.gameObject.GetComponent<UIPanel>().clipRange += new Vector4(0, btn.transform.localPosition.y, 0, 0);
        }
    }
}

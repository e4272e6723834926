/*
 * Runs the main game screen: it builds and destroys sub-windows under its own transform, refreshes
 * the AP, EXP and VIP readouts each frame, and turns Escape into a back, return or exit step. Most
 * Open methods call CloseWnd, which destroys every sub-window, unchecks the menu and clears the
 * back history, then load a prefab at a fixed local z and mark a menu tab and back entry. Battles
 * take two steps: a Before method packs its arguments and starts a coroutine on GData.m_MainPanel
 * that makes a preload window, which later passes them to a Pre method that opens the battle
 * window.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Battle;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using System.Linq;

public class MainScreen : MonoBehaviour
{
    /// <summary>
    /// Set to this instance in Start. Many methods here reach members through self rather than
    /// this, so those calls need Start to have run first, or self is still null.
    /// </summary>
    public static MainScreen self;
    /// <summary>
    /// Written by OpenMapWnd from the saved map point's aBuildPlace, with index 0 as x and index 1
    /// as y, just before the map is opened with its position locked.
    /// </summary>
    public static Vector2 m_MapPointPos = new Vector2();

    #region 動畫時間
    /// <summary>
    /// Seconds each item takes to slide in ShowMenu. A single-item tween lasts exactly this long.
    /// </summary>
    private const float TWEEN_TIME = 0.2f;
    /// <summary>
    /// Start delay between successive items in ShowMenu. Update also reuses it as the pulse
    /// amplitude of the rename icon.
    /// </summary>
    private const float DELAY_TIME = 0.05f;
    #endregion


    #region GameObj
    public GameObject m_SceenObj;
    public GameObject m_TopMenu;
    public GameObject m_BtmMenu;

    /// <summary>
    /// Each window field is null while that window is closed. CloseWnd destroys every non-null one,
    /// and many Open methods test the field for null to choose between building a new window and
    /// reusing the current one.
    /// </summary>
    public MainWnd m_MainWnd;
    public TalkWnd m_TalkWnd;
    public HeroWnd m_HeroWnd;
    public BattleWnd m_BattleWnd;
    public MeltingPotWnd m_MeltingPotWnd;
    public BtnMenuWnd m_BtnMenuWnd;
    public AdvantureWnd m_AdvantureWnd;
    public WorkShopWnd m_WorkShopWnd;
    public QuestWndList m_QuestWndList;
    public DailyGiftWnd m_DailyGiftWnd;
    public ChangeMainHeroWnd m_ChangeMainHeroWnd;
    public CreateRoleWnd m_CreateRoleWnd;
    public SocialWnd m_SocialWnd;
    public SettingList m_SettingList;
    public NewHandWnd m_NewHandWnd;
    public MailWnd m_MailWnd;
    public BattlePreLoadWnd m_BattlePreLoadWnd;
    public DrawCardWnd m_DrawCardWnd;
    public FriendWnd m_FriendWnd;
    public RecoverApWnd m_RecoverApWnd;
    public AnnounceWnd m_AnnounceWnd;
    public MarqueeWnd m_MarqueeWnd;
    public BuyShopWnd m_BuyShopWnd;
    public ShopStreetWnd m_ShopStreetWnd;
    public BuyPointWnd m_BuyPointWnd;
    public AfterChoice m_AfterChoice;
    /// <summary>
    /// Blocked by the battle preload coroutines while the preload window is being made, and
    /// unblocked half a second after it appears.
    /// </summary>
    public MainScreen_MenuBottoms m_MenuBottoms;

    public MainScreen_MenuTitle m_MenuTitle;
    /// <summary>
    /// Holds the back button history. CloseWnd clears it, so Open methods that need a back step add
    /// their entry after calling CloseWnd.
    /// </summary>
    public BackKeys m_BackKeys;
    public ItemMenu m_ItemMenu;
    public CombineWnd m_CombineWnd;
    #endregion

    #region UILabel
    /// <summary>
    /// Filled by RefreshPlayerInfo, so it only changes when that method is called again.
    /// </summary>
    public UILabel m_PlayerName;
    /// <summary>
    /// Shows the minutes and seconds left for AP, or 0:00 when the AP bar is full. Rewritten every
    /// frame by Update.
    /// </summary>
    public UILabel m_CountDownTime;
    public UILabel m_AP;
    public UILabel m_Point;
    public UILabel m_Money;
    public UILabel m_FPoint;

    /// <summary>
    /// Set from a string id by ChangeTitleAndBg and emptied by CloseWnd.
    /// </summary>
    public UILabel m_WndTitle;
    public UILabel m_Level;
    public UILabel m_EXP;
    /// <summary>
    /// Rewritten every frame in Update, either with the VIP level or with an empty string.
    /// </summary>
    public UILabel m_VIPRank;

    /// <summary>
    /// Its text is chosen once in InitUI by region.
    /// </summary>
    public UILabel m_CheckboxLabel;
    #endregion

    #region UISprite
    /// <summary>
    /// The background whose sprite, atlas and scale ChangeTitleAndBg may change.
    /// </summary>
    public UISprite m_Bg;
    public UISprite m_WndTitleBg;
    /// <summary>
    /// SetMainHeroPic compares this sprite's name with the hero picture id to skip reloading the
    /// same face.
    /// </summary>
    public UISprite m_LeaderFace;
    public UISprite m_LeaderMask;

    public UISprite m_CheckboxSprite;
    #endregion

    #region UIFilledSprite
    /// <summary>
    /// Filled every frame from current AP divided by the AP limit.
    /// </summary>
    public UIFilledSprite m_APBar;
    public UIFilledSprite m_EXPBar;
    #endregion

    /// <summary>
    /// Active only while the account needs a rename, as set by RefreshPlayerInfo. Update pulses its
    /// child sprite while it is active.
    /// </summary>
    public GameObject m_Rename;

    /// <summary>
    /// Bottom menu tabs. The code indexes them 0 to 4, so the array needs at least five entries.
    /// </summary>
    public UICheckbox[] m_MainMenu;

    #region 動態數值
    /// <summary>
    /// Copied from the server count reply in UpdateCount.
    /// </summary>
    public int m_GuildApplyNum = 0;
    public int m_NoReadGuildMsgCount = 0;
    /// <summary>
    /// Holds the lUniqID of the main hero found by SetMainHeroPic. It stays 0 until one is found.
    /// </summary>
    public long m_lLeaderUniqID = 0;
    #endregion

    #region Login
    /// <summary>
    /// Starts as an empty array rather than null.
    /// </summary>
    public ServerSet[] m_ServerSet = new ServerSet[0];
    #endregion

    #region 忘了幹嘛的Bool
    /// <summary>
    /// Static and shared by every instance. ShowMenuAll raises it for the length of a tween, and
    /// the Escape handler in Update returns while it is set.
    /// </summary>
    public static bool m_bAnime = false;
    #endregion

    #region Vector3
    /// <summary>
    /// Local positions of the sub-windows, assigned in InitUI. Only z differs, and it sets which
    /// window draws in front.
    /// </summary>
    private Vector3 m_MainWndLocPos;
    public Vector3 m_TalkWndLocPos;
    private Vector3 m_HeroWndLocPos;
    private Vector3 m_ShopWndLocPos;
    private Vector3 m_BattleWndLocPos;
    private Vector3 m_MapWndLocPos;
    private Vector3 m_WorkshopWndLocPos;
    private Vector3 m_SocialWndLocPos;
    private Vector3 m_MailWndLocPos;
    public Vector3 m_SettingWndLocPos;
    private Vector3 m_AnnounceWndLocPos;
    private Vector3 m_EventWndLocPos;
    /// <summary>
    /// Shared local position at z = -1 for windows that have no position of their own, such as the
    /// help, guild and weekly gift windows.
    /// </summary>
    private Vector3 m_CommonLocPos = new Vector3(0, 0, -1);
    #endregion

    #region Bool
    /// <summary>
    /// Mirrors the last value given to ObjShow(bool), which the toggle overload reads.
    /// </summary>
    private bool m_bShow = false;
    /// <summary>
    /// When true, checkUpdateGDData sends a quest update request.
    /// </summary>
    public bool m_bUpdateQuestData = false;
    #endregion

    #region Float&Long
    private float m_fLastUpdateTime = 0;
    #endregion

    /// <summary>
    /// Holds the rename input window so that OnRename can destroy an older one.
    /// </summary>
    public GameObject m_InputNameWnd;
    /// <summary>
    /// Holds the exit prompt while it exists. CheckExitGame returns early while it is not null.
    /// </summary>
    private GameObject m_AlertExit;

    #region 變數
    /// <summary>
    /// Signature of the callback that ShowMenu runs after its tween ends. It receives the params
    /// passed to ShowMenu.
    /// </summary>
    public delegate void CallBack(object[] objs);

    /// <summary>String ids of the window titles that windows name (ChangeTitleAndBg).</summary>
    public enum TitleType : uint
    {
        POINTACTION_TITLE = 9200,
    }
    #endregion

    #region 颱版開關
    /// <summary>
    /// OpenUnityWebView shows the page only while this is true and the TI region check passes.
    /// </summary>
    public bool m_Webview = true;
    #endregion

    #region MonoBehaviour
    /// <summary>
    /// Toggles visibility by moving along z, not by deactivating. z = 0 is shown and z = -1 is
    /// hidden.
    /// </summary>
    public void ObjShow()
    {
        // The toggle reads m_bShow, which only ObjShow(bool) writes, so a z changed by other code
        // is not taken into account.
        if (m_bShow)
            ObjShow(false);
        else
            ObjShow(true);
    }

    /// <summary>
    /// Only z is overwritten. The current world x and y are read back and kept, so the toggle does
    /// not move the screen sideways.
    /// </summary>
    public void ObjShow(bool bShow)
    {
        if (bShow)//顯示
        {
            this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, 0);
            m_bShow = true;
        }
        else//不顯示
        {
            this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, -1f);
            m_bShow = false;
        }
    }
    #endregion

    #region Init
    /// <summary>
    /// Each call loads a new MenuBtn instance and stores uFlag on it. No parent is set here, so
    /// localPosition is relative to wherever LoadObject placed the object.
    /// </summary>
    private MenuBtn InitMenuBtn(int index, uint uFlag)
    {
        var btn = GData.dataLoadManager.LoadObject("MenuBtn", "ResGUI/MainScreen/").GetComponent<MenuBtn>();
        btn.uFlag = uFlag;
        // Buttons stack downward in groups of five, 60 units apart. Index 7 lands at y = -120 (7 %
        // 5 = 2) and starts hidden, because only indices 0 to 4 are shown.
        btn.transform.localPosition = new Vector3(0, -60.0f * (index % 5), 0);
        // Every button is activated first, and indices 5 and up are switched off at the next step,
        // so only the first page of five is visible.
        NGUITools.SetActive(btn.gameObject, true);
        if (index >= 5)
        {
            btn.transform.gameObject.SetActive(false);
        }
        return btn;
    }

    /// <summary>
    /// Called once from Start. It fixes the menu depths, records each window's local position,
    /// hooks the five bottom tabs, sets region text and opens the marquee.
    /// </summary>
    private void InitUI()
    {
        // The top and bottom menus sit at z = -1200, in front of the sub-windows, which use z
        // values from -1 to -100.
        m_TopMenu.transform.localPosition = new Vector3(0, 0, -1200);
        m_BtmMenu.transform.localPosition = new Vector3(-288, -569.5f, -1200f);

        // These positions are copied into each window when it opens. The talk window at -1510 sits
        // in front of the menus at -1200, and every other window sits behind them.
        m_MainWndLocPos = new Vector3(0, 0, -30f);
        m_MapWndLocPos = new Vector3(0, 0, -1f);
        m_TalkWndLocPos = new Vector3(0, 0, -1510f);
        m_HeroWndLocPos = new Vector3(0, 0, -1f);
        m_ShopWndLocPos = new Vector3(0, 0, -10f);
        m_BattleWndLocPos = new Vector3(0, 0, -1f);
        m_WorkshopWndLocPos = new Vector3(0, 0, -10f);
        m_SocialWndLocPos = new Vector3(0, 0, -10f);
        m_MailWndLocPos = new Vector3(0, 0, -10f);
        m_SettingWndLocPos = new Vector3(0, 0, -40f);
        m_AnnounceWndLocPos = new Vector3(0, 0, -1f);
        m_EventWndLocPos = new Vector3(0, 0, -10f);

        // The handlers are tied to m_MainMenu positions 0 to 4: main, map, hero, shop and social.
        // Other code sets isChecked by these same indices.
        UIEventListener.Get(m_MainMenu[0].gameObject).onClick += OpenMainWnd;
        UIEventListener.Get(m_MainMenu[1].gameObject).onClick += OpenMapWnd;
        UIEventListener.Get(m_MainMenu[2].gameObject).onClick += OpenHeroWnd;
        UIEventListener.Get(m_MainMenu[3].gameObject).onClick += OpenShopWnd;
        UIEventListener.Get(m_MainMenu[4].gameObject).onClick += UpdateSociaData;

        // Leaves the bottom menu unblocked at start, with the same arguments the battle preload
        // coroutines use to end their block.
        m_MenuBottoms.SetBlock(false, true);

        // The CH, TI and JP checks relabel the checkbox with string 1205 and load the change-hero
        // icon. Any other region uses string 504 and keeps the sprite as it is.
        if (GData.CheckCountry_CH() || GData.CheckCountry_TI() || GData.CheckCountry_JP())
        {
            m_CheckboxLabel.text = _STRINGDATA_.GetString(1205);
            m_CheckboxSprite.LoadAndSetIconExbyAtlas("change_main_hero", "ui_btnmenu");
        }
        else
        {
            m_CheckboxLabel.text = _STRINGDATA_.GetString(504);
        }

        // Uses MarqueeWnd's static m_Self, so that instance must already exist when Start runs.
        MarqueeWnd.m_Self.OpenWnd();
    }

    /// <summary>
    /// self and BackKeys.self are set before InitUI, so anything that InitUI starts and that reads
    /// them finds this instance.
    /// </summary>
    void Start()
    {
        self = this;
        BackKeys.self = m_BackKeys;

        InitUI();
        // Starts the screen's background music as soon as the screen is up.
        GData.soundManager.PlayBgm("05_lvup_take01", "ResDATA/BGM", false);

        // An empty name marks a new account, which goes to the role creation tutorial. An account
        // that already exists hides the screen until the main window data arrives from the server.
        if (GData.PlayerParams.m_SelfData.pName == string.Empty)
        {
            // Shows tutorial 1 and passes OpenCreateRoleWnd as the method for it to call, so role
            // creation follows the tutorial.
            NewHandWnd.ShowNewHand(1, OpenCreateRoleWnd);

            // For CH builds outside CHL, the chosen server is reported to the channel SDK for the
            // UO and LJ channels only.
            if (GData.CheckCountry_CH() && GData.GetCountry() != GameMainObject.Country.CHL)
            {
                switch (GData.GetChannels())
                {
                    case GameMainObject.Channels.UO:
                        // The same connection record is looked up by TitleTask.m_uSid for both
                        // fields, and the server id itself is also passed as text.
                        UOGameSdk.ChooseServer(_GAMEDATA_<uint, _CONNECTION_>.GetData(Oblefen.Tasks.TitleTask.m_uSid).pChannelID, _GAMEDATA_<uint, _CONNECTION_>.GetData(Oblefen.Tasks.TitleTask.m_uSid).pName, Oblefen.Tasks.TitleTask.m_uSid.ToString());
                        break;
                    case GameMainObject.Channels.LJ:
                        Native.UCChooseServer(_GAMEDATA_<uint, _CONNECTION_>.GetData(Oblefen.Tasks.TitleTask.m_uSid).pChannelID, _GAMEDATA_<uint, _CONNECTION_>.GetData(Oblefen.Tasks.TitleTask.m_uSid).pName);
                        break;
                    default:
                        break;
                }
            }
        }
        else
        {
            // Deactivating the whole screen also stops Update. It stays hidden and inactive until
            // something sets it active again after the C2M_LoadMainWndData request.
            this.gameObject.SetActive(false);
            NetworkTask.PostPacket(new C2M_LoadMainWndData());
        }
    }
    #endregion

    #region Update
    /// <summary>
    /// Runs each frame while the screen is active. It recomputes AP, the countdown, EXP and VIP
    /// from player data, pulses the rename icon, and handles Escape last.
    /// </summary>
    void Update()
    {
        //主畫面實時更新
        long llTicks = GData.PlayerParams.GetServerTimeTicks();
        // AP is computed from the current server tick count and the limit, so the label moves on
        // every frame without any new packet.
        int nApLimit = GData.PlayerParams.GetApLimit();
        int nAP = GData.PlayerParams.GetAP(llTicks, nApLimit);
        // The text caps the displayed value at the limit, but the bar uses the raw nAP. The
        // countdown is hidden only when the fill is exactly 1.
        m_AP.text = (nAP < nApLimit ? nAP : nApLimit) + "[-]/" + nApLimit;
        // For example, 45 AP against a limit of 120 fills the bar to 0.375 and shows "45[-]/120".
        m_APBar.fillAmount = (float)nAP / (float)nApLimit;
        if (m_APBar.fillAmount != 1f)
        {
            // Starts at 0, and each branch below overwrites it with the number of seconds returned
            // by the matching AP method.
            int cd_tick = 0;
            // The countdown rule depends on region and VIP level. The CH and TI checks use the VIP
            // version above VIP 5 with an argument of 5. TW uses the VIP version above VIP 4, but
            // only when switch flag _128 is on. Everything else uses the plain version with 3.
            if (GData.CheckCountry_CH() || GData.CheckCountry_TI())
            {
                if (GData.PlayerParams.GetVIPLevel() > 5)
                    cd_tick = GData.PlayerParams.m_SelfData.GetAPRemainForVIP(llTicks, nApLimit, 5);
                else
                    cd_tick = GData.PlayerParams.m_SelfData.GetAPRemain(llTicks, nApLimit, 5);
            }
            else if (GData.CheckCountry_TW())
            {
                if (GData.PlayerParams.GetVIPLevel() > 4 && GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG._128))
                    cd_tick = GData.PlayerParams.m_SelfData.GetAPRemainForVIP(llTicks, nApLimit, 3);
                else
                    cd_tick = GData.PlayerParams.m_SelfData.GetAPRemain(llTicks, nApLimit, 3);
            }
            else
            {
                cd_tick = GData.PlayerParams.m_SelfData.GetAPRemain(llTicks, nApLimit, 3);
            }
            // cd_tick is a count of seconds. For example, 125 becomes "2:05", because the
            // remainder is padded to two digits.
            m_CountDownTime.text = (cd_tick / 60).ToString() + ":" + (cd_tick % 60).ToString("00");
        }
        else
        {
            // A full bar shows a fixed 0:00 instead of calling the countdown methods.
            m_CountDownTime.text = "0:00";
        }

        // The shown experience is relative to the current level. If level 3 needs 100 total, level
        // 4 needs 250, and lExp is 160, the label reads 60/150 and the bar fills to 0.4.
        long exp = _EXPDATA_.g_PlayerExp.GetExp(GData.PlayerParams.m_SelfData.nLevel);
        // The threshold of the next level sets the bar's range. The current level's threshold,
        // read just above, is its starting point.
        long max_exp = _EXPDATA_.g_PlayerExp.GetExp(GData.PlayerParams.m_SelfData.nLevel + 1);
        m_EXP.text = (GData.PlayerParams.m_SelfData.lExp - exp).ToString() + "/" + (max_exp - exp).ToString();
        m_EXPBar.fillAmount = (float)(GData.PlayerParams.m_SelfData.lExp - exp) / (float)(max_exp - exp);
        // The VIP label appears only in regions that have VIP. For TW it also needs switch flag
        // _128. Otherwise the label is cleared every frame.
        if (GData.CheckCountry_CH() || GData.CheckCountry_TI() || GData.CheckCountry_JP() ||
           (GData.CheckCountry_TW() && GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG._128)))
        {
            m_VIPRank.text = "[ffff80]" + _STRINGDATA_.GetString(3500) + ":[-]" + GData.PlayerParams.GetVIPLevel();
        }
        else
        {
            m_VIPRank.text = string.Empty;
        }

        //閃爍動畫
        if (m_Rename.activeSelf)
        {
            UISprite sp = m_Rename.GetComponentInChildren<UISprite>();
            if (sp != null)
            {
                sp.MakePixelPerfect();
                // Pulses the rename icon. MakePixelPerfect resets the scale each frame, which is
                // then multiplied by a value between 0.9 and 1.0 that follows sin(time * 5).
                sp.transform.localScale = sp.transform.localScale * (0.95f + Mathf.Sin(Time.time * 5) * DELAY_TIME);
            }
        }

        #region Esc
        // Escape is ignored while a tutorial window exists. The checks run in priority order: a
        // running tween, an interactive talk, the web view, the back button chain, returning to
        // the main window, and finally the exit prompt.
        if (Input.GetKeyDown(KeyCode.Escape) && NewHandWnd.m_Self == null)
        {
            // Each return here ends Update for this frame. Since the Escape block comes last,
            // nothing else in the frame is skipped.
            if (m_bAnime)
            {
                return;
            }
            // An interactive window with the talk window showing keeps Escape from doing anything,
            // so a dialogue cannot be escaped halfway.
            if (InteractiveWnd.m_Self != null && m_TalkWnd.gameObject.activeInHierarchy)
            {
                return;
            }

            // An open web view has priority over the back button and is closed with no other step.
            if (UnityWebView.m_Self != null)
            {
                UnityWebView.m_Self.CloseWnd(null);
                return;
            }

            // When the back button is visible, any open alerts are closed first, and then one step
            // back is taken.
            if (m_BackKeys.m_BackBtn.gameObject.activeInHierarchy)
            {
                if (AlertWnd.m_Self != null)
                {
                    AlertWnd.DestroyWnd();
                }
                if (AlertYesNo.m_Self != null)
                {
                    AlertYesNo.DestroyWnd();
                }
                m_BackKeys.PlayBack(null);
            }
            else if (EventWnd.m_Self != null || MapWnd.m_Self != null || m_HeroWnd != null || m_SocialWnd != null || m_DrawCardWnd != null || m_ShopStreetWnd != null)
            {
                // When the back button is hidden, an open event, map, hero, social, draw card or
                // shop street window sends Escape back to the main window. The main window itself
                // is not in this list, so Escape on it falls through to the exit prompt.
                OpenMainWnd();
            }
            else
            {
                CheckExitGame();
            }
        }
        #endregion
    }
    #endregion

    #region Rename
    /// <summary>
    /// Only one name input window exists at a time. Any earlier one is destroyed first.
    /// </summary>
    protected void OnRename()
    {
        if (m_InputNameWnd != null)
            Destroy(m_InputNameWnd.gameObject);

        // The input window is parented to self at z = -1500, in front of the menus. Its title and
        // prompt both use string 8010, its button uses string 9, and the entered text goes to
        // AfterRename.
        m_InputNameWnd = InputWnd.Create(self.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(8010),
            _STRINGDATA_.GetString(8010), _STRINGDATA_.GetString(9), AfterRename).gameObject;
    }

    void AfterRename(string pStr)
    {
        // Logs the raw entry before any check.
        Debug.Log(pStr);
        // Checks run in order: SQL filter words, more than 8 characters, then empty, filtered or
        // reserved names. The first failure shows its alert and sends nothing.
        if (Utility.IsSQLFilterWord(pStr))
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550), _STRINGDATA_.GetString(52), null, false);
            return;
        }
        // Length counts UTF-16 characters, so a nine-character name fails here and an
        // eight-character name goes on to the next check.
        if (pStr.Length > 8)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(55), null, false);
            return;
        }
        // The empty check comes after the length check, so an empty entry gets the same alert as a
        // filtered or reserved word.
        if (pStr == string.Empty || _GAMEDATA_.IsFilterWord(pStr) || _GAMEDATA_.IsReservedWord(pStr))
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550), _STRINGDATA_.GetString(5605), null, false);
            return;
        }

        // Only the request is sent. m_PlayerName and m_Rename are refreshed later, when
        // RefreshPlayerInfo runs.
        NetworkTask.PostPacket(new C2M_Rename
        {
            new_name = pStr
        });
    }
    #endregion

    #region ExitGame
    /// <summary>
    /// Runs from the Escape handler when nothing else consumes the key. It shows the exit prompt,
    /// or hands the exit to a channel SDK in CH builds.
    /// </summary>
    public void CheckExitGame()
    {
        // Prevents a second exit prompt from stacking while one is already open.
        if (m_AlertExit != null)
        {
            return;
        }

        // Any open alerts and the battle window's alert are removed first, so the exit prompt is
        // the only dialog on screen.
        AlertWnd.DestroyWnd();
        AlertYesNo.DestroyWnd();
        if (m_BattleWnd != null && m_BattleWnd.m_Alert != null)
        {
            DestroyImmediate(m_BattleWnd.m_Alert);
        }
        // Set before the channel SDKs are called. ExitGame reads this flag to choose between
        // quitting and reloading, and NoExitGame clears it.
        GameMainObject.m_DoQuitGame = true;
        // For CH, BILIBILI and SHAREJOY show the in-game prompt, while UO and LJ hand the exit to
        // their SDK with "ExitGame" as the callback name. Any other CH channel shows no prompt at
        // all.
        if (GData.CheckCountry_CH())
        {
            // A CH channel that is not listed here gets no prompt and no SDK call, but
            // m_DoQuitGame is still left set to true.
            switch (GData.GetChannels())
            {
                // The first two channels fall through to the same in-game prompt that other
                // regions get.
                case GameMainObject.Channels.BILIBILI:
                case GameMainObject.Channels.SHAREJOY:
                    m_AlertExit = AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(59),
                        ExitGame, NoExitGame, string.Empty, string.Empty, false, false, false, false).gameObject;
                    break;
                case GameMainObject.Channels.UO:
                    // The object name and the method name are passed so that the SDK can reach
                    // ExitGame on this object by name.
                    UOGameSdk.ExitGame(this.name, "ExitGame");
                    break;
                case GameMainObject.Channels.LJ:
                    Native.UCExitGame(this.name, "ExitGame");
                    break;
            }
        }
        else
        {
            // Answering yes runs ExitGame, and answering no runs NoExitGame.
            m_AlertExit = AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(59),
                ExitGame, NoExitGame, string.Empty, string.Empty, false, false, false, false).gameObject;
        }
    }

    /// <summary>
    /// Runs when the prompt is declined. It clears the quit flag so that a later ExitGame reload
    /// does not quit the application.
    /// </summary>
    public void NoExitGame()
    {
        // Clearing this flag turns a later ExitGame call into a scene reload instead of a quit.
        GameMainObject.m_DoQuitGame = false;
        // Cancelling the exit resumes a pending battle loss result, if one was waiting.
        if (m_BattleWnd != null && m_BattleWnd.m_bLose)
        {
            m_BattleWnd.BattleLose();
        }
    }

    /// <summary>
    /// Called by the prompt's yes answer or, through the name passed to the SDK, by a channel SDK.
    /// </summary>
    public void ExitGame()
    {
        // When the quit flag is cleared, a callback reloads scene 0 instead of quitting the
        // application.
        if (GameMainObject.m_DoQuitGame)
            Application.Quit();
        else
            Application.LoadLevel(0);
    }
    #endregion

    #region Close
    /// <summary>
    /// Destroys every sub-window and resets the menu state. bForceUnload limits unloading to the
    /// bUnload flag alone. Otherwise assets are also unloaded when BackKeys.UnloadUnuse returns
    /// true.
    /// </summary>
    public void CloseWnd(bool bUnload, bool bForceUnload = false)
    {
        // This stops coroutines on this component only. The battle preload coroutines are started
        // on GData.m_MainPanel, and the hero picture coroutine on GData.gameMainObject, so those
        // keep running past this point.
        StopAllCoroutines();

        // DestroyImmediate removes each window at once instead of at the end of the frame. The
        // Open method that called CloseWnd therefore already sees these fields as null in the same
        // frame.
        if (m_MainWnd != null)
            DestroyImmediate(m_MainWnd.gameObject);

        if (m_TalkWnd != null)
            DestroyImmediate(m_TalkWnd.gameObject);

        if (m_CombineWnd != null)
            DestroyImmediate(m_CombineWnd.gameObject);

        if (m_AfterChoice != null)
            DestroyImmediate(m_AfterChoice.gameObject);
        //Hero
        if (m_HeroWnd != null)
            DestroyImmediate(m_HeroWnd.gameObject);
        // Windows tracked by their own static m_Self are closed through their own DestroyWnd, not
        // through a field on this screen.
        HeroMenuWnd.DestroyWnd();
        HeroLevelUpWnd.DestroyWnd();
        HeroRankUpWnd.DestroyWnd();
        HeroRankUpAwakeningWnd.DestroyWnd();
        MapWnd.DestroyWnd();
        InviteFriendBattleWnd.DestroyWnd();
        EditTeamWnd.DestroyWnd();
        //Battle
        if (m_BattleWnd != null)
        {
            // The report window is destroyed through the battle window's reference before the
            // battle window itself goes.
            if (m_BattleWnd.m_BattleReportWnd != null)
                DestroyImmediate(m_BattleWnd.m_BattleReportWnd.gameObject);
            DestroyImmediate(m_BattleWnd.gameObject);
        }
        //MeltingPot
        if (m_MeltingPotWnd != null)
            DestroyImmediate(m_MeltingPotWnd.gameObject);
        //Menu
        if (m_BtnMenuWnd != null)
            DestroyImmediate(m_BtnMenuWnd.gameObject);
        //Advanture
        if (m_AdvantureWnd != null)
            DestroyImmediate(m_AdvantureWnd.gameObject);
        //Quest
        if (m_QuestWndList != null)
            DestroyImmediate(m_QuestWndList.gameObject);

        if (m_DailyGiftWnd != null)
            DestroyImmediate(m_DailyGiftWnd.gameObject);
        //WorkShop
        if (m_WorkShopWnd != null)
            DestroyImmediate(m_WorkShopWnd.gameObject);
        //ChangeMainHero
        if (m_ChangeMainHeroWnd != null)
            DestroyImmediate(m_ChangeMainHeroWnd.gameObject);
        //CreateRole
        if (m_CreateRoleWnd != null)
            DestroyImmediate(m_CreateRoleWnd.gameObject);
        //ItemMenu
        if (m_ItemMenu != null)
            DestroyImmediate(m_ItemMenu.gameObject);
        //Social
        if (m_SocialWnd != null)
            DestroyImmediate(m_SocialWnd.gameObject);
        //Mail
        if (m_MailWnd != null)
            DestroyImmediate(m_MailWnd.gameObject);
        //SettingList
        if (m_SettingList != null)
            DestroyImmediate(m_SettingList.gameObject);
        //Gacha
        if (m_DrawCardWnd != null)
            DestroyImmediate(m_DrawCardWnd.gameObject);
        //Friend
        if (m_FriendWnd != null)
            DestroyImmediate(m_FriendWnd.gameObject);
        //RecoverAp
        if (m_RecoverApWnd != null)
            DestroyImmediate(m_RecoverApWnd.gameObject);
        //BuyShop
        if (m_BuyShopWnd != null)
            DestroyImmediate(m_BuyShopWnd.gameObject);
        //Announce
        if (m_AnnounceWnd != null)
            DestroyImmediate(m_AnnounceWnd.gameObject);
        //Help
        HelpWnd.DestroyWnd();
        //Guild
        GuildWnd_Ver2.DestroyWnd();
        GuildWnd.DestroyWnd();
        HeroLvUpAnimWnd.DestroyWnd();
        HeroDetailWnd.DestroyWnd();
        EventWnd.DestroyWnd();
        ItemDataWnd.DestroyWnd();
        WeeklyGiftWnd.DestroyWnd();
        FriendSelectWnd.DestroyWnd();
        EquipWnd.DestroyWnd();
        EquipChangeWnd.DestroyWnd();
        EquipUpgradeWnd2.DestroyWnd();
        NewHeroWnd.DestroyWnd();
        GuildMemberWnd.DestroyWnd();
        GuildMoneyTreeWnd.DestroyWnd();
        GuildWorkShopWnd.DestroyWnd();
        GuildMessageWnd.DestroyWnd();
        GuildMissionWnd.DestroyWnd();
        VientianeBookWnd.DestroyWnd();
        ActivityMapWnd.DestroyWnd();
        PvEWnd.DestroyWnd();
        PointCollectionWnd.DestroyWnd();
        GivePresentWnd.DestroyWnd();
        CharmShopWnd.DestroyWnd();
        RankingBoardWnd.DestroyWnd();
        RandomShopWnd.DestroyWnd();
        ItemTipWnd.DestroyWnd();
        ShopStreetWnd.DestroyWnd();
        BuyShopWnd.DestroyWnd();
        BuyPointWnd.DestroyWnd();
        PvPShopWnd.DestroyWnd();
        PvEShopWnd.DestroyWnd();
        VariousInfoWnd.DestroyWnd();
        ExplodeWnd.DestroyWnd();
        PrincessWnd.DestroyWnd();
        LikeAbilityWnd.DestroyWnd();
        ItemListWnd.DestroyWnd();
        ItemDropWnd.DestroyWnd();
        MadelCollectionWnd.DestroyWnd();
        InteractiveWnd.DestroyWnd();
        PrincessQuestWnd.DestroyWnd();
        AdvantureSetWnd.DestroyWnd();
        PartyWnd.DestroyWnd();
        HeroAppointWnd.DestroyWnd();
        ItemAppointWnd.DestroyWnd();       
        BuyShopheroData.DestroyWnd();
        MapWnd2.DestroyWnd();
        PvPWnd.DestroyWnd();
        GiftBoxWnd.DestroyWnd();
        FavorabilityStoryReviewWnd.DestroyWnd();
        //UI Select
        foreach (UICheckbox uc in m_MainMenu)
            uc.isChecked = false;
        // After the tab checkmarks are cleared and the title is emptied, the Open method that
        // called this sets its own tab and title again.
        m_WndTitle.text = string.Empty;
        // Examples: CloseWnd(true) always unloads, CloseWnd(false) unloads only when
        // BackKeys.UnloadUnuse returns true, and CloseWnd(false, true) never unloads.
        if (bForceUnload)
        {
            if (bUnload)
                WWWResLoader.UnloadUnusedAsset();
        }
        else
        {
            if (bUnload || m_BackKeys.UnloadUnuse())
                WWWResLoader.UnloadUnusedAsset();
        }
        // The back button history is cleared after every close, so the Open methods re-add their
        // own entries afterwards.
        m_BackKeys.ClearWnd();

        // The menu badge uses -1 when the item bag is full, -2 for a hint, and 0 to show nothing.
        CountObj.ShowCountObj(CountObj.CountType.MENU_SKILL, GData.PlayerParams.IsItemFull() ? -1 : (GData.PlayerParams.ShowHintForMainWndBtn() ? -2 : 0));
    }
    #endregion

    #region Open
    #region BTM
    /// <summary>
    /// Same (bool, object) shape as the network callbacks used here. It opens the main window only
    /// when bState is true, and ignores param.
    /// </summary>
    public void OpenMainWnd(bool bState, object param)
    {
        if (bState)
        {
            OpenMainWnd();
        }
    }

    /// <summary>
    /// Overload with no arguments, used as a plain callback, for example by alerts and tutorials.
    /// </summary>
    public void OpenMainWnd()
    {
        OpenMainWnd(null);
    }
    /// <summary>
    /// Also bound to bottom tab 0 in InitUI, which passes the clicked object as go. go is not read.
    /// </summary>
    public void OpenMainWnd(GameObject go)
    {
        // When no tutorial window is referenced, an already active main window is left as it is.
        // While a tutorial is running, the main window is always rebuilt.
        if (m_NewHandWnd == null)
        {
            if (m_MainWnd != null && m_MainWnd.gameObject.activeInHierarchy)
                return;
        }

        // CloseWnd(false) also destroys any old m_MainWnd, so the load below always builds a new
        // one.
        CloseWnd(false);

        // TW loads the MainWnd prefab, and every other region loads MainWndCn.
        if (GData.CheckCountry_TW())
            m_MainWnd = GData.dataLoadManager.LoadObject("MainWnd", "ResGUI/MainWnd/").GetComponent<MainWnd>();
        else
            m_MainWnd = GData.dataLoadManager.LoadObject("MainWndCn", "ResGUI/MainWnd/").GetComponent<MainWnd>();
        // The parent is set before localPosition, so that the -30 z is measured from this screen.
        m_MainWnd.transform.parent = transform;
        m_MainWnd.transform.localPosition = m_MainWndLocPos;
        NGUITools.SetActive(m_MainWnd.gameObject, true);
        m_MainWnd.ObjShow(true);

        // Checked after CloseWnd cleared every tab, so tab 0 ends up as the only checked one.
        m_MainMenu[0].isChecked = true;
    }

    /// <summary>
    /// Stacks the party window over the current screen without CloseWnd. Its back entry returns to
    /// the map list, and its first tutorial goes back to the main window.
    /// </summary>
    public void OpenTeamEditWnd()
    {
        PartyWnd.Create(this.transform, new Vector3(0, 0, -100));
        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAP_WND_LIST, BackKeys.BackBtnType.PARTY_WND);
        // Tutorial 3 is shown until flag _4 is set. After that, tutorial 8 is shown until flag _64
        // is set.
        if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG._4))
            NewHandWnd.ShowNewHand(3, self.OpenMainWnd);
        else if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG._64))
            NewHandWnd.ShowNewHand(8);
    }

    /// <summary>
    /// Opened over the current screen at z = -500, without CloseWnd. Its back entry has the NULL
    /// type as its target.
    /// </summary>
    public void OpenBuyShopHeroWnd()
    {
        BuyShopheroData.Create("BuyShopHeroData", "ResGUI/ShopWnd/");
        BuyShopheroData.m_Self.transform.parent = this.transform;
        BuyShopheroData.m_Self.transform.localPosition = new Vector3(0, 0, -500);
        NGUITools.SetActive(BuyShopheroData.m_Self.gameObject, true);
        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.BUY_SHOP_WND, BackKeys.BackBtnType.NULL);
    }

    /// <summary>
    /// The talk window is loaded only once and then reused. The three talk methods differ only in
    /// which Play call they make.
    /// </summary>
    public void OpenTalkWnd(uint uEventID)
    {
        if (m_TalkWnd == null)
        {
            m_TalkWnd = GData.dataLoadManager.LoadObject("TalkWnd", "ResGUI/TalkWnd/").GetComponent<TalkWnd>();
            m_TalkWnd.transform.parent = transform;
            m_TalkWnd.transform.localPosition = m_TalkWndLocPos;
            NGUITools.SetActive(m_TalkWnd.gameObject, true);
        }
        // Shown again on every call, even when reused, so a talk window hidden earlier comes back.
        m_TalkWnd.ObjShow(true);
        self.m_TalkWnd.Play(uEventID);
    }

    public void OpenTalkWndByMoMoHead(uint uEventID)
    {
        if (m_TalkWnd == null)
        {
            m_TalkWnd = GData.dataLoadManager.LoadObject("TalkWnd", "ResGUI/TalkWnd/").GetComponent<TalkWnd>();
            m_TalkWnd.transform.parent = transform;
            m_TalkWnd.transform.localPosition = m_TalkWndLocPos;
            NGUITools.SetActive(m_TalkWnd.gameObject, true);
        }
        m_TalkWnd.ObjShow(true);
        self.m_TalkWnd.PlayMoMoHead(uEventID);
    }

    public void OpenTalkWndByGift(uint uEventID, uint uItemXID)
    {
        if (m_TalkWnd == null)
        {
            m_TalkWnd = GData.dataLoadManager.LoadObject("TalkWnd", "ResGUI/TalkWnd/").GetComponent<TalkWnd>();
            m_TalkWnd.transform.parent = transform;
            m_TalkWnd.transform.localPosition = m_TalkWndLocPos;
            NGUITools.SetActive(m_TalkWnd.gameObject, true);
        }
        m_TalkWnd.ObjShow(true);
        self.m_TalkWnd.PlayGift(uEventID, uItemXID);
    }

    /// <summary>
    /// Bound to bottom tab 1. Each map open starts from page 1.
    /// </summary>
    public void OpenMapWnd(GameObject go)
    {
        MapWnd2.m_NowPage = 1;
        // A map point id saved in PlayerPrefs opens the map locked on that point. An id of 0 means
        // none is saved.
        int savedMapPointID = PlayerPrefs.GetInt("ESTSMapPointDataID");
        if (savedMapPointID != 0)
        {
            // The stored id is cast to uint and used as the key into the map point table.
            _MAPPOINTDATA_ mapdata = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetData((uint)savedMapPointID);
            m_MapPointPos = new Vector2(mapdata.aBuildPlace[0], mapdata.aBuildPlace[1]);
            OpenMapWndInner(true);
        }
        else
            OpenMapWndInner();
    }
    /// <summary>
    /// Always closes the other windows and builds a new map. bLockPos is passed on to
    /// MapWnd2.Create, which uses it to start on the locked point.
    /// </summary>
    public void OpenMapWndInner(bool bLockPos = false)
    {
        CloseWnd(false);
        MapWnd2.Create(transform, bLockPos);
        m_MainMenu[1].isChecked = true;

        // Asks the server for the server set each time the map opens.
        NetworkTask.PostPacket(new C2M_LoadServerSet());
    }

    public void OpenMapWnd_ShortCut(uint uMapID)
    {
        // The area is the map id divided by 100. For example, map 1203 is area 12.
        MapWnd2.m_uAreaID = uMapID / 100;
        MapWnd2.m_NowPage = 1;
        self.OpenMapWndInner(true);
        // This must follow OpenMapWndInner, because MapWnd2.m_Self exists only once the map has
        // been created.
        MapWnd2.m_Self.SetSelectStageArea(MapWnd2.m_uAreaID, false);
    }

    public void OpenPVPWnd_ShortCut()
    {
        MapWnd2.m_NowPage = 1;
        // List.Find returns the first PvP map point in table order, or null when the table has
        // none.
        MapWnd2.m_MapPointData = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList().Find(x => x.cMapType == _MAPPOINTDATA_.MAP_TYPE.MAP_PVP);
        self.OpenMapWndInner();
        MapWnd2.m_Self.ToNextArea();
    }

    /// <summary>
    /// Same steps as OpenPVPWnd_ShortCut, plus the review flag on the PvP window.
    /// </summary>
    public void OpenPVPReviewWnd_ShortCut()
    {
        MapWnd2.m_NowPage = 1;
        MapWnd2.m_MapPointData = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList().Find(x => x.cMapType == _MAPPOINTDATA_.MAP_TYPE.MAP_PVP);
        self.OpenMapWndInner();
        // PvP is reached by moving the map to its next area. The review flag can only be set if
        // that step created PvPWnd.
        MapWnd2.m_Self.ToNextArea();
        if (PvPWnd.m_Self != null)
        {
            PvPWnd.m_Self.m_Review = true;
        }
    }

    /// <summary>
    /// Unlike OpenTeamEditWnd, this closes the other windows first and adds no back entry. Its
    /// first tutorial returns to the map instead of the main window.
    /// </summary>
    public void OpenEditTeamWnd()
    {
        CloseWnd(false);
        PartyWnd.Create(this.transform, new Vector3(0, 0, -100));
        if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG._4))
        {
            // Page 2 is set before the tutorial runs, so the map opened by the tutorial callback
            // starts on that page.
            MapWnd2.m_NowPage = 2;
            // For the first team tutorial, the map is pointed at page 2 and at the first MAIN map
            // point before the tutorial returns to the map.
            MapWnd2.m_MapPointData = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList().Find(x => x.cMapType == _MAPPOINTDATA_.MAP_TYPE.MAIN);
            NewHandWnd.ShowNewHand(3, () => self.OpenMapWndInner());
        }
        else if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG._64))
            NewHandWnd.ShowNewHand(8);
    }

    /// <summary>
    /// The invite window is created hidden with ObjShow(false). Its map id is stored before the
    /// friend list request goes out.
    /// </summary>
    public void OpenInviteFriendBattleWnd(uint uMapID)
    {
        CloseWnd(false);
        InviteFriendBattleWnd.Create("InviteFriendBattleWnd", "ResGUI/BattleWnd/");
        InviteFriendBattleWnd.m_Self.transform.parent = transform;
        InviteFriendBattleWnd.m_Self.transform.localPosition = new Vector3(0, 0, -400);
        NGUITools.SetActive(InviteFriendBattleWnd.m_Self.gameObject, true);
        InviteFriendBattleWnd.m_Self.ObjShow(false);
        InviteFriendBattleWnd.m_Self.m_MapID = uMapID;

        // Sends the window's stored stamp along with the friend list request.
        NetworkTask.PostPacket(new C2M_GetInviteBattleFriend { stamp = InviteFriendBattleWnd.g_stamp });
    }

    /// <summary>
    /// Opens over the current screen without CloseWnd and sets no local position.
    /// </summary>
    public void OpenHeroMenuWnd(DB_HERO_DATA heroDBData)
    {
        HeroMenuWnd.Create("HeroMenuWnd", "ResGUI/HeroWnd/");
        HeroMenuWnd.m_Self.transform.parent = transform;
        // For the player's own hero, the stored record is used in place of the one passed in, when
        // one is found.
        if (heroDBData.lAccID == GData.PlayerParams.m_SelfData.login_id)
        {
            // Looks up the player's own hero by lUniqID. A missing record leaves the argument in
            // use.
            DB_HERO_DATA hero = GData.PlayerParams.GetHeroDataBylUniqID(heroDBData.lUniqID);
            if (hero != null)
            {
                heroDBData = hero;
            }
        }
        HeroMenuWnd.m_Self.ObjShow(true, heroDBData);
    }

    /// <summary>
    /// The ShowMenu call at the end slides this window in: with bPushOut true, it starts 700 units
    /// to the left of where it was placed and moves right into place over TWEEN_TIME.
    /// </summary>
    public void OpenHeroLevelUpWnd(DB_HERO_DATA heroDBData)
    {
        HeroLevelUpWnd.Create("HeroLevelUpWnd", "ResGUI/HeroWnd/");
        NGUITools.SetActive(HeroLevelUpWnd.m_Self.gameObject, true);
        HeroLevelUpWnd.m_Self.transform.parent = transform;
        HeroLevelUpWnd.m_Self.transform.localPosition = new Vector3(0, 0, -100);
        HeroLevelUpWnd.m_Self.Init(heroDBData, HeroLevelUpWnd.m_Type);
        // Enumerable.Repeat gives one offset, which matches the one transform, so ShowMenuAll
        // passes its length check.
        self.ShowMenu(HeroLevelUpWnd.m_Self.gameObject, new Transform[1] { HeroLevelUpWnd.m_Self.transform }, Enumerable.ToArray(Enumerable.Repeat(new Vector3(700, 0, 0), 1)), true, false, null, null);
    }

    /// <summary>
    /// The hero record is looked up again by lUniqID in the player data instead of using the
    /// argument itself.
    /// </summary>
    public void OpenEquipWnd(DB_HERO_DATA heroDBData)
    {
        EquipWnd.Create("EquipWnd", "ResGUI/EquipWnd/");
        NGUITools.SetActive(EquipWnd.m_Self.gameObject, true);
        EquipWnd.m_Self.transform.parent = transform;
        EquipWnd.m_Self.transform.localPosition = new Vector3(0, 0, -100);

        EquipWnd.m_Self.ObjShow(true);
        EquipWnd.m_Self.Init(GData.PlayerParams.GetHeroDataBylUniqID(heroDBData.lUniqID));
        self.ShowMenu(EquipWnd.m_Self.gameObject, new Transform[1] { EquipWnd.m_Self.transform }, Enumerable.ToArray(Enumerable.Repeat(new Vector3(700, 0, 0), 1)), true, false, null, null);
    }

    public void OpenEquipUpgradeWnd(DB_HERO_DATA heroDBData, byte equipType)
    {
        EquipUpgradeWnd2.Create("EquipUpgradeWnd2", "ResGUI/EquipWnd/");
        EquipUpgradeWnd2.m_Self.transform.parent = transform;
        EquipUpgradeWnd2.m_Self.transform.localPosition = new Vector3(0, 0, -100);
        // There is no explicit activation here. With bPushOut, ShowMenuAll turns the object off
        // and back on after one frame, so it ends up active.
        EquipUpgradeWnd2.m_Self.Init(heroDBData, equipType);
        self.ShowMenu(EquipUpgradeWnd2.m_Self.gameObject, new Transform[1] { EquipUpgradeWnd2.m_Self.transform }, Enumerable.ToArray(Enumerable.Repeat(new Vector3(700, 0, 0), 1)), true, false, null, null);
    }

    public void OpenEquipChangeWnd(DB_HERO_DATA heroDBData, byte equipType)
    {
        EquipChangeWnd.Create("EquipChangeWnd", "ResGUI/EquipWnd/");
        NGUITools.SetActive(EquipChangeWnd.m_Self.gameObject, true);
        EquipChangeWnd.m_Self.transform.parent = transform;
        EquipChangeWnd.m_Self.transform.localPosition = new Vector3(0, 0, -100);

        EquipChangeWnd.m_Self.ObjShow(true);
        EquipChangeWnd.m_Self.Init(heroDBData, equipType);
        self.ShowMenu(EquipChangeWnd.m_Self.gameObject, new Transform[1] { EquipChangeWnd.m_Self.transform }, Enumerable.ToArray(Enumerable.Repeat(new Vector3(700, 0, 0), 1)), true, false, null, null);
    }

    public void OpenHeroRankUpWnd(DB_HERO_DATA heroDBData)
    {
        HeroRankUpWnd.Create("HeroRankUpWnd", "ResGUI/HeroWnd/");
        HeroRankUpWnd.m_Self.transform.parent = transform;
        // This offset is applied in world space, from this screen's world position, not as a
        // localPosition.
        HeroRankUpWnd.m_Self.transform.position = transform.position + new Vector3(0, 0, -100);
        NGUITools.SetActive(HeroRankUpWnd.m_Self.gameObject, true);
        HeroRankUpWnd.m_Self.ObjShow(true);
        HeroRankUpWnd.m_Self.SetRankUpHero(heroDBData);
        self.ShowMenu(HeroRankUpWnd.m_Self.gameObject, new Transform[1] { HeroRankUpWnd.m_Self.transform }, Enumerable.ToArray(Enumerable.Repeat(new Vector3(700, 0, 0), 1)), true, false, null, null);
    }

    public void OpenHeroRankUpAwakeningWnd(DB_HERO_DATA heroDBData)
    {
        HeroRankUpAwakeningWnd.Create("HeroRankUpAwakeningWnd", "ResGUI/HeroWnd/");
        HeroRankUpAwakeningWnd.m_Self.transform.parent = transform;
        HeroRankUpAwakeningWnd.m_Self.transform.position = transform.position + new Vector3(0, 0, -100);
        NGUITools.SetActive(HeroRankUpAwakeningWnd.m_Self.gameObject, true);
        HeroRankUpAwakeningWnd.m_Self.ObjShow(true);
        HeroRankUpAwakeningWnd.m_Self.SetData(heroDBData);
        self.ShowMenu(HeroRankUpAwakeningWnd.m_Self.gameObject, new Transform[1] { HeroRankUpAwakeningWnd.m_Self.transform }, Enumerable.ToArray(Enumerable.Repeat(new Vector3(700, 0, 0), 1)), true, false, null, null);
    }

    /// <summary>
    /// The same steps as the rank-up window, but with no slide tween at the end.
    /// </summary>
    public void OpenHeroExplodeWnd(DB_HERO_DATA heroDBData)
    {
        ExplodeWnd.Create("ExplodeWnd", "ResGUI/HeroWnd/");
        ExplodeWnd.m_Self.transform.parent = transform;
        ExplodeWnd.m_Self.transform.position = transform.position + new Vector3(0, 0, -100);
        NGUITools.SetActive(ExplodeWnd.m_Self.gameObject, true);
        ExplodeWnd.m_Self.ObjShow(true);
        ExplodeWnd.m_Self.SetExplodeHero(heroDBData);
    }

    /// <summary>
    /// Opened over the current screen without CloseWnd or a back entry, like the explode window.
    /// </summary>
    public void OpenPrincessWnd(DB_HERO_DATA heroDBData)
    {
        PrincessWnd.Create("PrincessWnd", "ResGUI/HeroWnd/");
        PrincessWnd.m_Self.transform.parent = transform;
        PrincessWnd.m_Self.transform.position = transform.position + new Vector3(0, 0, -100);
        NGUITools.SetActive(PrincessWnd.m_Self.gameObject, true);
        PrincessWnd.m_Self.ObjShow(true);
        PrincessWnd.m_Self.SetPrincess(heroDBData);
    }
    public void OpenMadelCollectionWnd(DB_HERO_DATA heroDBData)
    {
        MadelCollectionWnd.Create("MadelCollectionWnd", "ResGUI/HeroWnd/");
        MadelCollectionWnd.m_Self.transform.parent = transform;
        MadelCollectionWnd.m_Self.transform.position = transform.position + new Vector3(0, 0, -100);
        NGUITools.SetActive(MadelCollectionWnd.m_Self.gameObject, true);
        MadelCollectionWnd.m_Self.ObjShow(true);
        MadelCollectionWnd.m_Self.SetHero(heroDBData);
    }

    /// <summary>
    /// Carries the guild battle arguments as one object: from BeforeOpenGuildBattleWnd, through the
    /// preload window, to OpenGuildBattleWndPre.
    /// </summary>
    public class OpenGuildBattleData
    {
        public CHero[] cPlayerHeros;
        public uint uMapID;
        public float fDropRateBonus;
        public int nSeed;
        public uint[] uPlayerTechDataIDs;
        public byte[] cGetWaveDataItems;
    }

    public void BeforeOpenGuildBattleWnd(CHero[] cPlayerHeros, uint uMapID, float fDropRateBonus, int nSeed,
        uint[] uPlayerTechDataIDs, byte[] cGetWaveDataItems)
    {
        // The arrays are stored by reference, so changes the caller makes to them before the
        // battle opens are also seen here.
        OpenGuildBattleData param = new OpenGuildBattleData();
        param.cPlayerHeros = cPlayerHeros;
        param.uMapID = uMapID;
        param.fDropRateBonus = fDropRateBonus;
        param.nSeed = nSeed;
        param.uPlayerTechDataIDs = uPlayerTechDataIDs;
        param.cGetWaveDataItems = cGetWaveDataItems;
        // Started on GData.m_MainPanel rather than on this component, so the CloseWnd call made
        // later by OpenGuildBattleWnd cannot stop it.
        GData.m_MainPanel.StartCoroutine(BeforeOpenGuildBattleWndCo(new WWWResLoader.LoadResBack(OpenGuildBattleWndPre), param));
    }

    /// <summary>
    /// The sequence is: play the voice, block the menu, replace the preload window, wait for the
    /// XML tables, create the preload window, wait half a second, then unblock the menu.
    /// </summary>
    IEnumerator BeforeOpenGuildBattleWndCo(WWWResLoader.LoadResBack delback, OpenGuildBattleData param)
    {
        // The attack voice is named by the main hero's picture id. A hero with no XML data plays
        // no voice.
        ProtoHero PHero = new ProtoHero(GData.PlayerParams.GetMainHero());
        if (PHero.XmlData != null)
        {
            GData.soundManager.PlayVoice("Atk01", PHero.XmlData.uPicid.ToString());

        }
        // The bottom menu stays blocked until the preload window has been created and half a
        // second has passed.
        m_MenuBottoms.SetBlock(true);

        // A null param leaves the bottom menu blocked, because this return skips the unblock at
        // the end.
        if (param == null)
        {
            yield break;
        }

        // Only one preload window is kept. An older one is destroyed before the new one is
        // created.
        if (m_BattlePreLoadWnd != null)
        {
            // Destroy takes effect at the end of the frame. The XML wait loop below may yield
            // before the new window is created.
            Destroy(m_BattlePreLoadWnd.gameObject);
        }

        // Battle data needs the XML tables. A connecting indicator is shown every frame until
        // _GAMEDATA_.m_bLoadXmlEnd becomes true.
        while (!_GAMEDATA_.m_bLoadXmlEnd)
        {
            // The indicator is requested again on each frame with a 3600-second argument until the
            // tables are loaded.
            NetworkTask.ShowConnectingObject(3600f);
            yield return null;
        }

        // Removed once the tables are loaded, before the preload window appears.
        NetworkTask.DestroyConnectingObject();

        // The preload window later calls OpenGuildBattleWndPre with param once it is done.
        m_BattlePreLoadWnd = BattlePreLoadWnd.Create(self.transform, new Vector3(0f, 0f, -1450f),
            param.uMapID, delback, param);

        // The menu stays blocked for half a second after the preload window appears, so tab clicks
        // cannot close it at once.
        yield return new WaitForSeconds(0.5f);

        m_MenuBottoms.SetBlock(false,true);
    }

    /// <summary>
    /// Returns without doing anything when obj is not an OpenGuildBattleData.
    /// </summary>
    void OpenGuildBattleWndPre(object obj)
    {
        // Any other type becomes null through the as cast, and the battle is not opened.
        var data = obj as OpenGuildBattleData;
        if (data != null)
        {
            OpenGuildBattleWnd(data.cPlayerHeros, data.uMapID, data.fDropRateBonus, data.nSeed,
                data.uPlayerTechDataIDs, data.cGetWaveDataItems);
        }
    }

    /// <summary>
    /// Runs when the preload window calls back. It reuses or builds the battle window, then starts
    /// the guild battle on it.
    /// </summary>
    void OpenGuildBattleWnd(CHero[] cPlayerHeros, uint uMapID, float fDropRateBonus, int nSeed,
        uint[] uPlayerTechDataIDs, byte[] bGetWaveDataItems)
    {
        // An existing battle window is reused as it is. Only a fresh one triggers CloseWnd.
        // Passing bForceUnload = true with bUnload = false skips the asset unload, including the
        // check against BackKeys.UnloadUnuse.
        if (m_BattleWnd == null)
        {
            CloseWnd(false, true);
            m_BattleWnd = GData.dataLoadManager.LoadObject("BattleWnd", "ResGUI/BattleWnd/").GetComponent<BattleWnd>();
            m_BattleWnd.transform.parent = transform;
            m_BattleWnd.transform.localPosition = m_BattleWndLocPos;
        }
        // Activated even when an existing battle window is reused.
        NGUITools.SetActive(m_BattleWnd.gameObject, true);
        m_BattleWnd.OpenGuildBattle(cPlayerHeros, uMapID, fDropRateBonus, nSeed, uPlayerTechDataIDs, bGetWaveDataItems);
    }

    /// <summary>
    /// Carries the arguments of a point collection battle between the Before, preload and Pre
    /// steps.
    /// </summary>
    public class OpenPointCollectionBattleData
    {
        public CHero[] cPlayerHeros;
        public CHero[] cDefenderHeros;
        public uint[] uPlayerTechDataIDs;
        public int nSeed;
    }

    /// <summary>
    /// Packs the arguments and starts the preload coroutine on GData.m_MainPanel, which CloseWnd's
    /// StopAllCoroutines does not stop.
    /// </summary>
    public void BeforeOpenPointCollectionBattleWnd(CHero[] cPlayerHeros, CHero[] cDefenderHeros,
        uint[] uPlayerTechDataIDs, int nSeed)
    {
        OpenPointCollectionBattleData param = new OpenPointCollectionBattleData();
        param.cPlayerHeros = cPlayerHeros;
        param.cDefenderHeros = cDefenderHeros;
        param.uPlayerTechDataIDs = uPlayerTechDataIDs;
        param.nSeed = nSeed;
        GData.m_MainPanel.StartCoroutine(BeforeOpenPointCollectionBattleWndCo(
            new WWWResLoader.LoadResBack(OpenPointCollectionBattleWndPre), param));
    }

    /// <summary>
    /// Same steps as the guild path, except that it does not wait for the XML tables.
    /// </summary>
    IEnumerator BeforeOpenPointCollectionBattleWndCo(WWWResLoader.LoadResBack delback,
        OpenPointCollectionBattleData param)
    {
        ProtoHero PHero = new ProtoHero(GData.PlayerParams.GetMainHero());
        if (PHero.XmlData != null)
        {
            GData.soundManager.PlayVoice("Atk01", PHero.XmlData.uPicid.ToString());

        }
        m_MenuBottoms.SetBlock(true);

        if (param == null)
        {
            yield break;
        }

        if (m_BattlePreLoadWnd != null)
        {
            Destroy(m_BattlePreLoadWnd.gameObject);
        }

        // Unlike the guild and normal battle paths, this call passes no map id and does not wait
        // for the XML tables to finish loading.
        m_BattlePreLoadWnd = BattlePreLoadWnd.Create(self.transform, new Vector3(0f, 0f, -1450f),
            delback, param);

        yield return new WaitForSeconds(0.5f);

        m_MenuBottoms.SetBlock(false,true);
    }

    /// <summary>
    /// Unpacks the data given back by the preload window. Any object of another type is ignored.
    /// </summary>
    void OpenPointCollectionBattleWndPre(object obj)
    {
        var data = obj as OpenPointCollectionBattleData;
        if (data != null)
        {
            OpenPointCollectionBattleWnd(data.cPlayerHeros, data.cDefenderHeros,
                data.uPlayerTechDataIDs, data.nSeed);
        }
    }

    /// <summary>
    /// Same reuse rule as the guild battle: CloseWnd runs only when a new battle window has to be
    /// built, and it never unloads assets.
    /// </summary>
    void OpenPointCollectionBattleWnd(CHero[] cPlayerHeros, CHero[] cDefenderHeros,
        uint[] uPlayerTechDataIDs, int nSeed)
    {
        if (m_BattleWnd == null)
        {
            CloseWnd(false, true);
            m_BattleWnd = GData.dataLoadManager.LoadObject("BattleWnd", "ResGUI/BattleWnd/").GetComponent<BattleWnd>();
            m_BattleWnd.transform.parent = transform;
            m_BattleWnd.transform.localPosition = m_BattleWndLocPos;
        }
        NGUITools.SetActive(m_BattleWnd.gameObject, true);
        m_BattleWnd.OpenPointCollectionBattle(cPlayerHeros, cDefenderHeros, uPlayerTechDataIDs, nSeed);
    }

    /// <summary>
    /// Same fields as the point collection data. Having its own type makes the PvE Pre method's
    /// cast fail on point collection data.
    /// </summary>
    public class OpenPvEBattleData
    {
        public CHero[] cPlayerHeros;
        public CHero[] cDefenderHeros;
        public uint[] uPlayerTechDataIDs;
        public int nSeed;
    }

    /// <summary>
    /// Same packing and coroutine start as the point collection path, with the PvE callback.
    /// </summary>
    public void BeforeOpenPvEBattleWnd(CHero[] cPlayerHeros, CHero[] cDefenderHeros,
        uint[] uPlayerTechDataIDs, int nSeed)
    {
        OpenPvEBattleData param = new OpenPvEBattleData();
        param.cPlayerHeros = cPlayerHeros;
        param.cDefenderHeros = cDefenderHeros;
        param.uPlayerTechDataIDs = uPlayerTechDataIDs;
        param.nSeed = nSeed;
        GData.m_MainPanel.StartCoroutine(BeforeOpenPvEBattleWndCo(
            new WWWResLoader.LoadResBack(OpenPvEBattleWndPre), param));
    }

    IEnumerator BeforeOpenPvEBattleWndCo(WWWResLoader.LoadResBack delback,
        OpenPvEBattleData param)
    {
        ProtoHero PHero = new ProtoHero(GData.PlayerParams.GetMainHero());
        if (PHero.XmlData != null)
        {
            GData.soundManager.PlayVoice("Atk01", PHero.XmlData.uPicid.ToString());

        }
        m_MenuBottoms.SetBlock(true);

        if (param == null)
        {
            yield break;
        }

        if (m_BattlePreLoadWnd != null)
        {
            Destroy(m_BattlePreLoadWnd.gameObject);
        }

        m_BattlePreLoadWnd = BattlePreLoadWnd.Create(self.transform, new Vector3(0f, 0f, -1450f),
            delback, param);

        yield return new WaitForSeconds(0.5f);

        m_MenuBottoms.SetBlock(false,true);
    }

    void OpenPvEBattleWndPre(object obj)
    {
        var data = obj as OpenPvEBattleData;
        if (data != null)
        {
            OpenPvEBattleWnd(data.cPlayerHeros, data.cDefenderHeros, data.uPlayerTechDataIDs, data.nSeed);
        }
    }

    /// <summary>
    /// Reuses or builds the battle window, then starts a PvE battle on it.
    /// </summary>
    void OpenPvEBattleWnd(CHero[] cPlayerHeros, CHero[] cDefenderHeros, uint[] uPlayerTechDataIDs, int nSeed)
    {
        if (m_BattleWnd == null)
        {
            CloseWnd(false, true);
            m_BattleWnd = GData.dataLoadManager.LoadObject("BattleWnd", "ResGUI/BattleWnd/").GetComponent<BattleWnd>();
            m_BattleWnd.transform.parent = transform;
            m_BattleWnd.transform.localPosition = m_BattleWndLocPos;
        }
        NGUITools.SetActive(m_BattleWnd.gameObject, true);
        m_BattleWnd.OpenPvEBattle(cPlayerHeros, cDefenderHeros, uPlayerTechDataIDs, nSeed);
    }

    /// <summary>
    /// The PvP data also carries the defender tech ids, the win or lose flag, the rank, the review
    /// flag and the event buff table.
    /// </summary>
    public class OpenPvPBattleData
    {
        public CHeroData[] cPlayerHeros;
        public CHeroData[] cDefenderHeros;
        public uint[] uPlayerTechDataIDs;
        public uint[] uDefenderTechDataIDs;
        public int nSeed;
        public bool bWinOrLose;
        public int iRank;
        public bool bReview;
        /// <summary>
        /// The dictionary is stored by reference, not copied.
        /// </summary>
        public Dictionary<byte, List<uint>> dPvPEventBuff;
    }

    /// <summary>
    /// bReview comes last here, but comes before dPvPEventBuff in OpenPvPBattleWnd. The Pre method
    /// maps each field by name.
    /// </summary>
    public void BeforeOpenPvPBattleWnd(CHeroData[] cPlayerHeros, CHeroData[] cDefenderHeros,
        uint[] uPlayerTechDataIDs, uint[] uDefenderTechDataIDs, int nSeed, bool bWinOrLose, int iRank, Dictionary<byte, List<uint>> t_PvPEventBuff, bool bReview)
    {
        OpenPvPBattleData param = new OpenPvPBattleData();
        param.cPlayerHeros = cPlayerHeros;
        param.cDefenderHeros = cDefenderHeros;
        param.uPlayerTechDataIDs = uPlayerTechDataIDs;
        param.uDefenderTechDataIDs = uDefenderTechDataIDs;
        param.nSeed = nSeed;
        param.bWinOrLose = bWinOrLose;
        param.iRank = iRank;
        param.bReview = bReview;
        param.dPvPEventBuff = t_PvPEventBuff;
        GData.m_MainPanel.StartCoroutine(BeforeOpenPvPBattleWndCo(new WWWResLoader.LoadResBack(OpenPvPBattleWndPre), param));
    }

    IEnumerator BeforeOpenPvPBattleWndCo(WWWResLoader.LoadResBack delback,
        OpenPvPBattleData param)
    {
        ProtoHero PHero = new ProtoHero(GData.PlayerParams.GetMainHero());
        if (PHero.XmlData != null)
        {
            GData.soundManager.PlayVoice("Atk01", PHero.XmlData.uPicid.ToString());

        }
        m_MenuBottoms.SetBlock(true);

        if (param == null)
        {
            yield break;
        }

        if (m_BattlePreLoadWnd != null)
        {
            Destroy(m_BattlePreLoadWnd.gameObject);
        }

        m_BattlePreLoadWnd = BattlePreLoadWnd.Create(self.transform, new Vector3(0, 0, -1450),
            delback, param);

        yield return new WaitForSeconds(0.5f);

        m_MenuBottoms.SetBlock(false,true);
    }

    /// <summary>
    /// Unpacks the PvP data and passes the fields in OpenPvPBattleWnd's order.
    /// </summary>
    void OpenPvPBattleWndPre(object obj)
    {
        var data = obj as OpenPvPBattleData;
        if (data != null)
        {
            OpenPvPBattleWnd(data.cPlayerHeros, data.cDefenderHeros, data.uPlayerTechDataIDs, data.uDefenderTechDataIDs,
                data.nSeed, data.bWinOrLose, data.iRank, data.bReview, data.dPvPEventBuff);
        }
    }

    /// <summary>
    /// Reuses or builds the battle window, then starts a PvP battle with every field unpacked.
    /// </summary>
    void OpenPvPBattleWnd(CHeroData[] cPlayerHeros, CHeroData[] cDefenderHeros, uint[] uPlayerTechDataIDs, uint[] uDefenderTechDataIDs,
        int nSeed, bool bWinOrLose, int iRank, bool bReview, Dictionary<byte, List<uint>> dPvPEventBuff)
    {
        if (m_BattleWnd == null)
        {
            CloseWnd(false, true);
            m_BattleWnd = GData.dataLoadManager.LoadObject("BattleWnd", "ResGUI/BattleWnd/").GetComponent<BattleWnd>();
            m_BattleWnd.transform.parent = transform;
            m_BattleWnd.transform.localPosition = m_BattleWndLocPos;
        }
        NGUITools.SetActive(m_BattleWnd.gameObject, true);
        m_BattleWnd.OpenPvPBattle(cPlayerHeros, cDefenderHeros, uPlayerTechDataIDs, uDefenderTechDataIDs,
            nSeed, bWinOrLose, iRank, bReview, dPvPEventBuff);
    }

    /// <summary>
    /// Carries the normal battle arguments, including the optional start time.
    /// </summary>
    public class OpenBattleData
    {
        public CHeroData[] RightHeros;
        public uint uMapID;
        /// <summary>
        /// Stays 0 unless the caller of BeforeOpenBattleWnd passes a start time.
        /// </summary>
        public long lBattleStartTime;
        public float fDropRateBonus;
        public uint[] uTechDataIDs;
        public byte[] cGetWaveDataItems;
        public int nSeed;
    }

    /// <summary>
    /// lBattleStartTime is optional and defaults to 0. It travels with the data to OpenBattleWnd.
    /// </summary>
    public void BeforeOpenBattleWnd(CHeroData[] RightHeros, uint uMapID, float fDropRateBonus,
        uint[] uTechDataIDs, byte[] cGetWaveDataItems, int nSeed, long lBattleStartTime = 0)
    {
        OpenBattleData param = new OpenBattleData();
        param.RightHeros = RightHeros;
        param.uMapID = uMapID;
        param.lBattleStartTime = lBattleStartTime;
        param.fDropRateBonus = fDropRateBonus;
        param.uTechDataIDs = uTechDataIDs;
        param.cGetWaveDataItems = cGetWaveDataItems;
        param.nSeed = nSeed;
        GData.m_MainPanel.StartCoroutine(BeforeOpenBattleWndCo(new WWWResLoader.LoadResBack(OpenBattleWndPre), param));
    }

    /// <summary>
    /// Shows the first-kill reward items once, as a list joined by commas, and then empties the
    /// list so they are not shown again. Nothing is shown for an empty list.
    /// </summary>
    public void BeforeBattleCheckGiftItem()
    {
        if (GData.PlayerParams.FirstKillRewardItems.Count() != 0)
        {
            // Builds the name list one entry at a time. Two items read "A, B": the separator is
            // added only once the string is no longer empty.
            string items = string.Empty;
            foreach(var item in GData.PlayerParams.FirstKillRewardItems)
            {
                if (items != string.Empty)
                    items += ", ";
                items += _GAMEDATA_<uint, _ITEMDATA_>.GetData(item.uXID).pName;
            }
            // String 5124 is the template, and the joined names fill its first placeholder.
            string msg = string.Format(_STRINGDATA_.GetString(5124), items);
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), msg, null, false);
            // Replaced with an empty array rather than null, so later Count() calls still work.
            GData.PlayerParams.FirstKillRewardItems = new DB_ITEM_DATA[0];
        }
    }

    /// <summary>
    /// The normal battle path is the only one that waits for the party window's animation before
    /// going on.
    /// </summary>
    IEnumerator BeforeOpenBattleWndCo(WWWResLoader.LoadResBack delback, OpenBattleData param)
    {
        ProtoHero PHero = new ProtoHero(GData.PlayerParams.GetMainHero());
        if (PHero.XmlData != null)
        {
            GData.soundManager.PlayVoice("Atk01", PHero.XmlData.uPicid.ToString());

        }
        m_MenuBottoms.SetBlock(true);

        // Waits for the party window's go-to-battle animation before the preload window replaces
        // it.
        if (PartyWnd.m_Self != null)
        {
            // Yielding a coroutine started on GData.m_MainPanel suspends this one until the
            // animation finishes.
            yield return GData.m_MainPanel.StartCoroutine(PartyWnd.m_Self.GoBattleAnim());
        }

        // This check comes after the animation, so even a null param still waits for it.
        if (param == null)
        {
            yield break;
        }

        if (m_BattlePreLoadWnd != null)
        {
            Destroy(m_BattlePreLoadWnd.gameObject);
        }

        // Like the guild path, this waits for the XML tables before the preload window is made.
        while (!_GAMEDATA_.m_bLoadXmlEnd)
        {
            NetworkTask.ShowConnectingObject(3600f);
            yield return null;
        }

        NetworkTask.DestroyConnectingObject();

        m_BattlePreLoadWnd = BattlePreLoadWnd.Create(self.transform, new Vector3(0f, 0f, -1450f),
            param.uMapID, delback, param);

        yield return new WaitForSeconds(0.5f);

        m_MenuBottoms.SetBlock(false,true);
    }

    void OpenBattleWndPre(object obj)
    {
        var data = obj as OpenBattleData;
        if (data != null)
        {
            OpenBattleWnd(data.RightHeros, data.uMapID, data.fDropRateBonus, data.uTechDataIDs, data.cGetWaveDataItems,
                data.nSeed, data.lBattleStartTime);
        }
    }

    /// <summary>
    /// Runs from the preload window's callback with the unpacked normal battle data.
    /// </summary>
    void OpenBattleWnd(CHeroData[] RightHeros, uint uMapID, float fDropRateBonus,
        uint[] uTechDataIDs, byte[] bGetWaveDataItems, int nSeed, long lBattleStartTime = 0)
    {
        if (m_BattleWnd == null)
        {
            CloseWnd(false, true);
            m_BattleWnd = GData.dataLoadManager.LoadObject("BattleWnd", "ResGUI/BattleWnd/").GetComponent<BattleWnd>();
            m_BattleWnd.transform.parent = transform;
            m_BattleWnd.transform.localPosition = m_BattleWndLocPos;
        }
        NGUITools.SetActive(m_BattleWnd.gameObject, true);
        // Set before OpenBattle so the battle window has the start time when it begins. A value of
        // 0 is the default when the caller gives no time.
        m_BattleWnd.lBattleStartTime = lBattleStartTime;
        // Starts the battle after the start time has been stored.
        m_BattleWnd.OpenBattle(RightHeros, uMapID, fDropRateBonus, uTechDataIDs, bGetWaveDataItems, nSeed);
    }

    /// <summary>
    /// Level 4 gets string 5705 with "5" filled in, and the window does not open.
    /// </summary>
    public void OpenAdvantureWnd(GameObject Obj)
    {
        // The adventure window needs level 5, and the workshop further below needs level 3. The
        // message is built from string 5705 with the required level.
        if (GData.PlayerParams.m_SelfData.nLevel < 5)
        {
            SendNote(string.Format(_STRINGDATA_.GetString(5705), "5"));
            return;
        }

        // An existing adventure window is kept as it is, without CloseWnd.
        if (m_AdvantureWnd == null)
        {
            CloseWnd(false);
            m_AdvantureWnd = GData.dataLoadManager.LoadObject("AdvantureWnd", "ResGUI/AdvantureWnd/").GetComponent<AdvantureWnd>();
            m_AdvantureWnd.transform.parent = transform;
            m_AdvantureWnd.transform.localPosition = new Vector3(0, 0, -100f);
            NGUITools.SetActive(m_AdvantureWnd.gameObject, true);
            m_AdvantureWnd.ObjShow(true);
            m_MainMenu[0].isChecked = true;
        }

        // The back entry is added on every call, including when the window is reused.
        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.ADVENTURE_WND);
    }

    /// <summary>
    /// Network callback form. It opens the window only on success and ignores param.
    /// </summary>
    public void OpenChangeMainHeroWnd(bool bState, object param)
    {
        if (bState)
        {
            OpenChangeMainHeroWnd();
        }
    }
    /// <summary>
    /// Always rebuilds the window, because CloseWnd destroys any earlier one first.
    /// </summary>
    public void OpenChangeMainHeroWnd()
    {
        CloseWnd(false);
        m_ChangeMainHeroWnd = GData.dataLoadManager.LoadObject("ChangeMainHeroWnd", "ResGUI/HeroWnd/").GetComponent<ChangeMainHeroWnd>();
        m_ChangeMainHeroWnd.transform.parent = transform;
        m_ChangeMainHeroWnd.transform.localPosition = new Vector3(0, 0, -100f);
        NGUITools.SetActive(m_ChangeMainHeroWnd.gameObject, true);
        m_ChangeMainHeroWnd.ObjShow(true);
        m_MainMenu[0].isChecked = true;

        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.CHANGE_MAIN_HERO_WND);
    }

    /// <summary>
    /// Click handler form. It always takes the usual path, which closes other windows.
    /// </summary>
    public void OpenAnnounceWnd(GameObject obj)
    {
        OpenAnnounceWnd(true);
    }

    /// <summary>
    /// The two branches differ only in that the usual path closes the other windows first. A false
    /// value stacks the announcement over the current screen.
    /// </summary>
    public void OpenAnnounceWnd( bool bUsual)
    {
        // Either way, an announcement window that already exists is left alone and nothing is
        // reloaded.
        if (bUsual)
        {
            if (m_AnnounceWnd == null)
            {
                CloseWnd(false);
                m_AnnounceWnd = GData.dataLoadManager.LoadObject("AnnounceWnd", "ResGUI/SystemSettingWnd/").GetComponent<AnnounceWnd>();
                m_AnnounceWnd.transform.parent = transform;
                m_AnnounceWnd.transform.localPosition = m_AnnounceWndLocPos;
                NGUITools.SetActive(m_AnnounceWnd.gameObject, true);
                m_AnnounceWnd.ObjShow(true);
                m_MainMenu[0].isChecked = true;
            }
        }
        else
        {
            if (m_AnnounceWnd == null)
            {
                m_AnnounceWnd = GData.dataLoadManager.LoadObject("AnnounceWnd", "ResGUI/SystemSettingWnd/").GetComponent<AnnounceWnd>();
                m_AnnounceWnd.transform.parent = transform;
                m_AnnounceWnd.transform.localPosition = m_AnnounceWndLocPos;
                NGUITools.SetActive(m_AnnounceWnd.gameObject, true);
                m_AnnounceWnd.ObjShow(true);
                m_MainMenu[0].isChecked = true;
            }
        }
    }

    /// <summary>
    /// Always rebuilt after CloseWnd, at the shared local position, with no back entry and no tab
    /// change.
    /// </summary>
    public void OpenVariousInfoWnd()
    {
        CloseWnd(false);
        VariousInfoWnd.Create("VariousInfoWnd", "ResGUI/SystemSettingWnd/");
        VariousInfoWnd.m_Self.transform.parent = transform;
        VariousInfoWnd.m_Self.transform.localPosition = m_CommonLocPos;
        VariousInfoWnd.m_Self.gameObject.SetActive(true);
        VariousInfoWnd.m_Self.ObjShow(true);
    }

    /// <summary>
    /// Opened over the current screen without CloseWnd. Init runs after activation.
    /// </summary>
    public void OpenHelpWnd()
    {
        HelpWnd.Create("HelpWnd", "ResGUI/SystemSettingWnd/");
        HelpWnd.m_Self.transform.parent = transform;
        HelpWnd.m_Self.transform.localPosition = m_CommonLocPos;
        HelpWnd.m_Self.gameObject.SetActive(true);
        HelpWnd.m_Self.Init();
    }

    /// <summary>
    /// Shown with ObjShow alone. There is no SetActive call here, unlike most other windows.
    /// </summary>
    public void OpenEventWnd()
    {
        CloseWnd(false);
        EventWnd.Create("EventWnd", "ResGUI/EventWnd/");
        EventWnd.m_Self.transform.parent = transform;
        EventWnd.m_Self.transform.localPosition = m_EventWndLocPos;
        EventWnd.m_Self.ObjShow(true);
    }

    /// <summary>
    /// Bound indirectly to tab 4 through UpdateSociaData. It always rebuilds the social window.
    /// </summary>
    public void OpenSocialWnd()
    {
        CloseWnd(false);
        m_SocialWnd = GData.dataLoadManager.LoadObject("SocialWnd", "ResGUI/SocialWnd/").GetComponent<SocialWnd>();
        m_SocialWnd.transform.parent = transform;
        m_SocialWnd.transform.localPosition = m_SocialWndLocPos;
        NGUITools.SetActive(m_SocialWnd.gameObject, true);
        m_SocialWnd.ObjShow(true);
        m_MainMenu[4].isChecked = true;
    }

    /// <summary>
    /// Same build as OpenSocialWnd. m_Cut is set before EnterGuildWnd runs, so that call sees it.
    /// </summary>
    public void OpenEnterGuildWnd()
    {
        CloseWnd(false);
        m_SocialWnd = GData.dataLoadManager.LoadObject("SocialWnd", "ResGUI/SocialWnd/").GetComponent<SocialWnd>();
        m_SocialWnd.transform.parent = transform;
        m_SocialWnd.transform.localPosition = m_SocialWndLocPos;
        NGUITools.SetActive(m_SocialWnd.gameObject, true);
        m_SocialWnd.ObjShow(true);
        m_MainMenu[4].isChecked = true;
        m_SocialWnd.m_Cut = true;
        m_SocialWnd.EnterGuildWnd(null);
    }

    public void OpenGuildMission_ShortCut()
    {
        CloseWnd(false);
        m_SocialWnd = GData.dataLoadManager.LoadObject("SocialWnd", "ResGUI/SocialWnd/").GetComponent<SocialWnd>();
        m_SocialWnd.transform.parent = transform;
        m_SocialWnd.transform.localPosition = m_SocialWndLocPos;
        NGUITools.SetActive(m_SocialWnd.gameObject, true);
        m_SocialWnd.ObjShow(false);
        m_MainMenu[4].isChecked = true;
        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.SOCIAL_WND, BackKeys.BackBtnType.GUILD_WND);
        OpenGuildMission();
    }

    /// <summary>
    /// Only a missing settings window triggers CloseWnd and a load. The back entry is added every
    /// time.
    /// </summary>
    public void OpenSettingList(GameObject Obj)
    {
        if (m_SettingList == null)
        {
            CloseWnd(false);
            m_SettingList = GData.dataLoadManager.LoadObject("SettingList", "ResGUI/SystemSettingWnd/").GetComponent<SettingList>();
            m_SettingList.transform.parent = transform;
            m_SettingList.transform.localPosition = m_SettingWndLocPos;
            NGUITools.SetActive(m_SettingList.gameObject, true);
            m_SettingList.ObjShow(true);
            m_MainMenu[0].isChecked = true;
        }

        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.SYSTEM_SETTING_LIST);
    }

    public void OpenCreateRoleWnd()
    {
        if (m_CreateRoleWnd == null)
        {
            // The only Open method here that passes true, so opening role creation always unloads
            // unused assets.
            CloseWnd(true);
            m_CreateRoleWnd = GData.dataLoadManager.LoadObject("CreateRoleWnd", "ResGUI/CreateRoleWnd/").GetComponent<CreateRoleWnd>();
            m_CreateRoleWnd.transform.parent = transform;
            // z = -1400 places role creation in front of the -1200 menus.
            m_CreateRoleWnd.transform.localPosition = new Vector3(0, 0, -1400);
            NGUITools.SetActive(m_CreateRoleWnd.gameObject, true);
            m_CreateRoleWnd.ObjShow(true);
        }
    }

    /// <summary>
    /// Level 2 gets string 5705 with "3" filled in. The workshop then follows the same reuse rule
    /// as the adventure window.
    /// </summary>
    public void OpenWorkShopWnd(GameObject Obj)
    {
        if (GData.PlayerParams.m_SelfData.nLevel < 3)
        {
            SendNote(string.Format(_STRINGDATA_.GetString(5705), "3"));
            return;
        }

        if (m_WorkShopWnd == null)
        {
            CloseWnd(false);
            m_WorkShopWnd = GData.dataLoadManager.LoadObject("WorkShopWnd", "ResGUI/WorkShopWnd/").GetComponent<WorkShopWnd>();
            m_WorkShopWnd.transform.parent = transform;
            m_WorkShopWnd.transform.localPosition = m_WorkshopWndLocPos;
            NGUITools.SetActive(m_WorkShopWnd.gameObject, true);
            m_WorkShopWnd.ObjShow(true);
            m_MainMenu[0].isChecked = true;
        }

        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.WORKSHOP_WND);
    }

    /// <summary>
    /// A reused mail window keeps its state, but the back entry is added on each call.
    /// </summary>
    public void OpenMailWnd(GameObject Obj)
    {
        if (m_MailWnd == null)
        {
            CloseWnd(false);
            m_MailWnd = GData.dataLoadManager.LoadObject("MailWnd", "ResGUI/MailWnd/").GetComponent<MailWnd>();
            m_MailWnd.transform.parent = transform;
            m_MailWnd.transform.localPosition = m_MailWndLocPos;
            NGUITools.SetActive(m_MailWnd.gameObject, true);
            m_MailWnd.ObjShow(true);
            m_MainMenu[0].isChecked = true;
        }
        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.MAIL_WND);
    }
    /// <summary>
    /// Bound to tab 4. Clicking while the social window is already active does nothing.
    /// </summary>
    public void UpdateSociaData(GameObject Obj)
    {
        if (m_SocialWnd != null && m_SocialWnd.gameObject.activeInHierarchy)
            return;

        m_MainMenu[4].isChecked = true;
        self.OpenSocialWnd();
    }
    /// <summary>
    /// The quest list adds no back entry, so Escape leads back to the main window, as with other
    /// open windows.
    /// </summary>
    public void OpenQuestListWnd()
    {
        if (m_QuestWndList == null)
        {
            CloseWnd(false);
            m_QuestWndList = GData.dataLoadManager.LoadObject("QuestWndList", "ResGUI/QuestWnd/").GetComponent<QuestWndList>();
            m_QuestWndList.transform.parent = transform;
            m_QuestWndList.transform.localPosition = new Vector3(0, 0, -10);
            NGUITools.SetActive(m_QuestWndList.gameObject, true);
            m_QuestWndList.ObjShow(true);
            m_MainMenu[0].isChecked = true;
        }
    }

    /// <summary>
    /// Opens over the current screen without CloseWnd. ObjShow runs on every call, including when
    /// the window is reused.
    /// </summary>
    public void OpenDailyGiftWnd()
    {
        if (m_DailyGiftWnd == null)
        {
            m_DailyGiftWnd = GData.dataLoadManager.LoadObject("DailyGiftWnd", "ResGUI/DailyGiftWnd/").GetComponent<DailyGiftWnd>();
            m_DailyGiftWnd.transform.parent = transform;
            m_DailyGiftWnd.transform.localPosition = new Vector3(0, 0, -200);
            NGUITools.SetActive(m_DailyGiftWnd.gameObject, true);
        }
        m_DailyGiftWnd.ObjShow(true);
    }

    /// <summary>
    /// Always rebuilt. Its back entry goes to the main window, and tab 0 is checked.
    /// </summary>
    public void OpenVientianeBookWnd(GameObject Obj)
    {
        CloseWnd(false);
        VientianeBookWnd.Create("VientianeBookWnd", "ResGUI/VientianeBookWnd/");
        VientianeBookWnd.m_Self.transform.parent = transform;
        VientianeBookWnd.m_Self.transform.localPosition = new Vector3(0, 0, -100f);
        NGUITools.SetActive(VientianeBookWnd.m_Self.gameObject, true);
        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.VIENTIANEBOOK_WND);
        m_MainMenu[0].isChecked = true;
    }

    /// <summary>
    /// 活動用的uAreaID
    /// </summary>
    public void OpenActivityMapWnd(uint act_id)
    {
        // Closes everything, then tags the map tab and sets a red title from string 8901.
        CloseWnd(false);
        ActivityMapWnd.Create("ActivityMapWnd", "ResGUI/MapWnd/");
        ActivityMapWnd.m_Self.transform.parent = transform;
        ActivityMapWnd.m_Self.transform.localPosition = new Vector3(0, 0, -100f);
        NGUITools.SetActive(ActivityMapWnd.m_Self.gameObject, true);
        ActivityMapWnd.m_Self.SetActivityID(act_id);
        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ACTIVITY_MAP_WND);
        m_MainMenu[1].isChecked = true;
        // No background atlas is given, so ChangeTitleAndBg only changes the title text and
        // sprite.
        self.ChangeTitleAndBg(8901, "mainscreen_title_red");
    }

    /// <summary>
    /// Builds the PvP window and asks it for defenders once it is active. Its back entry has no
    /// previous window.
    /// </summary>
    public void OpenPvPWnd()
    {
        CloseWnd(false);
        PvPWnd.Create("PvPWnd", "ResGUI/MapWnd/");
        PvPWnd.m_Self.transform.parent = transform;
        PvPWnd.m_Self.transform.localPosition = new Vector3(0, 0, -100);
        NGUITools.SetActive(PvPWnd.m_Self.gameObject, true);
        PvPWnd.m_Self.GetDefenders();
        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.PVP_WND);
        m_MainMenu[1].isChecked = true;
    }

    /// <summary>
    /// Same steps as the PvP window, without a defender request.
    /// </summary>
    public void OpenPvEWnd()
    {
        CloseWnd(false);
        PvEWnd.Create("PvEWnd", "ResGUI/MapWnd/");
        PvEWnd.m_Self.transform.parent = transform;
        PvEWnd.m_Self.transform.localPosition = new Vector3(0, 0, -100);
        NGUITools.SetActive(PvEWnd.m_Self.gameObject, true);
        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.PVE_WND);
        m_MainMenu[1].isChecked = true;
    }

    public void OpenPointCollectionWnd(byte type, RANKING_DATA cChampionData, string sChampionTalk)
    {
        CloseWnd(false);
        PointCollectionWnd.Create("PointCollectionWnd", "ResGUI/PointCollectionWnd/");
        PointCollectionWnd.m_Self.transform.parent = transform;
        PointCollectionWnd.m_Self.transform.localPosition = new Vector3(0, 0, -100);
        NGUITools.SetActive(PointCollectionWnd.m_Self.gameObject, true);
        // The type, the champion record and the champion's line are passed to Init after
        // activation.
        PointCollectionWnd.m_Self.Init(type, cChampionData, sChampionTalk);
        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.POINTCOLLECTION_WND);
        m_MainMenu[1].isChecked = true;
    }

    /// <summary>
    /// The packet to resend is stored on the window. This window is not on CloseWnd's list, so
    /// opening another screen does not remove it.
    /// </summary>
    public void OpenRePostPacketWnd(ProtocolBase sendPacket)
    {
        RePostPacketWnd.Create("RePostPacketWnd", "ResGUI/CommonWnd/");
        RePostPacketWnd.m_Self.transform.parent = transform;
        RePostPacketWnd.m_Self.transform.localPosition = new Vector3(0, 0, -1350);
        RePostPacketWnd.m_Self.m_Packet = sendPacket;
        NGUITools.SetActive(RePostPacketWnd.m_Self.gameObject, true);
    }

    /// <summary>
    /// Opened over the current screen at z = -300, with the hero record given after activation.
    /// </summary>
    public void OpenGivePresentWnd(DB_HERO_DATA cHeroDBData)
    {
        GivePresentWnd.Create("GivePresentWnd", "ResGUI/HeroWnd/");
        GivePresentWnd.m_Self.transform.parent = transform;
        GivePresentWnd.m_Self.transform.localPosition = new Vector3(0, 0, -300);
        NGUITools.SetActive(GivePresentWnd.m_Self.gameObject, true);
        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.INTERACTIVE_GIFT_WND);
        GivePresentWnd.m_Self.SetData(cHeroDBData);
    }

    public void OpenFavorabilityStoryReviewWnd(DB_HERO_DATA cHeroDBData)
    {
        FavorabilityStoryReviewWnd.Create("FavorabilityStoryReviewWnd", "ResGUI/HeroWnd/");
        FavorabilityStoryReviewWnd.m_Self.transform.parent = transform;
        FavorabilityStoryReviewWnd.m_Self.transform.localPosition = new Vector3(0, 0, -300);
        NGUITools.SetActive(FavorabilityStoryReviewWnd.m_Self.gameObject, true);
        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.INTERACTIVE_STORY_REVIEW_WND);
        FavorabilityStoryReviewWnd.m_Self.SetData(cHeroDBData);
    }

    /// <summary>
    /// Placed 20 units up at z = -300, over the current screen.
    /// </summary>
    public void OpenItemAppointWnd()
    {
        ItemAppointWnd.Create("ItemAppointWnd", "ResGUI/ItemWnd/");
        ItemAppointWnd.m_Self.transform.parent = transform;
        ItemAppointWnd.m_Self.transform.localPosition = new Vector3(0, 20, -300);
        NGUITools.SetActive(ItemAppointWnd.m_Self.gameObject, true);
        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ITEM_APPOINT_WND);
    }

    public void OpenHeroAppointWnd()
    {
        HeroAppointWnd.Create("HeroAppointWnd", "ResGUI/ItemWnd/");
        HeroAppointWnd.m_Self.transform.parent = transform;
        HeroAppointWnd.m_Self.transform.localPosition = new Vector3(0, 20, -300);
        NGUITools.SetActive(HeroAppointWnd.m_Self.gameObject, true);
        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.HERO_APPOINT_WND);
    }

    /// <summary>
    /// Always rebuilt, with the offset applied in world space. No back entry is added.
    /// </summary>
    public void OpenCharmShopWnd()
    {
        CloseWnd(false);
        CharmShopWnd.Create("CharmShopWnd", "ResGUI/CharmShopWnd/");
        CharmShopWnd.m_Self.transform.parent = transform;
        CharmShopWnd.m_Self.transform.position = transform.position + new Vector3(0, 0, -100);
        NGUITools.SetActive(CharmShopWnd.m_Self.gameObject, true);
        m_MainMenu[0].isChecked = true;
    }

    public void OpenRandomShopWnd(DB_SHOP_ITEM_DATA[] aProductDatas)
    {
        // A flag value of 31 or a close time already past both show an alert, which returns to the
        // main window instead of opening the shop.
        if (GData.PlayerParams.m_DBShopFlag.lGetFlag == 31)
        {
            string msg = string.Format(_STRINGDATA_.GetString(3705), _STRINGDATA_.GetString(3701));
            AlertWnd.m_Self = null;
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), msg, OpenMainWnd, false);
            return;
        }

        // Compares the shop close time with the current server ticks. A close time already in the
        // past blocks the shop.
        if (GData.PlayerParams.m_DBShopFlag.lCloseTime < GData.PlayerParams.GetServerTimeTicks())
        {
            string msg = string.Format(_STRINGDATA_.GetString(3702), _STRINGDATA_.GetString(3701));
            AlertWnd.m_Self = null;
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), msg, OpenMainWnd, false);
            return;
        }
        // The shop is built only after both checks pass. aProductDatas goes to ObjShow.
        CloseWnd(false);
        RandomShopWnd.Create("RandomShopWnd", "ResGUI/RandomShopWnd/");
        RandomShopWnd.m_Self.transform.parent = transform;
        RandomShopWnd.m_Self.transform.localPosition = new Vector3(0, 0, -100);
        NGUITools.SetActive(RandomShopWnd.m_Self.gameObject, true);
        RandomShopWnd.m_Self.ObjShow(true, aProductDatas);
        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.RANDOMSHOP_WND);
        m_MainMenu[0].isChecked = true;
    }

    /// <summary>
    /// Opened over the current screen at z = -500. Its back entry returns to the PvP window.
    /// </summary>
    public void OpenRankingBoardWnd(int type, string pString = "")
    {
        RankingBoardWnd.Create("RankingBoardWnd", "ResGUI/RankingBoardWnd/");
        RankingBoardWnd.m_Self.transform.parent = transform;
        RankingBoardWnd.m_Self.transform.localPosition = new Vector3(0, -1000, -500);
        NGUITools.SetActive(RankingBoardWnd.m_Self.gameObject, true);
        RankingBoardWnd.m_Self.ObjShow(type, pString);
        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.PVP_WND, BackKeys.BackBtnType.RANKINGBOARD_WND);
    }

    public void OpenItemMenuWnd(GameObject Obj)
    {
        // The bag opens only after the server confirms an item reload. Nothing happens if the bag
        // is already open.
        if (m_ItemMenu == null)
        {
            // The callback receives a null param. Only the success flag decides whether the bag
            // opens.
            NetworkTask.PostPacket(
              new C2M_ReloadItemData(),
              new NetworkTask.PostPacketCallBack(OpenItemMenuWndAfterReloadItem),
              null);
        }
    }

    /// <summary>
    /// Runs when the reload reply arrives. A failed reload leaves the current screen as it is.
    /// </summary>
    public void OpenItemMenuWndAfterReloadItem(bool bState, object param)
    {
        if (bState)
        {
            CloseWnd(false);
            m_ItemMenu = GData.dataLoadManager.LoadObject("ItemMenu", "ResGUI/ItemWnd/").GetComponent<ItemMenu>();
            m_ItemMenu.transform.parent = transform;
            m_ItemMenu.transform.localPosition = new Vector3(0, 0, -100);
            NGUITools.SetActive(m_ItemMenu.gameObject, true);
            m_ItemMenu.ObjShow(true);
            self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.ITEM_MENU);
            m_MainMenu[0].isChecked = true;
        }
    }
    #endregion

    #region SelectMenu
    /// <summary>
    /// Overload with no arguments for use as a plain callback.
    /// </summary>
    public void OpenHeroWnd()
    {
        OpenHeroWnd(null);
    }
    /// <summary>
    /// Same guard as OpenMainWnd, without the tutorial exception: an active hero window is never
    /// rebuilt.
    /// </summary>
    public void OpenHeroWnd(GameObject go)
    {
        if (m_HeroWnd != null && m_HeroWnd.gameObject.activeInHierarchy)
            return;

        CloseWnd(false);
        m_HeroWnd = GData.dataLoadManager.LoadObject("HeroWnd", "ResGUI/HeroWnd/").GetComponent<HeroWnd>();
        m_HeroWnd.transform.parent = transform;
        m_HeroWnd.transform.localPosition = m_HeroWndLocPos;
        NGUITools.SetActive(m_HeroWnd.gameObject, true);
        m_HeroWnd.ObjShow(true);
        m_MainMenu[2].isChecked = true;
    }

    public void OpenShopWnd(GameObject go)
    {
        // The CH, TI and JP checks go straight to card drawing, and every other region goes to the
        // shop street.
        if (GData.CheckCountry_CH() || GData.CheckCountry_TI() || GData.CheckCountry_JP())
        {
            OpenDrawCardWndDirect();
        }
        else
        {
            OpenShopStreetWnd(null);
        }
        // Set after either branch. OpenDrawCardWndDirect also checks it, so on that path it is set
        // twice.
        m_MainMenu[3].isChecked = true;
    }

    /// <summary>
    /// Returns early while the draw card window is active. Otherwise it closes everything first.
    /// </summary>
    public void OpenDrawCardWndDirect()
    {
        if (m_DrawCardWnd != null && m_DrawCardWnd.gameObject.activeInHierarchy)
            return;

        CloseWnd(false);
        // CloseWnd has just destroyed m_DrawCardWnd, so OpenDrawCardWnd always loads a new one
        // here.
        OpenDrawCardWnd();
        m_MainMenu[3].isChecked = true;
    }

    /// <summary>
    /// Shown through ObjShow alone, with no NGUITools.SetActive call.
    /// </summary>
    public void OpenShopStreetWnd(GameObject go)
    {
        if (m_ShopStreetWnd != null && m_ShopStreetWnd.gameObject.activeInHierarchy)
            return;

        CloseWnd(false);
        m_ShopStreetWnd = GData.dataLoadManager.LoadObject("ShopStreetWnd", "ResGUI/ShopWnd/").GetComponent<ShopStreetWnd>();
        m_ShopStreetWnd.transform.parent = transform;
        m_ShopStreetWnd.transform.localPosition = m_ShopWndLocPos;
        m_ShopStreetWnd.ObjShow(true);
    }

    public void OpenSelectMenu(GameObject go)
    {
        // Acts as a toggle. A second call destroys the menu.
        if (m_BtnMenuWnd == null)
        {
            m_BtnMenuWnd = GData.dataLoadManager.LoadObject("BtnMenuWnd", "ResGUI/MainScreen/").GetComponent<BtnMenuWnd>();
            m_BtnMenuWnd.transform.parent = transform;
            m_BtnMenuWnd.transform.localPosition = new Vector3(0, 0, -1400);
            NGUITools.SetActive(m_BtnMenuWnd.gameObject, true);
            m_BtnMenuWnd.OpenMenu();
        }
        else
        {
            DestroyImmediate(m_BtnMenuWnd.gameObject);
        }
    }

    public void OpenMeltingPot(GameObject go)
    {
        OpenMeltingPotWnd(true);
    }

    /// <summary>
    /// bCloseWnd set to false lets the pot open over the current screen, as the click handler's
    /// opposite.
    /// </summary>
    public void OpenMeltingPotWnd(bool bCloseWnd, bool bActiveDrawCardBtn = true)
    {
        if (m_MeltingPotWnd == null)
        {
            if (bCloseWnd)
                CloseWnd(false);
            m_MeltingPotWnd = GData.dataLoadManager.LoadObject("MeltingPotWnd", "ResGUI/HeroWnd/").GetComponent<MeltingPotWnd>();
            m_MeltingPotWnd.transform.parent = transform;
            m_MeltingPotWnd.transform.localPosition = new Vector3(0, 0, -100);
            NGUITools.SetActive(m_MeltingPotWnd.gameObject, true);
            m_MeltingPotWnd.ObjShow(true);
        }
        // Only hides the summon button. A reused window keeps whatever state its button already
        // had.
        if (!bActiveDrawCardBtn)
            m_MeltingPotWnd.m_SummonBtn.SetActive(false);
    }

    /// <summary>
    /// Reuses an existing draw card window. Passing false hides its melting pot button.
    /// </summary>
    public void OpenDrawCardWnd(bool bActiveMeltingPotWnd = true)
    {
        if (m_DrawCardWnd == null)
        {
            m_DrawCardWnd = GData.dataLoadManager.LoadObject("DrawCardWnd", "ResGUI/ShopWnd/").GetComponent<DrawCardWnd>();
            m_DrawCardWnd.transform.parent = transform;
            m_DrawCardWnd.transform.position = transform.position + new Vector3(0, 0, -100);
            NGUITools.SetActive(m_DrawCardWnd.gameObject, true);
            // The window is deactivated right after creation, so ObjShow decides when it appears.
            m_DrawCardWnd.gameObject.SetActive(false);
        }
        m_DrawCardWnd.ObjShow(true);
        if (!bActiveMeltingPotWnd)
            m_DrawCardWnd.m_MeltingPotBtn.SetActive(false);
    }

    /// <summary>
    /// The window type is set before ObjShow on every call, so a reused friend window can switch
    /// type.
    /// </summary>
    public void OpenFindFriendWnd(FriendWnd.WndType Type)
    {
        if (m_FriendWnd == null)
        {
            m_FriendWnd = GData.dataLoadManager.LoadObject("FriendWnd", "ResGUI/FriendWnd/").GetComponent<FriendWnd>();
            m_FriendWnd.transform.parent = transform;
            m_FriendWnd.transform.localPosition = transform.position + new Vector3(0, 0, -300);
            NGUITools.SetActive(m_FriendWnd.gameObject, true);
        }
        m_FriendWnd.SetWndType(Type);
        m_FriendWnd.ObjShow(true);
    }

    public void OpenRecoverApWnd(GameObject parent, Vector3 Pos)
    {
        if (m_RecoverApWnd == null)
        {
            // Created once at a world z offset of -1200. Later calls do nothing while the window
            // exists.
            m_RecoverApWnd = RecoverApWnd.Create(transform, transform.position + new Vector3(0, 0, -1200));
        }

    }
    public void CreateAndOpenCombineWnd(GameObject Obj)
    {
        // Crafting is gated by system switch flag _16777216. Otherwise string 8653 is shown.
        if (GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG._16777216))
        {
            CloseWnd(false);
            m_CombineWnd = GData.dataLoadManager.LoadObject("CombineWnd", "ResGUI/CombineWnd/").GetComponent<CombineWnd>();
            m_CombineWnd.transform.parent = transform;
            m_CombineWnd.transform.localPosition = new Vector3(0, 0, -400);
            NGUITools.SetActive(m_CombineWnd.gameObject, true);

            // The back entry returns to the item menu, which CloseWnd has just destroyed.
            self.m_BackKeys.AddWnd(BackKeys.BackBtnType.ITEM_MENU, BackKeys.BackBtnType.COMBINE_WND);
        }
        else
        {
            // Uses the SendNote overload that takes a string id.
            SendNote(8653);
        }
    }

    /// <summary>
    /// Created once at z = -1200. ObjShow is passed true and false.
    /// </summary>
    public void CreateAndOpenBuyPointWnd()
    {
        if (m_BuyPointWnd == null)
        {
            m_BuyPointWnd = GData.dataLoadManager.LoadObject("BuyPointWnd", "ResGUI/BuyPointWnd/").GetComponent<BuyPointWnd>();
            m_BuyPointWnd.transform.parent = transform;
            m_BuyPointWnd.transform.localPosition = new Vector3(0, 0, -1200);
            NGUITools.SetActive(m_BuyPointWnd.gameObject, true);
            m_BuyPointWnd.ObjShow(true, false);
        }
    }

    /// <summary>
    /// Opened over the current screen, with no back entry.
    /// </summary>
    public void CreateAndOpenGiftBoxWnd()
    {
        GiftBoxWnd.Create("GiftBoxWnd", "ResGUI/MailWnd/");
        GiftBoxWnd.m_Self.transform.parent = transform;
        GiftBoxWnd.m_Self.transform.localPosition = new Vector3(0, 0, -1200);
        NGUITools.SetActive(GiftBoxWnd.m_Self.gameObject, true);
    }

    /// <summary>
    /// Built only when no buy shop window exists. A second call does nothing, even when the product
    /// list differs.
    /// </summary>
    public void CreateBuyShopWnd(DB_SHOP_ITEM_DATA[] aProductDatas)
    {
        if (m_BuyShopWnd == null)
        {
            CloseWnd(false);
            if (self.m_DrawCardWnd != null)
            {
                DestroyImmediate(self.m_DrawCardWnd.gameObject);
            }
            m_BuyShopWnd = GData.dataLoadManager.LoadObject("BuyShopWnd", "ResGUI/ShopWnd/").GetComponent<BuyShopWnd>();
            m_BuyShopWnd.transform.parent = transform;
            m_BuyShopWnd.transform.position = transform.position + new Vector3(0, 0, -200);
            NGUITools.SetActive(m_BuyShopWnd.gameObject, true);
            m_BuyShopWnd.ObjShow(true, aProductDatas);
        }
    }

    public void OpenGuildWnd()
    {
        // The guild tutorial is shown over the window being opened, because the window is still
        // created afterwards.
        if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG._16777216))
        {
            NewHandWnd.ShowNewHand(26);
        }

        CloseWnd(false);
        GuildWnd_Ver2.Create("GuildWnd_Ver2", "ResGUI/GuildWnd/");
        GuildWnd_Ver2.m_Self.transform.parent = transform;
        GuildWnd_Ver2.m_Self.transform.localPosition = m_CommonLocPos;
        NGUITools.SetActive(GuildWnd_Ver2.m_Self.gameObject, true);
        GuildWnd_Ver2.m_Self.Init();
        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.SOCIAL_WND, BackKeys.BackBtnType.GUILD_WND);
    }

    public void OpenGuildMember()
    {
        CloseWnd(false);
        GuildMemberWnd.Create("GuildMemberWnd", "ResGUI/GuildWnd/");
        GuildMemberWnd.m_Self.transform.parent = transform;
        GuildMemberWnd.m_Self.transform.localPosition = new Vector3(0, 0, -50);
        NGUITools.SetActive(GuildMemberWnd.m_Self.gameObject, true);
        GuildMemberWnd.m_Self.ObjShow(true);
        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.GUILD_WND, BackKeys.BackBtnType.GUILD_MEMBER_WND);
    }

    /// <summary>
    /// Opened at z = -1450 without CloseWnd, so the message window sits over the guild screen.
    /// </summary>
    public void OpenGuildMessage()
    {
        GuildMessageWnd.Create("GuildMessageWnd", "ResGUI/GuildWnd/");
        GuildMessageWnd.m_Self.transform.parent = transform;
        GuildMessageWnd.m_Self.transform.localPosition = new Vector3(0, 0, -1450);
        NGUITools.SetActive(GuildMessageWnd.m_Self.gameObject, true);
        GuildMessageWnd.m_Self.ObjShow(true);
    }

    public void OpenGuildMoneyTree()
    {
        // Tutorial 19 runs until flag _131072 is set, and the window below still opens.
        if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG._131072))
        {
            NewHandWnd.ShowNewHand(19);
        }

        CloseWnd(false);
        GuildMoneyTreeWnd.Create("GuildMoneyTreeWnd", "ResGUI/GuildWnd/");
        GuildMoneyTreeWnd.m_Self.transform.parent = transform;
        GuildMoneyTreeWnd.m_Self.transform.localPosition = new Vector3(0, 0, -50);
        NGUITools.SetActive(GuildMoneyTreeWnd.m_Self.gameObject, true);
        GuildMoneyTreeWnd.m_Self.ObjShow(true);
        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.GUILD_WND, BackKeys.BackBtnType.GUILD_MONEY_TREE_WND);
    }

    public void OpenGuildWorkShop()
    {
        CloseWnd(false);
        GuildWorkShopWnd.Create("GuildWorkShopWnd", "ResGUI/GuildWnd/");
        GuildWorkShopWnd.m_Self.transform.parent = transform;
        GuildWorkShopWnd.m_Self.transform.localPosition = new Vector3(0, 0, -50);
        NGUITools.SetActive(GuildWorkShopWnd.m_Self.gameObject, true);
        GuildWorkShopWnd.m_Self.ObjShow(true);
        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.GUILD_WND, BackKeys.BackBtnType.GUILD_WORKSHOP_WND);
    }

    /// <summary>
    /// Closes everything and builds the mission window. Its back entry returns to the guild window.
    /// </summary>
    public void OpenGuildMission()
    {
        CloseWnd(false);
        GuildMissionWnd.Create("GuildMissionWnd", "ResGUI/GuildWnd/");
        GuildMissionWnd.m_Self.transform.parent = transform;
        GuildMissionWnd.m_Self.transform.localPosition = new Vector3(0, 0, -50);
        GuildMissionWnd.m_Self.ObjShow(true);
        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.GUILD_WND, BackKeys.BackBtnType.GUILD_MISSION_WND);
    }

    /// <summary>
    /// Opened over the current screen at the shared local position.
    /// </summary>
    public void OpenWeeklyGiftWnd()
    {
        WeeklyGiftWnd.Create("WeeklyGiftWnd", "ResGUI/EventWnd/");
        WeeklyGiftWnd.m_Self.transform.parent = transform;
        WeeklyGiftWnd.m_Self.transform.localPosition = m_CommonLocPos;
        WeeklyGiftWnd.m_Self.ObjShow(true);
    }
    #endregion
    #endregion

    #region OtherFunction
    /// <summary>
    /// Copies the player fields into the top bar once. Unlike AP, EXP and VIP, these labels do not
    /// change until this runs again.
    /// </summary>
    public void RefreshPlayerInfo()
    {
        m_PlayerName.text = GData.PlayerParams.m_SelfData.pName;
        m_Point.text = GData.PlayerParams.GetPoints().ToString();
        m_Money.text = GData.PlayerParams.m_SelfData.nMoney.ToString();
        m_FPoint.text = GData.PlayerParams.m_SelfData.nLink.ToString();
        m_Level.text = GData.PlayerParams.m_SelfData.nLevel.ToString();

        // The rename prompt is shown only while the account flag NEED_RENAME_TO_CHANGE is set.
        m_Rename.SetActive((GData.PlayerParams.m_SelfData.lFlag & (long)PlayerDBData.ACCOUNT_FLAG.NEED_RENAME_TO_CHANGE) != 0);

        // Started on GData.gameMainObject, so the coroutine keeps waiting for the tables even if
        // this screen's coroutines are stopped.
        GData.gameMainObject.StartCoroutine(SetMainHeroPic());

    }

    public IEnumerator SetMainHeroPic()
    {
        // Waits for both XML load flags, because hero table lookups need them.
        while (!_GAMEDATA_.m_bLoadPreXmlEnd || !_GAMEDATA_.m_bLoadXmlEnd)
        {
            yield return null;
        }

        // Picks the first hero in the dictionary's value order for which IsMainHero returns true.
        DB_HERO_DATA dbHeroData = GData.PlayerParams.m_HeroDatas.Values.ToList().Find(r => r.IsMainHero() == true);
        if (dbHeroData != null)
        {
            m_lLeaderUniqID = dbHeroData.lUniqID;
            _HERODATA_ HeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(dbHeroData.uXID);
            // Skips reloading when the sprite already matches the hero picture id.
            if (HeroData != null && HeroData.uPicid.ToString() != m_LeaderFace.spriteName)
            {
                m_LeaderFace.LoadAndSetIconEx(HeroData.uPicid.ToString(), "ball_1", "ResDATA/MERC_BALL/", false, false);
            }
            // The mask sprite name comes from the hero's attribute.
            m_LeaderMask.spriteName = TransData.AttribBallName(HeroData.cAttrib);
        }
        else
        {
            // With no main hero, the face atlas is cleared so nothing is drawn.
            m_LeaderFace.atlas = null;
        }

    }

    /// <summary>
    /// Only the title is always changed. Example: with the background on atlas A and sprite x,
    /// passing ("y", "A") swaps the sprite by name, and passing ("y", "B") loads atlas B.
    /// </summary>
    public void ChangeTitleAndBg(uint uTitleStringID, string pTitleSprite = "mainscreen_title_red", string pBgSprite = "", string pBgAtlas = "")
    {
        m_WndTitle.text = _STRINGDATA_.GetString(uTitleStringID);
        m_WndTitleBg.spriteName = pTitleSprite;
        // The background changes only when both a sprite and an atlas are given. A sprite in the
        // same atlas is swapped by name, and a different atlas is loaded.
        if (pBgSprite != string.Empty && pBgAtlas != string.Empty)
        {
            bool bIsSameAtlas = (m_Bg.atlas).name == pBgAtlas;
            bool bIsSameSprite = m_Bg.spriteName == pBgSprite;
            if (bIsSameAtlas && !bIsSameSprite)
            {
                m_Bg.spriteName = pBgSprite;
            }
            else if (!bIsSameAtlas)
            {
                m_Bg.LoadAndSetIconExbyAtlas(pBgSprite, pBgAtlas);
            }
            // Raises the background scale to at least 720 by 1280 without ever shrinking it.
            if (m_Bg.gameObject.transform.localScale.x < 720) //Set Size
            {
                // For example, a scale x of 500 gets 220 added to reach 720. A scale x of 900 is
                // left as it is.
                m_Bg.gameObject.transform.localScale += new Vector3(720 - (m_Bg.gameObject.transform.localScale.x), 0, 0);
            }
            if (m_Bg.gameObject.transform.localScale.y < 1280) //Set Size
            {
                m_Bg.gameObject.transform.localScale += new Vector3(0, 1280 - (m_Bg.gameObject.transform.localScale.y), 0);
            }
        }
    }

    #region ShowMenu
    public void ShowMenu(GameObject parent, Transform[] trans, Vector3[] slideOffsets, bool bPushOut = true, bool bCloseGameObj = false, CallBack callFunc = null,
        params object[] callObjs)
    {
        // The coroutine runs on this component, so the StopAllCoroutines in CloseWnd cancels any
        // tween still in progress.
        StartCoroutine(ShowMenuAll(parent, trans, slideOffsets, TWEEN_TIME, DELAY_TIME, bPushOut, bCloseGameObj, callFunc, callObjs));
    }

    /// <summary>
    /// Slides each transform in turn with a sine ease-out and raises m_bAnime for the whole tween.
    /// While m_bAnime is set, the Escape handler in Update ignores the key. trans and slideOffsets
    /// must be the same length, and neither may be null.
    /// </summary>
    public IEnumerator ShowMenuAll(GameObject parent, Transform[] trans, Vector3[] slideOffsets, float fPlayTime, float fTimeInterval, bool bPushOut, bool bCloseGameObj, CallBack callFunc,
        object[] callObjs)
    {
        // Raised before the argument check, so Escape is ignored from the start of the call.
        m_bAnime = true;
        // This exit comes after m_bAnime is already set to true, and nothing here clears it before
        // returning.
        if (trans == null || slideOffsets == null || trans.Length != slideOffsets.Length)
        {
            yield break;
        }

        int nCount = trans.Length;
        // Stores world positions, because positions are read and written through position, not
        // localPosition.
        Vector3[] originPos = new Vector3[nCount];
        // Start positions are saved before anything moves, so the tween ends exactly where each
        // transform began. Colliders are turned off so nothing can be clicked mid-tween.
        for (int i = 0; i < nCount; i++)
        {
            originPos[i] = trans[i].position;
            if (bPushOut)
            {
                // With bPushOut, each object is hidden until it has been moved to its start
                // offset.
                trans[i].gameObject.SetActive(false);
            }
            BoxCollider[] colliders = trans[i].GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider boxCollider in colliders)
            {
                boxCollider.enabled = false;
            }
        }

        // Waits one frame so the SetActive(false) above takes effect before the objects are moved
        // to their start offsets and shown again.
        yield return null;

        for (int i = 0; i < nCount; i++)
        {
            if (bPushOut && trans[i] != null)
            {
                // For a push-out, each object starts one offset away and slides back to where it
                // was.
                trans[i].position = originPos[i] - slideOffsets[i];
                trans[i].gameObject.SetActive(true);
            }
        }

        // Progress is measured from Time.time, so it follows game time and slows down under a
        // lower time scale.
        float fStartTime = Time.time;
        // Each item starts fTimeInterval later than the one before it. With the defaults of 0.2
        // and 0.05 and three items, the total is 0.2 + 0.05 * 2 = 0.3 seconds.
        float fTotalPlayTime = fPlayTime + fTimeInterval * (nCount - 1);
        // The loop runs while the current time is within the total play time, so it stops on the
        // first frame past the end.
        while (fStartTime + fTotalPlayTime >= Time.time)
        {
            for (int i = 0; i < nCount; i++)
            {
                // A transform destroyed mid-tween ends the coroutine at once, with no snap, no
                // callback, and m_bAnime left set.
                if (trans[i] == null)
                {
                    yield break;
                }
                // This is the item's local progress. For item 2 at 0.15 s after the start, t =
                // (0.15 - 0.1) / 0.2 = 0.25. A negative t means the item has not started yet, and
                // t is clamped at 1 once the item has finished.
                float t = (Time.time - fStartTime - fTimeInterval * i) / fPlayTime;
                if (t < 0)
                {
                    continue;
                }
                else if (t > 1)
                {
                    t = 1;
                }

                if (bPushOut)
                {
                    // sin(0.5 * PI * t) runs from 0 to 1 and slows near the end. At t = 0.5 it is
                    // about 0.707, so the object has covered about 71% of its path.
                    trans[i].position = originPos[i] - slideOffsets[i] + slideOffsets[i] * Mathf.Sin(0.5f * Mathf.PI * t);
                }
                else
                {
                    trans[i].position = originPos[i] + slideOffsets[i] * Mathf.Sin(0.5f * Mathf.PI * t);
                }
            }
            // Waits one frame between position updates.
            yield return null;
        }

        // Snaps every transform to its exact final position, because the last frame of the loop
        // can stop short of t = 1. Colliders are turned back on here.
        for (int i = 0; i < nCount; i++)
        {
            if (trans[i] == null)
            {
                continue;
            }
            // A slide-out ends one offset away from its start. A push-out ends exactly at the
            // saved position.
            trans[i].position = bPushOut ? originPos[i] : originPos[i] + slideOffsets[i];

            BoxCollider[] colliders = trans[i].GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider boxCollider in colliders)
            {
                boxCollider.enabled = true;
            }
        }

        // The callback runs before the parent is hidden and before m_bAnime is cleared.
        if (callFunc != null)
        {
            callFunc(callObjs);
        }

        // The parent is hidden only on request, after the callback has run.
        if (bCloseGameObj && parent != null)
        {
            parent.SetActive(false);
        }

        // Cleared only on this normal path.
        m_bAnime = false;

        yield break;


    }
    #endregion


    /// <summary>
    /// Forwards to the tutorial window's click box callback, when both the tutorial and its click
    /// box exist.
    /// </summary>
    public void NewHandCallBackDo()
    {
        if (m_NewHandWnd != null && m_NewHandWnd.m_ClickBoxPlayer != null)
            m_NewHandWnd.m_ClickBoxPlayer.CallBack();
    }
    #region NewHand自動化
    public void CheckLvUpNewHand()
    {
        // Read once, then compared with each threshold.
        int myLV = GData.PlayerParams.m_SelfData.nLevel;
        // This is an else-if chain, so at most one level tutorial runs per call. The lowest
        // unfinished threshold that the player has reached wins. For example, at level 12 with the
        // level-2 flag set but not the level-5 flag, tutorial 30 runs.
        if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG._134217728) && myLV >= 2)
        {
            NewHandWnd.ShowNewHand(29);
        }
        else if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG._268435456) && myLV >= 5)
        {
            NewHandWnd.ShowNewHand(30);
        }
        else if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG._536870912) && myLV >= 10)
        {
            NewHandWnd.ShowNewHand(31);
        }
        else if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG._1073741824) && myLV >= 20)
        {
            NewHandWnd.ShowNewHand(32);
        }
        else if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG._2147483648) && myLV >= 30)
        {
            NewHandWnd.ShowNewHand(33);
        }
        else if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG._4294967296) && myLV >= 40)
        {
            NewHandWnd.ShowNewHand(34);
        }
        else if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG._8589934592) && myLV >= 50)
        {
            NewHandWnd.ShowNewHand(35);
        }
       
    }

    public void CheckSeriesNewhand()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a new install starts every counter at
        // 0.
        int questnewhand = PlayerPrefs.GetInt("ESTSNewHandQuestTimes");
        int levelNewHand = PlayerPrefs.GetInt("ESTSNewHandLevelUpTimes");
        int rankNewHand = PlayerPrefs.GetInt("ESTSNewHandRankUpTimes");

        // The main hero is taken to be the hero whose table cost is 0. mainHeroDbData is used
        // below without a null check.
        DB_HERO_DATA mainHeroDbData = GData.PlayerParams.m_HeroDatas.Values.ToList().Find(x => _GAMEDATA_<uint, _HERODATA_>.GetData(x.uXID).uCost == 0);
        // The table row of the main hero supplies the rank, rank-up items and level cap that the
        // checks below compare.
        _HERODATA_ mainData = _GAMEDATA_<uint, _HERODATA_>.GetData(mainHeroDbData.uXID);

        // The three series tutorials apply only to the CH country check. Each one stops after its
        // PlayerPrefs counter reaches 3, and none runs while another tutorial window is open.
        if (GData.CheckCountry_CH() && GData.PlayerParams.GetQuestCompleteCount() > 0 && questnewhand < 3 && NewHandWnd.m_Self == null)
        {
            NewHandWnd.ShowNewHand(40);
        }
        else if (GData.CheckCountry_CH() && _EXPDATA_.g_HeroExp.GetExp(mainHeroDbData.nLevel + 1) - mainHeroDbData.lExp < GData.PlayerParams.m_SelfData.nMeltingPotExp
           && levelNewHand < 3 && mainHeroDbData.nLevel != mainData.GetLvMax(mainData.cRank, mainData.cRankType, GData.PlayerParams.m_SelfData.nLevel) && NewHandWnd.m_Self == null)
        {
            // For example, if the next level needs 500 exp in total, the hero has 300, and the
            // melting pot holds 250, then 200 < 250 and tutorial 41 runs, unless the hero is
            // already at its level cap.
            NewHandWnd.ShowNewHand(41);
        }
        else if (GData.CheckCountry_CH() && mainData.cRank < 6 && mainData.uRankUpItems[0] == 6028 && rankNewHand < 3 && NewHandWnd.m_Self == null
            && GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG._68719476736))
        {
            // Looks up the held item 6028. A missing item skips tutorial 42.
            var itemDB = GData.PlayerParams.FindItem(6028);
            // Shown only when the held count of item 6028 is greater than the required count in
            // nRankUpItemNum[0].
            if (itemDB != null && mainData.nRankUpItemNum[0] < itemDB.uNum)
            {
                NewHandWnd.ShowNewHand(42);
            }
        }
    }
    #endregion

    #region Static
    /// <summary>
    /// Calls the array overload with an empty array, which then shows the raw string without
    /// formatting.
    /// </summary>
    static public void SendNote(uint uStringID)
    {
        SendNote(uStringID, new object[] { });
    }

    static public void SendNote(uint uStringID, object[] objs)
    {
        _STRINGDATA_ pData = _GAMEDATA_<uint, _STRINGDATA_>.GetData(uStringID);
        // An unknown string id shows nothing.
        if (pData == null)
            return;
        string pInfo = string.Empty;
        // string.Format is used only when arguments are given, so a template with braces is shown
        // as it is when no arguments are passed.
        if (objs == null || objs.Length <= 0)
            pInfo = pData.pString;
        else
            pInfo = string.Format(pData.pString, objs);
        // The formatted text goes on to the string overload, which makes the alert.
        SendNote(pInfo);
    }

    static public void SendNote(string pMsg)
    {
        // Every note is an alert at z = -1500 under GData.m_MainPanel, with no callback.
        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), pMsg, null, false);
    }
    #endregion
    #endregion

    #region Callback
    /// <summary>
    /// Applies a server count reply. The mail badge updates only while a main window exists, but
    /// the guild counters and the social badge update every time.
    /// </summary>
    public void UpdateCount(M2C_GetCountByBtnMenuWnd ptl)
    {
        if (ptl == null)
            return;

        if (m_MainWnd != null)
        {
            // A count of zero hides the mail badge and empties its label.
            if (ptl.nNewMailCount > 0)
            {
                m_MainWnd.m_MailCounterObj.SetActive(true);
                m_MainWnd.m_MailCounterLabel.text = ptl.nNewMailCount.ToString();
            }
            else
            {
                m_MainWnd.m_MailCounterObj.SetActive(false);
                m_MainWnd.m_MailCounterLabel.text = string.Empty;
            }
        }

        // Both guild counters are stored even when no main window is open.
        m_GuildApplyNum = ptl.nGuildApplyCount;
        m_NoReadGuildMsgCount = ptl.nGuildMagCount;

        // The social badge uses -2 for a hint and 0 to show nothing.
        if (GData.PlayerParams.GetMenuSocialCount() != 0)
            CountObj.ShowCountObj(CountObj.CountType.MENU_SOCIAL, -2);
        else
            CountObj.ShowCountObj(CountObj.CountType.MENU_SOCIAL, 0);
    }

    /// <summary>
    /// Sends the request with nothing to wait for.
    /// </summary>
    public void CheckDropRate()
    {
        NetworkTask.PostPacket(new C2M_CheckDropRate());
    }
    #endregion

    #region ShopData
    public List<DB_SHOP_ITEM_DATA> ScreeningProducts(List<DB_SHOP_ITEM_DATA> aProducts)
    {
        // Builds a new list and leaves the input as it is. At server tick 1000, a product added at
        // 1200 is dropped, one removed at 900 is dropped, and one with both times 0 is kept.
        List<DB_SHOP_ITEM_DATA> aNewProducts = new List<DB_SHOP_ITEM_DATA>();
        foreach (DB_SHOP_ITEM_DATA product in aProducts)
        {
            // An added or removed time of 0 means no limit. Products outside the window set by the
            // server time are dropped.
            if (product.lShopProductAddedTime > 0 && product.lShopProductAddedTime > GData.PlayerParams.GetServerTimeTicks())
            {
                continue;
            }

            if (product.lShopProductRemovedTime > 0 && product.lShopProductRemovedTime < GData.PlayerParams.GetServerTimeTicks())
            {
                continue;
            }

            aNewProducts.Add(product);
        }
        return aNewProducts;
    }

    /// <summary>
    /// Overload with no arguments. It goes through the same click throttle as the button.
    /// </summary>
    public void GetRandomShopData()
    {
        GetRandomShopData(null);
    }

    public void GetPointShopData(GameObject go)
    {
        // Each shop button is throttled by CanClickBtn(1). The product types it sends are 1 for
        // points, 2 for charm, 3 for PvP, 4 for random and 6 for PvE.
        if (!GData.PlayerParams.CanClickBtn(1))
        {
            return;
        }
        GetProductData(1);
    }

    public void GetCharmSShopData(GameObject go)
    {
        if (!GData.PlayerParams.CanClickBtn(1))
        {
            return;
        }
        GetProductData(2);
    }

    public void GetPVPShopData(GameObject go)
    {
        if (!GData.PlayerParams.CanClickBtn(1))
        {
            return;
        }
        GetProductData(3);
    }

    public void GetPVEShopData(GameObject go)
    {
        if (!GData.PlayerParams.CanClickBtn(1))
        {
            return;
        }
        GetProductData(6);
    }

    public void GetRandomShopData(GameObject go)
    {
        if (!GData.PlayerParams.CanClickBtn(1))
        {
            return;
        }
        // The random shop's slots, sold flags and close time come with the shop flag, asked for
        // first so that its reply is there when the products open the shop.
        NetworkTask.PostPacket(new C2M_GetShopFlag());
        GetProductData(4);
    }

    void GetProductData(byte cProductType)
    {
        C2M_GetShopProduct packet = new C2M_GetShopProduct();
        // The product type selects which shop's products are sent back.
        packet.ProductType = cProductType;
        NetworkTask.PostPacket(packet);
    }
    #endregion
    #region UpdateCounter & GDUpdate
    //檢查任務，同步計數器
    public void UpdateCounter(bool bState, object param)
    {
        // param must hold a TYPE name. Enum.Parse throws on any other text, even when bState is
        // false.
        MainWndListObj.TYPE type = (MainWndListObj.TYPE)Enum.Parse(typeof(MainWndListObj.TYPE), param.ToString());
        // Only the QUEST type refreshes badges: the quest and activity completion counts.
        if (bState)
        {
            switch (type)
            {
                case MainWndListObj.TYPE.QUEST:
                    CountObj.ShowCountObj(CountObj.CountType.MAINWND_QUEST, GData.PlayerParams.GetQuestCompleteCount());
                    CountObj.ShowCountObj(CountObj.CountType.MAINWND_ACTIVITY, GData.PlayerParams.GetActivityQuestCompleteCount());
                    break;
                default:
                    break;
            }
        }
    }

    public void checkUpdateGDData()
    {
        // Sends the quest update only while m_bUpdateQuestData is set. The flag is not cleared
        // here.
        if (self.m_bUpdateQuestData)
        {
            UpdateGDData(MainWndListObj.TYPE.QUEST);
        }
    }

    public void UpdateGDData(MainWndListObj.TYPE type)
    {
        switch (type)
        {
            case MainWndListObj.TYPE.QUEST:
                C2M_UpdateQuest pPacket = new C2M_UpdateQuest();
                // update_type 5 is the value this screen sends. The counters refresh only after
                // the server reply.
                pPacket.update_type = 5;
                // type is passed as the callback param, and UpdateCounter parses it back from its
                // name.
                NetworkTask.PostPacket(pPacket, new NetworkTask.PostPacketCallBack(self.UpdateCounter), type);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Refreshes the activity window only while it exists.
    /// </summary>
    public void UpdateEventWnd()
    {
        if (ActivityWnd.m_Self != null)
            ActivityWnd.m_Self.UpdateData();
    }
    #endregion
    #region WebView

    #region Awake
    public void OpenUnityWebView()
    {
        // Both the TI region check and m_Webview must pass before any stored date is read.
        if (GData.CheckCountry_TI() && m_Webview)
        {
            // Stays true when no date is stored, so the first run shows the page.
            bool bActiveWebView = true;
            // The page is shown once per day. It is suppressed when the stored date has the same
            // day of the year as today.
            if (PlayerPrefs.GetString("UnityWebViewTime") != string.Empty)
            {
                // The stored text is parsed with Convert.ToDateTime. A string that cannot be
                // parsed throws a FormatException here.
                System.DateTime UnityWebViewTime = System.Convert.ToDateTime(PlayerPrefs.GetString("UnityWebViewTime"));
                UnityEngine.Debug.Log(UnityWebViewTime.ToString());
                UnityEngine.Debug.Log((System.DateTime.Now.DayOfYear).ToString());
                // Only the day of the year is compared. A stored day 64 and today's day 65 show
                // the page again.
                bActiveWebView = System.DateTime.Now.DayOfYear != UnityWebViewTime.DayOfYear;
            }

            if (bActiveWebView)
            {
                // Placed at z = -1300, in front of the menus, under this screen.
                UnityWebView.Create("WebViewObj", "ResGUI/CommonWnd/");
                UnityWebView.m_Self.transform.parent = this.transform;
                UnityWebView.m_Self.transform.localPosition = new Vector3(0, 0, -1300);
                NGUITools.SetActive(UnityWebView.m_Self.gameObject, true);

                UnityWebView.m_Self.ActivateWebView("http://www.game-portal.example/activity/", true);
            }
        }
    }
    #endregion
    #endregion

    #region 特效
    /// <summary>
    /// Returns the particle it placed, or null for heroes below rank 10 or with rank type 0.
    /// </summary>
    public GameObject SetHeroParticleObj(_HERODATA_ heroData, Transform parent, Vector3 pos)
    {
        GameObject particle = null;
        // Only heroes of rank 10 get a particle. Rank type 1 uses particle 3001, type 2 uses 3002,
        // and type 0 uses none.
        if (heroData.cRank == 10)
        {
            switch (heroData.cRankType)//1強2弱
            {
                case 0:
                    break;
                case 1:
                    particle = GData.dataLoadManager.LoadParticleObject("3001");
                    break;
                case 2:
                    particle = GData.dataLoadManager.LoadParticleObject("3002");
                    break;
            }
        }
        if (particle != null)
        {
            particle.transform.parent = parent;
            // Placed one unit behind the given position along z.
            particle.transform.localPosition = pos + new Vector3(0, 0, 1);
            particle.transform.eulerAngles = Vector3.zero;
            // A ParticleScaler is added before the particle is activated.
            ParticleScaler.AddParticleScaler(particle);
            particle.gameObject.SetActive(true);
            return particle;
        }
        return null;
    }

    public void SetHeroParticle(_HERODATA_ heroData, Transform parent, Vector3 pos)
    {
        // Discards the returned particle. Callers that need it use SetHeroParticleObj.
        SetHeroParticleObj(heroData, parent, pos);
    }
    #endregion
}

/*
 * Shows the player's heroes as a scrollable grid of HeroBall buttons, filtered and marked
 * according to which caller window opened it, and reports the chosen heroes back through a
 * callback. Create loads the prefab, applies layout and limits, then runs InitParam and Init. Init
 * asks PrepareFilterParam to cache the caller's team state, runs HeroFilter on each hero to decide
 * whether it is hidden, shown or preselected, then applies the saved sort. Sorting never reorders
 * m_DragMenuBtns: each sort method rewrites every ball's GameObject name and calls Reposition on
 * the grid, whose sorted flag orders children by name. Clicks on balls update m_SelectedData, the
 * count label and m_ClickD, and the sort choice is kept in PlayerPrefs so the next window reuses
 * it.
 */
using Oblefen.Tasks;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;


/// <summary>
/// MonoBehaviour on the loaded window prefab. The inspector fields below are dereferenced without
/// checks, so the prefab must have them set. Create is the entry point that configures and fills
/// the window.
/// </summary>
public class HeroSelectWnd : MonoBehaviour
{
    /// <summary>
    /// Chooses which caller window HeroFilter consults and which rules it applies. R_ONLY through
    /// INDIA_ONLY and GUILD_EDIT_TEAM all read GuildMissionWnd. Types with no case in HeroFilter,
    /// such as NONE or DEFAULT, show every non-null hero unselected.
    /// </summary>
    public enum FilterType
    {
        MELTING_POT,
        RANKUP,
        ADVANTURE,
        EDIT_TEAM,
        CHANGE_MAIN,
        NONE,
        SELL,
        PVP_EDIT_TEAM,
        PC_EDIT_TEAM,
        EXPLODE,
        R_ONLY,
        G_ONLY,
        B_ONLY,
        CHINA_ONLY,
        JAPAN_ONLY,
        INDIA_ONLY,

        GUILD_EDIT_TEAM,
        PARTY_EDIT_TEAM,
        DEFAULT
    }

    /// <summary>
    /// Per-hero outcome of HeroFilter. PASS removes the hero from the grid, the SELECTED variants
    /// are added to m_SelectedData in Init, and every other result is handed to HeroBall.UpdateData
    /// for display.
    /// </summary>
    public enum FilterResult
    {
        SELECTED,
        PASS,
        ADVANTURE,
        IN_TEAM,
        BINDING,
        COST_NOT_ENOUGH,
        CHANGE_MAIN,
        ADVANTURE_STANDYBY,
        NONE,
        IN_TEAM_FOR_EDIT_TEAM,
        SELECTED_FOR_EDIT_TEAM,
        IN_TEAM_FOR_PVPTEAM,
        IN_TEAM_FOR_PCTEAM,
        SELECTED_FOR_PVPTEAM,
        SELECTED_FOR_PCTEAM,

        IN_TEAM_FOR_GUILDTEAM,
        SELECTED_FOR_GUILDTEAM,
        DEFAULT,
    }


    /// <summary>
    /// Layout preset applied by the m_WndSize setter. Only ROWS_3 and ROWS_4 have layout values
    /// there, so ROWS_1 stores the value and leaves all positions as they are.
    /// </summary>
    public enum WndSize
    {
        ROWS_3,
        ROWS_4,
        ROWS_1
    }
    public static HeroSelectWnd self;

    public UILabel m_LabelTip;
    public UILabel m_LabelHeroNumTitle;
    public UILabel m_LabelHeroNum;

    public UISprite m_Bg;
    public UISprite m_HeroNumBg;
    public UISprite m_HeroSelectTitle;

    public BoxCollider m_DragContent;
    public UIDraggablePanel m_DragPanel;
    public UIGrid m_DragPanelGrid;

    /// <summary>
    /// One HeroBall per hero that survived filtering, in the order Init created them. Sort methods
    /// rename these objects rather than reorder this list.
    /// </summary>
    public List<HeroBall> m_DragMenuBtns = new List<HeroBall>();
    /// <summary>
    /// Filled by InitParam from m_uFilterID. Entries are appended, not replaced, on each InitParam
    /// call.
    /// </summary>
    public List<TELRELIN.GameData._HERODATA_> m_FilterHeroData = new List<TELRELIN.GameData._HERODATA_>();
    /// <summary>
    /// Heroes currently marked as selected. The same list instance is passed to m_ClickD and
    /// returned by GetSelectedHeroData.
    /// </summary>
    public List<DB_HERO_DATA> m_SelectedData = new List<DB_HERO_DATA>();

    public List<long> m_SelectedUID;
    public FilterType m_FilterType = FilterType.NONE;
    /// <summary>
    /// Optional hero IDs read by InitParam; when null, InitParam adds nothing.
    /// </summary>
    public List<uint> m_uFilterID;
    /// <summary>
    /// Selection limit as passed to Create. m_nLimitNum starts equal to it and Init may lower it to
    /// the number of balls shown.
    /// </summary>
    public int m_nSelectLimit;
    public int m_nLimitNum;

    private WndSize m_wndSize = WndSize.ROWS_4;

    /// <summary>
    /// Index into both m_SortDelegate and m_SortDelegateTipID, persisted under
    /// SVR_DEFINE.PPKEYS_HERO_SELECT_SORT.
    /// </summary>
    private byte m_cSortNum = 0;
    /// <summary>
    /// Next open state to apply to m_SortHeroBtnListObj. OpenOrCloseSortHeroBtnListObj returns the
    /// inverse after each switch, so the state alternates with each label click.
    /// </summary>
    private bool m_bShowSortHeroBtnListObjFlag = true;
    public GameObject m_SortHeroBtnListObj;
    public GameObject m_SortHeroByLvUpBtn;
    public GameObject m_SortHeroByRankUpBtn;
    public GameObject m_SortHeroByGetTimeBtn;
    public GameObject m_SortHeroByHpBtn;
    public GameObject m_SortHeroByAtkBtn;
    public GameObject m_SortHeroByDefBtn;
    public GameObject m_SortHeroByRaceBtn;
    public GameObject m_SortHeroByLvDownBtn;
    public GameObject m_SortHeroByRankDownBtn;
    public GameObject m_SortHeroByPicID;
    public GameObject m_SortHeroByLikePoint;
    public GameObject m_BlackBtn;

    /// <summary>
    /// Empty until Init fills it, and every path that indexes it assumes Init has already run.
    /// </summary>
    private UIEventListener.VoidDelegate[] m_SortDelegate = new UIEventListener.VoidDelegate[0];
    /// <summary>
    /// String table IDs for the sort label, parallel to m_SortDelegate. The entry at m_cSortNum is
    /// shown while the method at the same position runs, so both arrays must keep the same length
    /// and order.
    /// </summary>
    private uint[] m_SortDelegateTipID = new uint[]
    {
        1116,
        1123,
        1124,
        1165,
        1166,
        1167,
        1168,
        1170,
        1171,
        1183,
        1189,
    };

    public GameObject m_HeroNumObj;

    /// <summary>
    /// Callback receiving m_SelectedData itself after each ball click and after DeselectAll.
    /// </summary>
    public delegate void ClickDelegate(List<DB_HERO_DATA> list);
    public ClickDelegate m_ClickD;

    /// <summary>
    /// Chooses what UpdateHeroNum writes into m_LabelHeroNum, or whether it hides m_HeroNumObj
    /// instead.
    /// </summary>
    public enum HeroNumType
    {
        TYPE_A,     // x/x
        TYPE_B,     //12/x(不可选择英雄，单纯为了显示当前人数和总人数
        TYPE_C,		// x  //不显示
        TYPE_D
    }

    public HeroNumType m_HeroNumType;

    /// <summary>
    /// Cost ceiling for EDIT_TEAM and PARTY_EDIT_TEAM, refreshed by PrepareFilterParam; other
    /// filter types never read it.
    /// </summary>
    int m_nMaxCost;

    /// <summary>
    /// Setting this property also moves and resizes the background, the drag panel clip area, the
    /// count label and the drag collider. UpdateWnd assigns the property to itself to reapply the
    /// layout.
    /// </summary>
    public WndSize m_WndSize
    {
        get { return m_wndSize; }
        set
        {
            m_wndSize = value;
            switch (m_wndSize)
            {
                case WndSize.ROWS_3:
                    {
                        m_Bg.transform.localScale = new Vector3(720f, 570f, 1f);
                        m_DragPanel.transform.localPosition = new Vector3(0f, -40f, 0f);
                        // NGUI clip range takes center x, center y, width and height. The drag
                        // collider below uses the same center y of 90, with a height of 500.
                        m_DragPanel.GetComponent<UIPanel>().clipRange = new Vector4(0f, 90f, 720f, 489f);

                        m_LabelHeroNumTitle.transform.localPosition = new Vector3(-20f, -220f, -1f);
                        m_LabelHeroNum.transform.localPosition = new Vector3(45f, -220f, -1f);
                        m_HeroNumBg.transform.localPosition = new Vector3(0f, -220f, -1f);

                        m_DragContent.center = new Vector3(0f, 90f, 0f);
                        m_DragContent.size = new Vector3(720f, 500f, 0f);
                        break;
                    }
                case WndSize.ROWS_4:
                    {
                        m_Bg.transform.localScale = new Vector3(720f, 757f, 1f);
                        m_DragPanel.transform.localPosition = new Vector3(0f, -50f, 0f);
                        m_DragPanel.GetComponent<UIPanel>().clipRange = new Vector4(0f, 0f, 720f, 660f);

                        m_LabelHeroNumTitle.transform.localPosition = new Vector3(-20f, -410f, -1f);
                        m_LabelHeroNum.transform.localPosition = new Vector3(45f, -410f, -1f);
                        m_HeroNumBg.transform.localPosition = new Vector3(0f, -410f, -1f);

                        // The ROWS_4 clip range is centered at 0, so the collider center returns
                        // to zero to match.
                        m_DragContent.center = Vector3.zero;
                        m_DragContent.size = new Vector3(720f, 680f, 0f);
                        break;
                    }
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        // The sort list starts hidden. m_bShowSortHeroBtnListObjFlag starts true, so the first
        // label click opens the list.
        m_SortHeroBtnListObj.SetActive(false);

        // The like-point sort button is shown only when the SSF_FEELINGS system switch is on and
        // the player is level 20 or above. A saved m_cSortNum can still select its sort method in
        // Init either way.
        m_SortHeroByLikePoint.SetActive((GData.PlayerParams.CheckSystemSwitchFlag(TELRELIN.Network.Protocols.GameClient.GameServer.A2M_SNSwitch.SYSTEM_SWITCH_FLAG.SSF_FEELINGS) == true && GData.PlayerParams.m_SelfData.nLevel >= 20));
        UIEventListener.Get(m_LabelTip.gameObject).onClick = ClickLabelTip;

        // Each sort button handler passes its SortByDefine value as an array index, so
        // SortByDefine must line up with the order of m_SortDelegate.
        UIEventListener.Get(m_SortHeroByLvUpBtn.gameObject).onClick = ClickSortHeroByLvUpBtn;
        UIEventListener.Get(m_SortHeroByRankUpBtn.gameObject).onClick = ClickSortHeroByRankUpBtn;
        UIEventListener.Get(m_SortHeroByGetTimeBtn.gameObject).onClick = ClickSortHeroByGetTimeBtn;
        UIEventListener.Get(m_SortHeroByHpBtn.gameObject).onClick = ClickSortHeroByHpBtn;
        UIEventListener.Get(m_SortHeroByAtkBtn.gameObject).onClick = ClickSortHeroByAtkBtn;
        UIEventListener.Get(m_SortHeroByDefBtn.gameObject).onClick = ClickSortHeroByDefBtn;
        UIEventListener.Get(m_SortHeroByRaceBtn.gameObject).onClick = ClickSortHeroByRaceBtn;
        UIEventListener.Get(m_SortHeroByLvDownBtn.gameObject).onClick = ClickSortHeroByLvDownBtn;
        UIEventListener.Get(m_SortHeroByRankDownBtn.gameObject).onClick = ClickSortHeroByRankDownBtn;
        UIEventListener.Get(m_SortHeroByPicID.gameObject).onClick = ClickSortHeroByPicIDBtn;
        UIEventListener.Get(m_SortHeroByLikePoint.gameObject).onClick = ClickSortHeroByLikePointBtn;
        // The back button uses the shared BackKeys handler. ClickLabelTip passes this same object
        // to that handler after a sort button is pressed.
        UIEventListener.Get(m_BlackBtn.gameObject).onClick = BackKeys.self.PlayBack;
    }

    /// <summary>
    /// Order matters here: every field set below is read by Init, so InitParam and Init run last.
    /// </summary>
    public static HeroSelectWnd Create(Transform parentTrans, Vector3 localPos, WndSize wndSize, int nSelectLimit, HeroNumType heroNumType, ClickDelegate clickD, FilterType filterType)
    {
        HeroSelectWnd wnd = GData.dataLoadManager.LoadObject("HeroSelectWnd", "ResGUI/CommonWnd/").GetComponent<HeroSelectWnd>();
        NGUITools.SetActive(wnd.gameObject, true);
        wnd.transform.parent = parentTrans;
        wnd.transform.localPosition = localPos;
        // Assigning through the property applies the size-specific layout immediately.
        wnd.m_WndSize = wndSize;
        wnd.m_nSelectLimit = nSelectLimit;
        // m_nLimitNum is the working limit that Init may shrink, while m_nSelectLimit keeps the
        // value passed in.
        wnd.m_nLimitNum = nSelectLimit;
        wnd.m_ClickD = clickD;
        wnd.m_HeroNumType = heroNumType;
        wnd.m_FilterType = filterType;
        // The country check picks the title sprite and its atlas. Every branch sets the count
        // label scale, which is 36 by 36 except for JP, which uses 28 by 36.
        if (GData.CheckCountry_CH())
        {
            /* 中文 */
            wnd.m_HeroSelectTitle.LoadAndSetIconExbyAtlas("herolist_ch", "uiWordForCH");

			wnd.m_LabelHeroNum.gameObject.transform.localScale = new Vector3(36,36, 1f);
        }
		else if(GData.CheckCountry_TI())
		{
			wnd.m_HeroSelectTitle.LoadAndSetIconExbyAtlas("herolist_ti", "uiWordForTI");
			
			wnd.m_LabelHeroNum.gameObject.transform.localScale = new Vector3(36,36, 1f);
		}
        else if (GData.CheckCountry_JP())
        {
            /* 日服 */
            wnd.m_HeroSelectTitle.LoadAndSetIconExbyAtlas("herolist_JP", "uiWordForJP");
            wnd.m_LabelHeroNum.gameObject.transform.localScale = new Vector3(28, 36, 1f);
        }
        else
        {
            wnd.m_HeroSelectTitle.LoadAndSetIconExbyAtlas("text_hero_list", "ui01");
			wnd.m_LabelHeroNum.gameObject.transform.localScale = new Vector3(36,36, 1f);
        }
        wnd.InitParam();
        wnd.Init();
        return wnd;
    }

    /// <summary>
    /// Clears the selection and resolves each ID in m_uFilterID to its _HERODATA_ record through
    /// the _GAMEDATA_ table, skipping IDs that have no record.
    /// </summary>
    private void InitParam()
    {
        m_SelectedData.Clear();

        if (m_uFilterID != null)
        {
            foreach (uint xid in m_uFilterID)
            {
                TELRELIN.GameData._HERODATA_ data = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData( xid );
                if (data != null)
                {
                    m_FilterHeroData.Add(data);
                }
            }
        }
    }

    /// <summary>
    /// Coroutine that rebuilds the grid. It destroys the existing balls, reapplies the layout,
    /// clears state, then waits for the end of the frame before calling Init.
    /// </summary>
    public IEnumerator UpdateWnd()
    {
        foreach (var heroBtn in m_DragMenuBtns)
        {
            if (heroBtn != null)
            {
                GameObject.Destroy(heroBtn.gameObject);
            }
        }
        // Self-assignment re-runs the m_WndSize setter so the layout values are reapplied.
        m_WndSize = m_WndSize;
        m_DragMenuBtns.Clear();
        m_SelectedData.Clear();
        // Object.Destroy is deferred until later in the frame. Waiting keeps the old balls from
        // still sitting under the grid when Init adds new ones and repositions.
        yield return new WaitForEndOfFrame();
        Init();
    }

    /// <summary>
    /// Builds the grid from scratch. It prepares filter state, instantiates one ball per hero that
    /// HeroFilter does not PASS, preselects SELECTED results, applies the saved sort, clamps the
    /// limit and refreshes the count. If no ball results, it sends note 1134 through MainTask and
    /// destroys the window.
    /// </summary>
    public void Init()
    {
        m_SelectedData.Clear();
        m_DragPanelGrid.SetStartValue(true);
        // With sorted on, Reposition orders the grid's children by name, which every SortBy method
        // depends on.
        m_DragPanelGrid.sorted = true;
        // Must run before HeroFilter so the team UIDs and cost limit it reads are current.
        PrepareFilterParam();
        // A single loaded HeroBall acts as the template for Instantiate and is destroyed once all
        // balls exist.
        HeroBall replaceHeroBall = GData.dataLoadManager.LoadObject("HeroBall", "ResGUI/HeroWnd/").GetComponent<HeroBall>();
        replaceHeroBall.transform.parent = transform;
        SortedList<Int64, DB_HERO_DATA> playerHeroes = new SortedList<Int64, DB_HERO_DATA>();
        // When this NewHandWnd condition holds (the group at index 1 is 39 and NHF_4309 is not yet
        // set), playerHeroes stays empty. No balls are then made, and the empty-grid branch at the
        // end removes the window.
        if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group != null && GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.NHF_4309) == false && NewHandWnd.m_Self.m_Group[1].uGroup == 39)
        {
        }
        else
        {
            playerHeroes = GData.PlayerParams.m_HeroDatas;
        }
        // ToArray takes a snapshot of the SortedList values, in ascending lUniqID order.
        foreach (var item in playerHeroes.Values.ToArray())
        {
            var result = HeroFilter(item);
            // PASS means the hero is not shown at all for this filter type.
            if (result == FilterResult.PASS)
            {
                continue;
            }
            HeroBall heroBall = GameObject.Instantiate(replaceHeroBall.gameObject).GetComponent<HeroBall>();
            heroBall.gameObject.SetActive(true);
            heroBall.transform.parent = m_DragPanelGrid.transform;
            heroBall.transform.localPosition = new Vector3(0, 0, -5);
            heroBall.UpdateData(item, false, result, m_FilterType);
            // UIDragPanelContents lets drags that start on the ball scroll m_DragPanel.
            heroBall.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = m_DragPanel;
            heroBall.m_ClickEvt = ClickHeroBallBtn;

            // Heroes the filter reports as already chosen start in m_SelectedData, so the count
            // label reflects them from the first UpdateHeroNum.
            if (result == FilterResult.SELECTED || result == FilterResult.SELECTED_FOR_EDIT_TEAM
                || result == FilterResult.SELECTED_FOR_PVPTEAM || result == FilterResult.SELECTED_FOR_PCTEAM
                || result == FilterResult.SELECTED_FOR_GUILDTEAM
                )
            {
                m_SelectedData.Add(item);
            }


            // A touch box is placed on specific heroes, depending on the NewHandWnd group at its
            // current play index. Group 38 marks XIDs 1001 to 1003, and groups 41 and 42 mark
            // heroes whose table cost is 0.
            if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndex].uGroup == 38 && (item.uXID == 1003 || item.uXID == 1001 || item.uXID == 1002))
            {
                NewHandWnd.AddTouchBox(heroBall.transform, new Vector3(-55f, 75f, -100f), new Vector3(150f, 150f, 1f));
            }
            else if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndex].uGroup == 41 && TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(item.uXID).uCost == 0)
            {
                NewHandWnd.AddTouchBox(heroBall.transform, new Vector3(-55f, 75f, -100f), new Vector3(150f, 150f, 1f));
            }
            else if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndex].uGroup == 42 && TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(item.uXID).uCost == 0)
            {
                NewHandWnd.AddTouchBox(heroBall.transform, new Vector3(-55f, 75f, -100f), new Vector3(150f, 150f, 1f));
            }
            m_DragMenuBtns.Add(heroBall);
        }
        // Lays out the new balls once; the sort applied below renames them and repositions again.
        m_DragPanelGrid.Reposition();
        m_DragPanel.GetComponent<UIPanel>().Refresh();

        // The stored sort index is read as a byte. Any NewHandWnd instance forces index 0, and
        // values past the delegate array are also reset to 0 below.
        m_cSortNum = (byte)PlayerPrefs.GetInt(SVR_DEFINE.PPKEYS_HERO_SELECT_SORT, 0);
        if (NewHandWnd.m_Self != null)
        {
            m_cSortNum = 0;
        }
        // Order here must match m_SortDelegateTipID and the SortByDefine values used by the sort
        // buttons.
        m_SortDelegate = new UIEventListener.VoidDelegate[]
        {
            SortByLevelUp,
            SortByRankUp,
            SortByTheNewst,
            SortByLife,
            SortByAttack,
            SortByDefence,
            SortByAttrib,

            SortByLevelDown,
            SortByRankDown,
            SortByByPicID,
            SortByByLikePoint,
        };
        if (m_cSortNum >= m_SortDelegate.Length)
        {
            m_cSortNum = 0;
        }
        m_LabelTip.text = _STRINGDATA_.GetString(m_SortDelegateTipID[m_cSortNum]);
        // The sort methods ignore their argument, so null is passed.
        m_SortDelegate[m_cSortNum](null);
        // Writes back the index actually used, so a clamped or forced value replaces the stored
        // one.
        PlayerPrefs.SetInt(SVR_DEFINE.PPKEYS_HERO_SELECT_SORT, m_cSortNum);
        // The limit shrinks to the number of balls shown: a limit of 5 with 3 balls gives 3, so
        // TYPE_A shows 0/3. Only Create sets this from m_nSelectLimit, so later Init calls never
        // raise it again.
        m_nLimitNum = m_DragMenuBtns.Count < m_nLimitNum ? m_DragMenuBtns.Count : m_nLimitNum;
        UpdateHeroNum();
        GameObject.Destroy(replaceHeroBall.gameObject);
        // An empty grid posts note 1134 and removes the window immediately. Create still returns
        // the destroyed window in this case.
        if (m_DragMenuBtns.Count == 0)
        {
            MainTask.m_MainTask.SendNote(1134, null);
            DestroyWnd();
        }
    }

    /// <summary>
    /// Caller's team as hero UIDs. HeroFilter compares a UID's list index against the caller's
    /// current slot number.
    /// </summary>
    private List<long> m_TeamHeroUIDs = new List<long>();
    /// <summary>
    /// Caches the caller's team UIDs and cost limit before filtering. If the caller window is
    /// absent, it returns early and the previous m_TeamHeroUIDs is kept.
    /// </summary>
    private void PrepareFilterParam()
    {
        // m_nMaxCost is refreshed only for EDIT_TEAM and PARTY_EDIT_TEAM, the two cases whose
        // HeroFilter branch checks cost. Types without a case here change nothing.
        switch (m_FilterType)
        {
            case FilterType.EDIT_TEAM:
                if (GeneralWnd<EditTeamWnd>.m_Self == null) return;
                m_TeamHeroUIDs = GeneralWnd<EditTeamWnd>.m_Self.GetSelectedHeroUID();
                m_nMaxCost = GData.PlayerParams.GetCostLimit();
                break;
            case FilterType.PVP_EDIT_TEAM:
                if (GeneralWnd<PvPWnd>.m_Self == null) { return; }
                m_TeamHeroUIDs = GeneralWnd<PvPWnd>.m_Self.GetSelectedHeroUID();
                break;
            case FilterType.PC_EDIT_TEAM:
                if (GeneralWnd<PointCollectionWnd>.m_Self == null) { return; }
                m_TeamHeroUIDs = GeneralWnd<PointCollectionWnd>.m_Self.GetSelectedHeroUID();
                break;
            // The attribute and group filters share GuildMissionWnd's team with GUILD_EDIT_TEAM.
            case FilterType.R_ONLY:
            case FilterType.G_ONLY:
            case FilterType.B_ONLY:
            case FilterType.CHINA_ONLY:
            case FilterType.JAPAN_ONLY:
            case FilterType.INDIA_ONLY:
            case FilterType.GUILD_EDIT_TEAM:
                if (GeneralWnd<GuildMissionWnd>.m_Self == null) { return; }
                m_TeamHeroUIDs = GeneralWnd<GuildMissionWnd>.m_Self.GetSelectedHeroUID();
                break;
            case FilterType.PARTY_EDIT_TEAM:
                if (GeneralWnd<PartyWnd>.m_Self == null) return;
                m_TeamHeroUIDs = GeneralWnd<PartyWnd>.m_Self.m_PartyObj.GetSelectedHeroUID();
                m_nMaxCost = GData.PlayerParams.GetCostLimit();
                break;
        }
    }

    /// <summary>
    /// Classifies one hero for the current m_FilterType by querying the matching caller window.
    /// Checks run in a fixed order and the first match wins, so earlier exclusions take precedence
    /// over later statuses. A null hero yields PASS, and for most types a missing caller window
    /// does too.
    /// </summary>
    private FilterResult HeroFilter(DB_HERO_DATA heroDBData)
    {
        if (null == heroDBData)
        {
            return FilterResult.PASS;
        }
        switch (m_FilterType)
        {
            // EXPLODE hides main, PvP-team, undeletable, locked, adventuring and party heroes
            // outright. Only the hero ExplodeWnd already holds comes back SELECTED.
            case FilterType.EXPLODE:
                if (GeneralWnd<ExplodeWnd>.m_Self == null) { return FilterResult.PASS; }
                if (heroDBData.IsMainHero()) { return FilterResult.PASS; }
                if (heroDBData.IsPvPTeam()) { return FilterResult.PASS; }
                if (_HERODATA_.CanDelete(heroDBData.uXID) == false) { return FilterResult.PASS; }
                if (heroDBData.IsLock()) { return FilterResult.PASS; }
                if ((heroDBData.uFlag & (uint)TAG.ADVANTURE) != 0) { return FilterResult.PASS; }
                DB_PARTY[] parties = GData.PlayerParams.m_Party.ToArray();
                // A hero in any of the six slots of any party is excluded.
                foreach (DB_PARTY party in parties)
                {
                    if (party.lMain1 == heroDBData.lUniqID
                     || party.lMain2 == heroDBData.lUniqID
                     || party.lMain3 == heroDBData.lUniqID
                     || party.lMain4 == heroDBData.lUniqID
                     || party.lSub1 == heroDBData.lUniqID
                     || party.lSub2 == heroDBData.lUniqID)
                    {
                        return FilterResult.PASS;
                    }
                }
                DB_HERO_DATA explode = GeneralWnd<ExplodeWnd>.m_Self.GetExplodeHeroData();
                if (null != explode && explode.lUniqID == heroDBData.lUniqID)
                {
                    return FilterResult.SELECTED;
                }
                return FilterResult.NONE;
            case FilterType.RANKUP:
                if (GeneralWnd<HeroRankUpWnd>.m_Self == null) { return FilterResult.PASS; }
                // Heroes whose table data has uRankUp of 0 are hidden.
                ProtoHero protoHero = new ProtoHero(heroDBData);
                if (null == protoHero || null == protoHero.XmlData || protoHero.XmlData.uRankUp == 0) { return FilterResult.PASS; }
                DB_HERO_DATA rankup = GeneralWnd<HeroRankUpWnd>.m_Self.GetRankUpHeroData();
                if (null != rankup && rankup.lUniqID == heroDBData.lUniqID)
                {
                    return FilterResult.SELECTED;
                }
                return FilterResult.NONE;
            // Unlike EXPLODE, MELTING_POT keeps some blocked heroes visible with a status: locked
            // gives BINDING, adventuring gives ADVANTURE, and party members give IN_TEAM. The lock
            // check comes before CanDelete, so a locked hero shows as BINDING even when it could
            // not be deleted.
            case FilterType.MELTING_POT:
                if (MainScreen.self.m_MeltingPotWnd == null) { return FilterResult.PASS; }
                if (heroDBData.IsMainHero()) { return FilterResult.PASS; }
                if (heroDBData.IsPvPTeam()) { return FilterResult.PASS; }
                if (heroDBData.IsLock()) { return FilterResult.BINDING; }
                if (_HERODATA_.CanDelete(heroDBData.uXID) == false) { return FilterResult.PASS; }
                // The hero currently open in HeroLevelUpWnd is hidden; the comparison is by
                // reference.
                if (null != GeneralWnd<HeroLevelUpWnd>.m_Self && GeneralWnd<HeroLevelUpWnd>.m_Self.m_HeroDBData == heroDBData) { return FilterResult.PASS; }
                if (_HERODATA_.CanEat(heroDBData.uXID) == false) { return FilterResult.PASS; }
                if ((heroDBData.uFlag & (uint)TAG.ADVANTURE) != 0) { return FilterResult.ADVANTURE; }
                DB_PARTY[] meltingPotParties = GData.PlayerParams.m_Party.ToArray();
                foreach (DB_PARTY party in meltingPotParties)
                {
                    if (party.lMain1 == heroDBData.lUniqID
                     || party.lMain2 == heroDBData.lUniqID
                     || party.lMain3 == heroDBData.lUniqID
                     || party.lMain4 == heroDBData.lUniqID
                     || party.lSub1 == heroDBData.lUniqID
                     || party.lSub2 == heroDBData.lUniqID)
                    {
                        return FilterResult.IN_TEAM;
                    }
                }
                // Heroes already picked in the melting pot window, matched by lUniqID, show as
                // SELECTED.
                List<DB_HERO_DATA> m_meltingSelect = MainScreen.self.m_MeltingPotWnd.GetSelectHero();
                if (null != m_meltingSelect && null != m_meltingSelect.Find((DB_HERO_DATA r) => { return r.lUniqID == heroDBData.lUniqID; }))
                {
                    return FilterResult.SELECTED;
                }
                return FilterResult.NONE;
            // Adventure status is checked first, so a hero already adventuring shows ADVANTURE
            // even if it is the target. Without m_AdvantureWnd, every other hero falls through to
            // NONE.
            case FilterType.ADVANTURE:
                if (heroDBData.IsAdvanture())
                {
                    return FilterResult.ADVANTURE;
                }
                if (MainScreen.self.m_AdvantureWnd != null)
                {
                    if (MainScreen.self.m_AdvantureWnd.m_Target != null && MainScreen.self.m_AdvantureWnd.m_Target.m_HeroDBData != null && MainScreen.self.m_AdvantureWnd.m_Target.m_HeroDBData.lUniqID == heroDBData.lUniqID)
                    {
                        return FilterResult.SELECTED;
                    }
                    if (MainScreen.self.m_AdvantureWnd.bSelectHero(heroDBData.lUniqID))
                    {
                        return FilterResult.ADVANTURE_STANDYBY;
                    }
                }
                return FilterResult.NONE;
            // Team slot logic: a hero found in m_TeamHeroUIDs at an index other than the slot
            // being edited is IN_TEAM_FOR_EDIT_TEAM, and at that slot it is
            // SELECTED_FOR_EDIT_TEAM. Team members return before the cost check.
            case FilterType.EDIT_TEAM:
                if (GeneralWnd<EditTeamWnd>.m_Self == null || _HERODATA_.CanInTeam(heroDBData.uXID) == false) { return FilterResult.PASS; }
                int posNum = GeneralWnd<EditTeamWnd>.m_Self.GetPosNum();
                if (null != m_TeamHeroUIDs)
                {
                    int index = m_TeamHeroUIDs.IndexOf(heroDBData.lUniqID);
                    if (index != -1)
                    {
                        if (index != posNum)
                        {
                            return FilterResult.IN_TEAM_FOR_EDIT_TEAM;
                        }
                        else
                        {
                            return FilterResult.SELECTED_FOR_EDIT_TEAM;
                        }
                    }
                }
                _HERODATA_ data = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(heroDBData.uXID);
                if (null == data)
                {
                    return FilterResult.PASS;
                }
                _HERODATA_ heroData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(GeneralWnd<EditTeamWnd>.m_Self.m_EditTemObjs[posNum].GetHeroXID());
                // Cost of the team with the slot's current hero removed. With team cost 40, slot
                // hero cost 8 and limit 45, a candidate of cost 12 gives 32 + 12 = 44 and stays
                // NONE, while one of cost 14 gives 46 and is COST_NOT_ENOUGH. A slot whose XID has
                // no table record subtracts 0.
                int currentCost = GeneralWnd<EditTeamWnd>.m_Self.GetNowCost() - (int)(heroData != null ? heroData.uCost : 0);
                // The sum is taken in long, and m_nMaxCost comes from PrepareFilterParam.
                if (currentCost + (long)data.uCost > m_nMaxCost)
                {
                    return FilterResult.COST_NOT_ENOUGH;
                }
                return FilterResult.NONE;
            // Same rules as EDIT_TEAM, with the slot, the slot hero and the current cost read from
            // PartyWnd and its m_PartyObj.
            case FilterType.PARTY_EDIT_TEAM:
                if (GeneralWnd<PartyWnd>.m_Self == null || _HERODATA_.CanInTeam(heroDBData.uXID) == false) { return FilterResult.PASS; }
                int team_pos = GeneralWnd<PartyWnd>.m_Self.m_PartyObj.GetPosNum();
                if (null != m_TeamHeroUIDs)
                {
                    int index = m_TeamHeroUIDs.IndexOf(heroDBData.lUniqID);
                    if (index != -1)
                    {
                        if (index != team_pos)
                        {
                            return FilterResult.IN_TEAM_FOR_EDIT_TEAM;
                        }
                        else
                        {
                            return FilterResult.SELECTED_FOR_EDIT_TEAM;
                        }
                    }
                }
                _HERODATA_ partyCandidateData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(heroDBData.uXID);
                if (null == partyCandidateData) { return FilterResult.PASS; }
                _HERODATA_ partySlotHeroData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(GeneralWnd<PartyWnd>.m_Self.m_PartyObj.m_PartyHeroObjs[team_pos].GetHeroXID());
                int partyCurrentCost = GeneralWnd<PartyWnd>.m_Self.GetNowCost() - (int)(partySlotHeroData != null ? partySlotHeroData.uCost : 0);
                if (partyCurrentCost + (long)partyCandidateData.uCost > m_nMaxCost)
                {
                    return FilterResult.COST_NOT_ENOUGH;
                }
                return FilterResult.NONE;
            // CHANGE_MAIN hides the current main hero and heroes that cannot join a team. Every
            // other hero breaks out to the final NONE.
            case FilterType.CHANGE_MAIN:
                if (heroDBData.IsMainHero() || _HERODATA_.CanInTeam(heroDBData.uXID) == false) { return FilterResult.PASS; }
                break;
            // SELL follows MELTING_POT step for step, except that CanSell replaces CanEat. It
            // reads its window and current selection from m_MeltingPotWnd.
            case FilterType.SELL:
                if (MainScreen.self.m_MeltingPotWnd == null) { return FilterResult.PASS; }
                if (heroDBData.IsMainHero()) { return FilterResult.PASS; }
                if (heroDBData.IsPvPTeam()) { return FilterResult.PASS; }
                if (heroDBData.IsLock()) { return FilterResult.BINDING; }
                if (_HERODATA_.CanDelete(heroDBData.uXID) == false) { return FilterResult.PASS; }
                if (null != GeneralWnd<HeroLevelUpWnd>.m_Self && GeneralWnd<HeroLevelUpWnd>.m_Self.m_HeroDBData == heroDBData) { return FilterResult.PASS; }
                if (_HERODATA_.CanSell(heroDBData.uXID) == false) { return FilterResult.PASS; }
                if ((heroDBData.uFlag & (uint)TAG.ADVANTURE) != 0) { return FilterResult.ADVANTURE; }
                DB_PARTY[] sell_parties = GData.PlayerParams.m_Party.ToArray();
                foreach (var item in sell_parties)
                {
                    if (item.lMain1 == heroDBData.lUniqID
                     || item.lMain2 == heroDBData.lUniqID
                     || item.lMain3 == heroDBData.lUniqID
                     || item.lMain4 == heroDBData.lUniqID
                     || item.lSub1 == heroDBData.lUniqID
                     || item.lSub2 == heroDBData.lUniqID)
                    {
                        return FilterResult.IN_TEAM;
                    }
                }
                List<DB_HERO_DATA> m_sellHeroData = MainScreen.self.m_MeltingPotWnd.GetSelectHero();
                if (null != m_sellHeroData && null != m_sellHeroData.Find((DB_HERO_DATA r) => { return r.lUniqID == heroDBData.lUniqID; }))
                {
                    return FilterResult.SELECTED;
                }
                return FilterResult.NONE;
            // PvP and PC teams have no cost check, so any hero outside the team that can join a
            // team is NONE.
            case FilterType.PVP_EDIT_TEAM:
                if (GeneralWnd<PvPWnd>.m_Self == null || _HERODATA_.CanInTeam(heroDBData.uXID) == false) { return FilterResult.PASS; }
                int pvpPosNum = GeneralWnd<PvPWnd>.m_Self.GetPosNum();
                if (null != m_TeamHeroUIDs)
                {
                    int index = m_TeamHeroUIDs.IndexOf(heroDBData.lUniqID);
                    if (index != -1)
                    {
                        if (index != pvpPosNum)
                        {
                            return FilterResult.IN_TEAM_FOR_PVPTEAM;
                        }
                        else
                        {
                            return FilterResult.SELECTED_FOR_PVPTEAM;
                        }
                    }
                }
                return FilterResult.NONE;
            case FilterType.PC_EDIT_TEAM:
                if (GeneralWnd<PointCollectionWnd>.m_Self == null || _HERODATA_.CanInTeam(heroDBData.uXID) == false) { return FilterResult.PASS; }
                int pcPosNum = GeneralWnd<PointCollectionWnd>.m_Self.GetPosNum();
                if (null != m_TeamHeroUIDs)
                {
                    int index = m_TeamHeroUIDs.IndexOf(heroDBData.lUniqID);
                    if (index != -1)
                    {
                        if (index != pcPosNum)
                        {
                            return FilterResult.IN_TEAM_FOR_PCTEAM;
                        }
                        else
                        {
                            return FilterResult.SELECTED_FOR_PCTEAM;
                        }
                    }
                }
                return FilterResult.NONE;
            // The R, G and B filters keep only heroes whose table cAttrib equals ATTACK, DEFENCE
            // or MAGIC respectively. They then apply the guild slot logic shared with
            // GUILD_EDIT_TEAM.
            case FilterType.R_ONLY:

                _HERODATA_ r_heroData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(heroDBData.uXID);
                if (GeneralWnd<GuildMissionWnd>.m_Self == null || _HERODATA_.CanInTeam(heroDBData.uXID) == false) { return FilterResult.PASS; }
                if (r_heroData.cAttrib != (byte)_HERODATA_.JOBBING_ATTRIBUTE.ATTACK) { return FilterResult.PASS; }

                int r_posNum = GeneralWnd<GuildMissionWnd>.m_Self.GetPosNum();
                if (null != m_TeamHeroUIDs)
                {
                    int index = m_TeamHeroUIDs.IndexOf(heroDBData.lUniqID);
                    if (index != -1)
                    {
                        if (index != r_posNum)
                        {
                            return FilterResult.IN_TEAM_FOR_GUILDTEAM;
                        }
                        else
                        {
                            return FilterResult.SELECTED_FOR_GUILDTEAM;
                        }
                    }
                }
                return FilterResult.NONE;
            case FilterType.G_ONLY:

                _HERODATA_ g_heroData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(heroDBData.uXID);
                if (GeneralWnd<GuildMissionWnd>.m_Self == null || _HERODATA_.CanInTeam(heroDBData.uXID) == false) { return FilterResult.PASS; }
                if (g_heroData.cAttrib != (byte)_HERODATA_.JOBBING_ATTRIBUTE.DEFENCE) { return FilterResult.PASS; }

                int g_posNum = GeneralWnd<GuildMissionWnd>.m_Self.GetPosNum();
                if (null != m_TeamHeroUIDs)
                {
                    int index = m_TeamHeroUIDs.IndexOf(heroDBData.lUniqID);
                    if (index != -1)
                    {
                        if (index != g_posNum)
                        {
                            return FilterResult.IN_TEAM_FOR_GUILDTEAM;
                        }
                        else
                        {
                            return FilterResult.SELECTED_FOR_GUILDTEAM;
                        }
                    }
                }
                return FilterResult.NONE;
            case FilterType.B_ONLY:

                _HERODATA_ b_heroData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(heroDBData.uXID);
                if (GeneralWnd<GuildMissionWnd>.m_Self == null || _HERODATA_.CanInTeam(heroDBData.uXID) == false) { return FilterResult.PASS; }
                if (b_heroData.cAttrib != (byte)_HERODATA_.JOBBING_ATTRIBUTE.MAGIC) { return FilterResult.PASS; }

                int b_posNum = GeneralWnd<GuildMissionWnd>.m_Self.GetPosNum();
                if (null != m_TeamHeroUIDs)
                {
                    int index = m_TeamHeroUIDs.IndexOf(heroDBData.lUniqID);
                    if (index != -1)
                    {
                        if (index != b_posNum)
                        {
                            return FilterResult.IN_TEAM_FOR_GUILDTEAM;
                        }
                        else
                        {
                            return FilterResult.SELECTED_FOR_GUILDTEAM;
                        }
                    }
                }
                return FilterResult.NONE;
            // The CHINA, JAPAN and INDIA filters look up the hero group record by the hero's
            // uPicid. They keep heroes whose cGroup is 3, 2 and 1 respectively.
            case FilterType.CHINA_ONLY:

                _HERODATA_ c_heroData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(heroDBData.uXID);
                _HEROGROUPDATA_ c_heroGroupData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HEROGROUPDATA_>.GetData(c_heroData.uPicid);
                if (GeneralWnd<GuildMissionWnd>.m_Self == null || _HERODATA_.CanInTeam(heroDBData.uXID) == false) { return FilterResult.PASS; }
                if (c_heroGroupData.cGroup != 3) { return FilterResult.PASS; }

                int c_posNum = GeneralWnd<GuildMissionWnd>.m_Self.GetPosNum();
                if (null != m_TeamHeroUIDs)
                {
                    int index = m_TeamHeroUIDs.IndexOf(heroDBData.lUniqID);
                    if (index != -1)
                    {
                        if (index != c_posNum)
                        {
                            return FilterResult.IN_TEAM_FOR_GUILDTEAM;
                        }
                        else
                        {
                            return FilterResult.SELECTED_FOR_GUILDTEAM;
                        }
                    }
                }
                return FilterResult.NONE;
            case FilterType.JAPAN_ONLY:
                _HERODATA_ j_heroData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(heroDBData.uXID);
                _HEROGROUPDATA_ j_heroGroupData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HEROGROUPDATA_>.GetData(j_heroData.uPicid);
                if (GeneralWnd<GuildMissionWnd>.m_Self == null || _HERODATA_.CanInTeam(heroDBData.uXID) == false) { return FilterResult.PASS; }
                if (j_heroGroupData.cGroup != 2) { return FilterResult.PASS; }

                int j_posNum = GeneralWnd<GuildMissionWnd>.m_Self.GetPosNum();
                if (null != m_TeamHeroUIDs)
                {
                    int index = m_TeamHeroUIDs.IndexOf(heroDBData.lUniqID);
                    if (index != -1)
                    {
                        if (index != j_posNum)
                        {
                            return FilterResult.IN_TEAM_FOR_GUILDTEAM;
                        }
                        else
                        {
                            return FilterResult.SELECTED_FOR_GUILDTEAM;
                        }
                    }
                }
                return FilterResult.NONE;
            case FilterType.INDIA_ONLY:
                _HERODATA_ d_heroData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(heroDBData.uXID);
                _HEROGROUPDATA_ d_heroGroupData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HEROGROUPDATA_>.GetData(d_heroData.uPicid);
                if (GeneralWnd<GuildMissionWnd>.m_Self == null || _HERODATA_.CanInTeam(heroDBData.uXID) == false) { return FilterResult.PASS; }
                if (d_heroGroupData.cGroup != 1) { return FilterResult.PASS; }

                int d_posNum = GeneralWnd<GuildMissionWnd>.m_Self.GetPosNum();
                if (null != m_TeamHeroUIDs)
                {
                    int index = m_TeamHeroUIDs.IndexOf(heroDBData.lUniqID);
                    if (index != -1)
                    {
                        if (index != d_posNum)
                        {
                            return FilterResult.IN_TEAM_FOR_GUILDTEAM;
                        }
                        else
                        {
                            return FilterResult.SELECTED_FOR_GUILDTEAM;
                        }
                    }
                }
                return FilterResult.NONE;
            // Plain guild team editing, with no attribute or group restriction and no cost check.
            case FilterType.GUILD_EDIT_TEAM:
                if (GeneralWnd<GuildMissionWnd>.m_Self == null || _HERODATA_.CanInTeam(heroDBData.uXID) == false) { return FilterResult.PASS; }
                int guild_posNum = GeneralWnd<GuildMissionWnd>.m_Self.GetPosNum();
                if (null != m_TeamHeroUIDs)
                {
                    int index = m_TeamHeroUIDs.IndexOf(heroDBData.lUniqID);
                    if (index != -1)
                    {
                        if (index != guild_posNum)
                        {
                            return FilterResult.IN_TEAM_FOR_GUILDTEAM;
                        }
                        else
                        {
                            return FilterResult.SELECTED_FOR_GUILDTEAM;
                        }
                    }
                }
                return FilterResult.NONE;
        }
        // Reached by CHANGE_MAIN and by filter types without a case, such as NONE and DEFAULT.
        return FilterResult.NONE;
    }

    /// <summary>
    /// Click handler attached to every ball through m_ClickEvt. The clicked object is a child of
    /// the ball, so the HeroBall is read from its parent.
    /// </summary>
    private void ClickHeroBallBtn(GameObject go)
    {
        // Get select HeroBall components
        HeroBall ballObj = go.transform.parent.GetComponent<HeroBall>();
        if (ballObj == null) { return; }

        // Check if this is the only one
        bool bIsSingle = false;
        // With a limit of 1, any existing selection is cleared and all balls are unmarked before
        // the click is handled. If the clicked ball was the selected one, bIsSingle stops it from
        // being reselected. Clicking it again therefore deselects it, while clicking another hero
        // moves the selection.
        if (m_nLimitNum == 1 && m_SelectedData.Count > 0)
        {
            m_SelectedData.Clear();

            foreach (var heroBtn in m_DragMenuBtns)
            {
                if (heroBtn.m_bSelect && (heroBtn.m_HeroDBData).lUniqID == (ballObj.m_HeroDBData).lUniqID)
                {
                    bIsSingle = true;		// Don't De-select then.
                }
                heroBtn.ChangeSelectType(false);
            }
        }

        // Not switch hero in case it exceed max num
        if (ballObj.m_bSelect == false && m_SelectedData.Count >= m_nLimitNum)
        {
            // An unselected ball is refused once the count reaches m_nLimitNum. With a limit of 1,
            // the clearing above has already emptied the list, so switching is not blocked.
            return;
        }

        // De-select or select a hero
        if (m_SelectedData.Contains(ballObj.m_HeroDBData) == false)
        {
            if (bIsSingle == false)
            {
                ballObj.ChangeSelectType(true);
                m_SelectedData.Add(ballObj.m_HeroDBData);
            }
        }
        else
        {
            ballObj.ChangeSelectType(false);
            // Removal matches by lUniqID, while the Contains check above compares DB_HERO_DATA
            // references.
            m_SelectedData.RemoveAll(p => { return p.lUniqID == ballObj.m_HeroDBData.lUniqID; });
        }

        // The count label and the callback both see the updated list, and m_ClickD receives the
        // live m_SelectedData.
        UpdateHeroNum();
        if (null != m_ClickD)
        {
            m_ClickD(m_SelectedData);
        }
    }

    public void ClickLabelTip(GameObject go)
    {
        // The label click toggles the sort list, and the stored flag flips after each call.
        m_bShowSortHeroBtnListObjFlag = OpenOrCloseSortHeroBtnListObj(m_bShowSortHeroBtnListObjFlag);
    }
    private void ClickSortHeroByLvUpBtn(GameObject go)
    {
        // Each sort button applies its sort and then, through exchangeFlag, calls
        // BackKeys.self.PlayBack instead of toggling the list here.
        ClickLabelTip((byte)SortByDefine.LevelUp, true, true);
    }
    private void ClickSortHeroByRankUpBtn(GameObject go)
    {
        ClickLabelTip((byte)SortByDefine.RankUp, true, true);
    }
    private void ClickSortHeroByGetTimeBtn(GameObject go)
    {
        ClickLabelTip((byte)SortByDefine.TheNewst, true, true);
    }
    private void ClickSortHeroByHpBtn(GameObject go)
    {
        ClickLabelTip((byte)SortByDefine.Life, true, true);
    }
    private void ClickSortHeroByAtkBtn(GameObject go)
    {
        ClickLabelTip((byte)SortByDefine.Attack, true, true);
    }
    private void ClickSortHeroByDefBtn(GameObject go)
    {
        ClickLabelTip((byte)SortByDefine.Defence, true, true);
    }
    private void ClickSortHeroByRaceBtn(GameObject go)
    {
        ClickLabelTip((byte)SortByDefine.Attrib, true, true);
    }
    private void ClickSortHeroByLvDownBtn(GameObject go)
    {
        ClickLabelTip((byte)SortByDefine.LevelDown, true, true);
    }
    private void ClickSortHeroByRankDownBtn(GameObject go)
    {
        ClickLabelTip((byte)SortByDefine.RankDown, true, true);
    }
    private void ClickSortHeroByPicIDBtn(GameObject go)
    {
        ClickLabelTip((byte)SortByDefine.PicID, true, true);
    }
    private void ClickSortHeroByLikePointBtn(GameObject go)
    {
        ClickLabelTip((byte)SortByDefine.LikePoint, true, true);
    }
    /// <summary>
    /// Applies the sort at index cSortNum. The label text and the sort method come from the two
    /// parallel arrays, an out-of-range index falls back to 0, and the choice is saved to
    /// PlayerPrefs. exchangeFlag routes to the back handler; otherwise the list is toggled only
    /// when switchFlag is true.
    /// </summary>
    private void ClickLabelTip(byte cSortNum, bool switchFlag = true, bool exchangeFlag = false)
    {
        // Returns without change only when the current index is already 255.
        if (m_cSortNum >= byte.MaxValue)
        {
            return;
        }
        m_cSortNum = cSortNum;
        if (m_cSortNum >= m_SortDelegate.Length)
        {
            m_cSortNum = 0;
        }
        m_LabelTip.text = _STRINGDATA_.GetString(m_SortDelegateTipID[m_cSortNum]);
        m_SortDelegate[m_cSortNum](null);
        PlayerPrefs.SetInt(SVR_DEFINE.PPKEYS_HERO_SELECT_SORT, m_cSortNum);
        if (exchangeFlag)
        {
            BackKeys.self.PlayBack(m_BlackBtn.gameObject);
        }
        else
        {
            m_bShowSortHeroBtnListObjFlag = OpenOrCloseSortHeroBtnListObj(m_bShowSortHeroBtnListObjFlag, switchFlag);
        }
    }
    /// <summary>
    /// flag is the state to apply. With switchFlag, it sets the list active to flag, registers with
    /// the back-key stack when opening, and returns !flag for the next call. Without switchFlag,
    /// nothing changes and flag comes back as is. Starting from true, the first call opens and
    /// returns false, and the second closes and returns true.
    /// </summary>
    private bool OpenOrCloseSortHeroBtnListObj(bool flag, bool switchFlag = true)
    {
        if (flag && switchFlag)
        {
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.HERO_SORT_WND);
        }
        if (switchFlag)
        {
            m_SortHeroBtnListObj.SetActive(flag);
            return !flag;
        }
        else
        {
            return flag;
        }
    }
    /// <summary>
    /// Each sort sets every ball's name to a key string and repositions the grid.
    /// string.Format("{000}", x) gives x's plain text, since 000 is read as argument index 0.
    /// Subtracting from 0xFFFFFFFF keeps these keys at ten digits, so string order equals numeric
    /// order and the largest value comes first.
    /// </summary>
    private void SortByAttrib(GameObject go)
    {
        foreach (HeroBall heroBall in m_DragMenuBtns)
        {
            // The -10000 factor makes cAttrib add to the key, so lower cAttrib sorts first, then
            // higher rank, then higher level. Attrib 1, rank 5, level 30 gives 4294972265, which
            // sorts before attrib 2, rank 1, level 1 at 4294986294.
            heroBall.name = string.Format("{000}", 0xFFFFFFFFL - ((heroBall.m_HeroData.cAttrib * -10000) + (heroBall.m_HeroData.cRank * 1000) + heroBall.m_HeroDBData.nLevel));
            heroBall.GetComponent<HeroBall>().m_HeroStatus.text = string.Empty;
        }
        m_DragPanelGrid.Reposition();
    }
    /// <summary>
    /// Descending by rank, then level. Rank 5 level 10 gives 4294962285 and sorts before rank 4
    /// level 99 at 4294963196.
    /// </summary>
    private void SortByRankUp(GameObject go)
    {
        foreach (HeroBall heroBall in m_DragMenuBtns)
        {
            heroBall.name = string.Format("{000}", 0xFFFFFFFFL - ((heroBall.m_HeroData.cRank * 1000) + heroBall.m_HeroDBData.nLevel));
            heroBall.GetComponent<HeroBall>().m_HeroStatus.text = string.Empty;
        }
        m_DragPanelGrid.Reposition();
    }
    /// <summary>
    /// Ascending by rank and, within a rank, descending by level, using rank*1000 minus level
    /// zero-padded to nine digits. Rank 3 level 40 gives 000002960, rank 3 level 10 gives
    /// 000002990, and rank 4 level 1 gives 000003999.
    /// </summary>
    private void SortByRankDown(GameObject go)
    {
        foreach (HeroBall heroBall in m_DragMenuBtns)
        {
            heroBall.name = ((heroBall.m_HeroData.cRank * 1000) - heroBall.m_HeroDBData.nLevel).ToString("00000000#");
            heroBall.GetComponent<HeroBall>().m_HeroStatus.text = string.Empty;
        }
        m_DragPanelGrid.Reposition();
    }
    /// <summary>
    /// Ascending by picture id, then higher rank and higher level first, padded to nine digits.
    /// Picid 51001, rank 5, level 60 gives 51001000 + 500 + 40 = 51001540, shown as 051001540.
    /// </summary>
    private void SortByByPicID(GameObject go)
    {
        foreach (HeroBall heroBall in m_DragMenuBtns)
        {
            // uPicid 5100202 is keyed as 51002. The product below is computed in uint, and 5100202
            // times 1000 would not fit.
            uint heroPicId = heroBall.m_HeroData.uPicid == 5100202 ? 51002 : heroBall.m_HeroData.uPicid;
            heroBall.name = (heroPicId * 1000 + (1000 - heroBall.m_HeroData.cRank * 100) + (100 - heroBall.m_HeroDBData.nLevel)).ToString("00000000#");
            heroBall.GetComponent<HeroBall>().m_HeroStatus.text = string.Empty;
        }
        m_DragPanelGrid.Reposition();
    }
    /// <summary>
    /// Descending by favorability from m_HeroFeelings, looked up by the hero's uPicid, with a
    /// missing entry counting as 0. Within equal favorability, lower rank and then lower level come
    /// first, because rank and level enter the subtracted term reversed. The status label shows
    /// favorability divided by 10 as a percent, so 735 shows 73.5%.
    /// </summary>
    private void SortByByLikePoint(GameObject go)
    {
        foreach (HeroBall heroBall in m_DragMenuBtns)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_FEELING heroFeeling = GData.PlayerParams.m_HeroFeelings.ContainsKey(heroBall.m_HeroData.uPicid) == true ? GData.PlayerParams.m_HeroFeelings[heroBall.m_HeroData.uPicid] : null;
            int iFavorability = heroFeeling == null ? 0 : heroFeeling.iFavorability;
            heroBall.name = string.Format("{000}", 0xFFFFFFFFL - (iFavorability * 1000 + (1000 - heroBall.m_HeroData.cRank * 100) + (100 - heroBall.m_HeroDBData.nLevel)));
            heroBall.GetComponent<HeroBall>().m_HeroStatus.text = iFavorability / 10.0f + "%";
        }
        m_DragPanelGrid.Reposition();
    }
    /// <summary>
    /// Highest level first: level 50 gives 4294967245 and sorts before level 9 at 4294967286.
    /// </summary>
    private void SortByLevelUp(GameObject go)
    {
        foreach (HeroBall heroBall in m_DragMenuBtns)
        {
            heroBall.name = string.Format("{000}", (0xFFFFFFFFL - heroBall.m_HeroDBData.nLevel));
            heroBall.GetComponent<HeroBall>().m_HeroStatus.text = string.Empty;
        }
        m_DragPanelGrid.Reposition();
    }
    /// <summary>
    /// Lowest level first, padded to nine digits, so level 9 (000000009) sorts before level 50
    /// (000000050).
    /// </summary>
    private void SortByLevelDown(GameObject go)
    {
        foreach (HeroBall heroBall in m_DragMenuBtns)
        {
            heroBall.name = heroBall.m_HeroDBData.nLevel.ToString("00000000#");
            heroBall.GetComponent<HeroBall>().m_HeroStatus.text = string.Empty;
        }
        m_DragPanelGrid.Reposition();
    }
    /// <summary>
    /// Orders by each hero's position in m_HeroDatas, a SortedList keyed by lUniqID, so the largest
    /// lUniqID comes first.
    /// </summary>
    private void SortByTheNewst(GameObject go)
    {
        foreach (HeroBall heroBall in m_DragMenuBtns)
        {
            heroBall.name = string.Format("{000}", 0xFFFFFFFFL - (GData.PlayerParams.m_HeroDatas.IndexOfKey(heroBall.m_HeroDBData.lUniqID)));
            heroBall.GetComponent<HeroBall>().m_HeroStatus.text = string.Empty;
        }
        m_DragPanelGrid.Reposition();
    }

    /// <summary>
    /// Highest nHPMax first. A ProtoHero is built per ball to get the stat, which is also written
    /// to the status label after string 105.
    /// </summary>
    private void SortByLife(GameObject go)
    {
        foreach (HeroBall heroBall in m_DragMenuBtns)
        {
            ProtoHero protoHero = new ProtoHero(heroBall.m_HeroDBData);
            heroBall.name = string.Format("{000}", 0xFFFFFFFFL - (protoHero.nHPMax));
            heroBall.GetComponent<HeroBall>().m_HeroStatus.text = _STRINGDATA_.GetString(105) + " " + protoHero.nHPMax;
        }
        m_DragPanelGrid.Reposition();
    }
    /// <summary>
    /// Same scheme as SortByLife, with nATK and string 106.
    /// </summary>
    private void SortByAttack(GameObject go)
    {
        foreach (HeroBall heroBall in m_DragMenuBtns)
        {
            ProtoHero protoHero = new ProtoHero(heroBall.m_HeroDBData);
            heroBall.name = string.Format("{000}", 0xFFFFFFFFL - (protoHero.nATK));
            heroBall.GetComponent<HeroBall>().m_HeroStatus.text = _STRINGDATA_.GetString(106) + " " + protoHero.nATK;
        }
        m_DragPanelGrid.Reposition();
    }
    /// <summary>
    /// Same scheme as SortByLife, with nDEF and string 107.
    /// </summary>
    private void SortByDefence(GameObject go)
    {
        foreach (HeroBall heroBall in m_DragMenuBtns)
        {
            ProtoHero protoHero = new ProtoHero(heroBall.m_HeroDBData);
            heroBall.name = string.Format("{000}", 0xFFFFFFFFL - (protoHero.nDEF));
            heroBall.GetComponent<HeroBall>().m_HeroStatus.text = _STRINGDATA_.GetString(107) + " " + protoHero.nDEF;
        }
        m_DragPanelGrid.Reposition();
    }

    /// <summary>
    /// Refreshes the count using the type chosen at Create.
    /// </summary>
    private void UpdateHeroNum()
    {
        UpdateHeroNum(m_HeroNumType);
    }

    /// <summary>
    /// TYPE_A shows selected over m_nLimitNum, TYPE_B shows total heroes over GetHeroLimit, and
    /// TYPE_C and TYPE_D hide the whole count object. Under the same NewHandWnd condition Init
    /// checks, play index 4 or 13 overrides the text with a fixed 3 or 1 over the hero limit.
    /// </summary>
    private void UpdateHeroNum(HeroNumType type)
    {
        switch (type)
        {
            case HeroNumType.TYPE_A:
                m_LabelHeroNum.text = m_SelectedData.Count + "/" + m_nLimitNum;
                break;
            case HeroNumType.TYPE_B:
                m_LabelHeroNum.text = GData.PlayerParams.m_HeroDatas.Count + "/" + GData.PlayerParams.GetHeroLimit();
                break;
            case HeroNumType.TYPE_C:
            case HeroNumType.TYPE_D:
                m_HeroNumObj.SetActive(false);
                break;
        }

        if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group != null && GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.NHF_4309) == false && NewHandWnd.m_Self.m_Group[1].uGroup == 39)
        {
            if (NewHandWnd.m_Self.m_uPlayIndex == 4)
            {
                m_LabelHeroNum.text = "3" + "/" + GData.PlayerParams.GetHeroLimit();
            }
            if (NewHandWnd.m_Self.m_uPlayIndex == 13)
            {
                m_LabelHeroNum.text = "1" + "/" + GData.PlayerParams.GetHeroLimit();
            }
        }

    }

    /// <summary>
    /// Resets every ball's selected look, reloads its data, then reapplies the current sort without
    /// opening or closing the sort list. m_SelectedData is left unchanged.
    /// </summary>
    public void ReUpdateHeroBall()
    {
        foreach (HeroBall heroBall in m_DragMenuBtns)
        {
            heroBall.ChangeSelectType(false);
            heroBall.ReUpdateData();
        }
        ClickLabelTip(m_cSortNum, false, false);
    }

    private void DestroyWnd()
    {
        // DestroyImmediate removes the window within the current call rather than at the end of
        // the frame.
        DestroyImmediate(gameObject);
    }

    /// <summary>
    /// Clears both the ball visuals and m_SelectedData, then refreshes the count and notifies
    /// m_ClickD with the now empty list.
    /// </summary>
    public void DeselectAll()
    {
        foreach (HeroBall heroBall in m_DragMenuBtns)
        {
            heroBall.ChangeSelectType(false);
        }
        m_SelectedData.Clear();
        UpdateHeroNum();
        if (null != m_ClickD)
        {
            m_ClickD(m_SelectedData);
        }
    }

    /// <summary>
    /// Returns the live list, so later clicks change what the caller holds.
    /// </summary>
    public List<DB_HERO_DATA> GetSelectedHeroData()
    {
        return m_SelectedData;
    }
}

/*
 * Runs an activity's map window, with a menu of its areas, the stages of a chosen area, and an
 * overlay that shows one of three panels: rules, ranking or point bonuses. SetActivityID must run
 * first. It stores m_ActivityID and m_ActivityDataList, which the other handlers read, builds the
 * area buttons and starts loading the background picture. Clicking an area button slides the menu
 * out, and its callback then builds that area's stages. The ranking and bonus-box buttons only
 * post requests; SetRankingDatas and ReSetChangeBonusTypeWnd take the results. The full ranking
 * list uses one row object per entry, and LateUpdate turns rows on or off by whether they sit
 * inside the scroll panel's clip area.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;


public class ActivityMapWnd : GeneralWnd<ActivityMapWnd>//MonoBehaviour
{
    public GameObject m_EditTeamBtn;
    public GameObject m_RuleBtn;
    public GameObject m_RankingBoardBtn;
    public GameObject m_ChangeBonusBtn;
    public GameObject m_GetBonusBtn;
    public UILabel m_MyActivityPoint;
    public GameObject m_ShowAllTypeWnd;
    public UILabel m_ShowAllTypeWnd_MAP;
    public List<MenuBtn01> m_MapAreaBtns = new List<MenuBtn01>();
    public List<MapObj> m_MapObjList = new List<MapObj>();

    // 排行榜
    public GameObject m_RuleTypeWnd;
    public UISprite[] m_PlaqueItemsPic; //1、2、3、4名 奖牌
    public UILabel m_RankingBonusLabel; //活动规则-排名奖励
    public GameObject m_LimitHeroObj;  //活动规则-英雄
    public UIGrid m_ActivityHeroGrid;
    public GameObject m_LimitHeroBG;
    public GameObject m_RuleObj;  //活动规则-说明
    public GameObject m_RuleBG;   //活动规则-说明-背景
    public UILabel m_RuleLabel;   //活动规则-说明-label

    public GameObject m_RankingBoardTypeWnd;
    public GameObject m_TopThreeWnd;
    public GameObject m_AllRankingWnd;
    public UILabel m_MyPlaceLabel;
    public TopThreeObj[] m_TopThreeObjs;
    public GameObject m_ShowAllBtn;
    public GameObject m_RankingArea;
    public UIDraggablePanel m_RankingReset;
    /// <summary>
    /// Holds the player's total points and the claimed-bonus bit flags for the current activity.
    /// SetActivityID and ReSetChangeBonusTypeWnd replace it only when the player's table has an
    /// entry for the activity id.
    /// </summary>
    DB_ACTIVITY_DATA m_MyActivityData = new DB_ACTIVITY_DATA();
    List<ActivityHeroObj> m_ActivityHeroObjList = new List<ActivityHeroObj>();
    /// <summary>
    /// Replaced by SetRankingDatas, then read by SetData for the top three and by
    /// UpdateRankingObjList for the full list.
    /// </summary>
    List<RANKING_DATA> m_RankingDatas = new List<RANKING_DATA>();
    List<RankingObj> m_RankingObjList = new List<RankingObj>();

    //活动礼包
    public GameObject m_ChangeBonusTypeWnd;
    public UIGrid m_ActivityBonusItemGrid;
    List<ActivityBonusItem> m_ActivityBonusItemList = new List<ActivityBonusItem>();

    /// <summary>
    /// Set by SetActivityID and sent in every request this window posts.
    /// </summary>
    uint m_ActivityID;
    uint m_uAreaID;
    /// <summary>
    /// Table rows for the current activity; the handlers pick the RANK row for the rules panel and
    /// the POINT row for bonuses.
    /// </summary>
    List<_ACTIVITYDATA_> m_ActivityDataList;
    /// <summary>
    /// Read by the LoadBackground coroutine, so it is assigned before that coroutine starts.
    /// </summary>
    int m_BackgroundPicID;

    //进地图后显示
    public UIGrid m_MapAreaGrid;
    public UIDraggablePanel m_MapAreaDragPanel;
    public UIGrid m_MapGrid;
    public UITexture m_Background;

    // Use this for initialization
    void Start()
    {
        // Handlers are added with +=, so they are wired once here, when the object starts.
        SetBtn();
    }

    void SetBtn()
    {
        UIEventListener.Get(m_EditTeamBtn).onClick += OnEditTeamBtn;
        UIEventListener.Get(m_RuleBtn).onClick += OnRuleBtn;
        UIEventListener.Get(m_RankingBoardBtn).onClick += OnRankingBoardBtn;
        UIEventListener.Get(m_ChangeBonusBtn).onClick += OnChangeBonusBtn;
        UIEventListener.Get(m_GetBonusBtn).onClick += OnGetBonusBtn;
        UIEventListener.Get(m_ShowAllBtn).onClick += OnShowAllBtn;
    }

    void LateUpdate()
    {
        // While the ranking panel's visibility check is on, the visible rows are worked out again
        // every frame, so scrolling enables and fills rows as they come into view.
        if (m_RankingReset.panel.CheckVisibility == true)
        {
            UpdateWidges();
        }
    }

    #region 左侧菜单
    void OnEditTeamBtn(GameObject go)
    {
        //记住领取奖励后返回的活动ID
        GData.PlayerParams.m_CallBackActID = m_ActivityID;

        MainScreen.self.OpenEditTeamWnd();
        // Registers this window and the team edit window with the back-key handler, so the back
        // key can lead from one to the other.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.ACTIVITY_MAP_WND, BackKeys.BackBtnType.TEAM_EDIT_WND);
    }

    void OnRuleBtn(GameObject go)
    {
        // Each overlay handler turns on the shared overlay and exactly one of its three panels.
        m_ShowAllTypeWnd.SetActive(true);
        m_RuleTypeWnd.SetActive(true);
        m_RankingBoardTypeWnd.SetActive(false);
        m_ChangeBonusTypeWnd.SetActive(false);

        //初始化布局y坐标
        float fPosY = -306.0f;

        // Layout runs downward from -306: each section's height is subtracted from fPosY and the
        // next section is placed at the result. Without a RANK row the method returns here, and
        // the panel stays visible with whatever it showed before.
        _ACTIVITYDATA_ rankData = m_ActivityDataList.Find(r => r.eType == _ACTIVITYDATA_.Type.RANK);
        if (rankData == null) return;

        //奖牌1-4
        for (int i = 0; i < m_PlaqueItemsPic.Count(); ++i)
        {
            UInt32 ItemID = 0;
            // Medal i stands for rank i + 1 and takes the bonus of the first target whose rank
            // threshold reaches it, so targets must be in ascending order. With iTargets {1, 3,
            // 10}, rank 1 gets iBonus[0], ranks 2 and 3 get iBonus[1], and rank 4 gets iBonus[2].
            // If no threshold reaches the rank, ItemID stays 0.
            for (int j = 0; j < rankData.iTargets.Count(); ++j)
            {
                //名次列表里的名次排在当前名次之后
                if (rankData.iTargets[j] >= i + 1)
                {
                    ItemID = (UInt32)rankData.iBonus[j];
                    break;
                }
            }
            _ITEMDATA_ item = _ITEMDATA_.GetData(ItemID);
            // A missing item skips that medal, so it keeps the icon it had before.
            if (item == null) continue;
            m_PlaqueItemsPic[i].LoadAndSetIconExbyItemIcon(item.pIcon, item.pPath);
        }

        //排名奖励
        m_RankingBonusLabel.text = string.Empty;
        // Writes one line per bracket. String 8916 is used for a single rank and 8917 for the
        // range from the previous threshold + 1 to this one. With targets {1, 2, 5}, the lines
        // show rank 1, rank 2 and ranks 3 to 5. The first item that is not found ends the list, so
        // later brackets are dropped.
        for (int i = 0; i < rankData.iTargets.Count(); ++i)
        {
            //获得物品
            _ITEMDATA_ item = _ITEMDATA_.GetData((UInt32)rankData.iBonus[i]);
            if (item == null) break;

            // The first bracket always uses the single-rank format, even when its threshold is
            // above 1.
            if (i == 0)
            {
                m_RankingBonusLabel.text += string.Format(_STRINGDATA_.GetString(8916), rankData.iTargets[i], item.pName);
                continue;
            }
            m_RankingBonusLabel.text += "\n";

            if ((rankData.iTargets[i - 1] + 1) == rankData.iTargets[i])
            {
                m_RankingBonusLabel.text += string.Format(_STRINGDATA_.GetString(8916), rankData.iTargets[i], item.pName);
            }
            else
            {
                m_RankingBonusLabel.text += string.Format(_STRINGDATA_.GetString(8917), rankData.iTargets[i - 1] + 1, rankData.iTargets[i], item.pName);
            }
        }
        
        //重新定位
        fPosY -= (m_RankingBonusLabel.relativeSize.y) * m_RankingBonusLabel.transform.localScale.y;
        // The label height in parent units is relativeSize.y times the label's scale. The hero
        // block is placed just below the bonus text.
        m_LimitHeroObj.transform.localPosition = new Vector3(0, fPosY, 0);

        //限定英雄
        List<UInt32> Heros = _HEROGROUPDATA_.GetHeroActivity(m_ActivityID);

        //destroy the gameobject
        if (m_ActivityHeroObjList.Count != 0)
        {
            // DestroyObject removes objects only at the end of the frame. Detaching the children
            // right away keeps the grid's Reposition below from laying out the old heroes next to
            // the new ones.
            foreach (ActivityHeroObj heroObj in m_ActivityHeroObjList)
            {
                UnityEngine.Object.DestroyObject(heroObj.gameObject);
            }
            m_ActivityHeroGrid.gameObject.transform.DetachChildren();
            m_ActivityHeroObjList.Clear();
        }

        if (m_LimitHeroObj)
        {
            m_LimitHeroObj.SetActive(true);
            foreach (UInt32 heroID in Heros)
            {
                if (heroID == 0) continue;
                // Hero ids of 0 are skipped, so the count of created objects, not the size of the
                // list, sets the rows below.
                ActivityHeroObj hero = ActivityHeroObj.Create(m_ActivityHeroGrid.transform, Vector3.zero, heroID);
                m_ActivityHeroObjList.Add(hero);
            }
            //重新排序
            m_ActivityHeroGrid.sorted = true;
            m_ActivityHeroGrid.Reposition();

            //背景长度
            int Rows = Convert.ToInt32(Math.Ceiling(m_ActivityHeroObjList.Count / 5.0f));
            m_LimitHeroBG.transform.localScale = new Vector3(606.0f, 144.0f + (Rows - 1) * 100.0f, 1);
            //重新定位
            fPosY -= (170 + (Rows - 1) * 100);
        }
        else
        {
            m_LimitHeroObj.SetActive(false);
        }
        // The description block goes below the hero block, or directly below the bonus text if the
        // hero block is inactive.
        m_RuleObj.transform.localPosition = new Vector3(0, fPosY, 0);

        //活动说明
        m_RuleLabel.text = _STRINGDATA_.GetString(8920);
        // The description background is the label's scaled height plus 50, with a fixed width of
        // 606 like the hero background.
        m_RuleBG.transform.localScale = new Vector3(606.0f, 50 + (m_RuleLabel.relativeSize.y) * m_RuleLabel.transform.localScale.y, 1);

        // Registers the rules page with the back-key handler and sets the title to string 8203.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ACTIVITY_MAP_RULE);
        MainScreen.self.ChangeTitleAndBg(8203, "mainscreen_title_red", string.Empty, string.Empty);
    }

    /// <summary>
    /// Only sends a ranking request of type 3 for this activity. The ranking panel is shown later,
    /// by SetRankingDatas.
    /// </summary>
    void OnRankingBoardBtn(GameObject go)
    {            
        //请求排行榜数据
        NetworkTask.PostPacket(new C2M_GetRanking() { eType = 3, uActID = m_ActivityID });
    }

    void OnChangeBonusBtn(GameObject go)
    {
        m_ShowAllTypeWnd.SetActive(true);
        m_RuleTypeWnd.SetActive(false);
        m_RankingBoardTypeWnd.SetActive(false);
        m_ChangeBonusTypeWnd.SetActive(true);
        // The bonus items are destroyed and built again on every open, so they reflect the current
        // points and claimed flags.
        SetActivityRankBonusData();

        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ACTIVITY_MAP_CHANGE_BONUS);
        MainScreen.self.ChangeTitleAndBg(8903, "mainscreen_title_red", string.Empty, string.Empty);
    }

    /// <summary>
    /// Only requests the point box for m_ActivityID; this method changes nothing on screen.
    /// </summary>
    void OnGetBonusBtn(GameObject go)
    {
        //请求领取活动的积分礼包
        NetworkTask.PostPacket(new C2M_GetActivityPointBox() { act_id = m_ActivityID });
    }

    /// <summary>
    /// Switches the ranking panel from the top three to the full list, hides the points label while
    /// the list is shown, and builds the rows again from the first entry. CloseAllRankingWnd undoes
    /// these three switches.
    /// </summary>
    void OnShowAllBtn(GameObject go)
    {
        m_TopThreeWnd.SetActive(false);
        m_AllRankingWnd.SetActive(true);
        m_ShowAllTypeWnd_MAP.gameObject.SetActive(false);

        UpdateRankingObjList();

        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ACTIVITY_MAP_RANKING_ALL);
    }
    #endregion

    #region 地图
    void OpenMapArea()
    {           
        // ResetPage first destroys the old area buttons and stages, so the menu is rebuilt from
        // scratch each time. Areas that have no child maps get no button.
        List<_AREADATA_> MapArea = _AREADATA_.GetActivityAreaData(m_ActivityID);
        ResetPage();
        if (MapArea != null)
        {
            for (int nArea = 0; nArea < MapArea.Count; nArea++)
            {
                _AREADATA_ ActivityAreaData = MapArea[nArea];
                if (ActivityAreaData == null) continue;

                UInt32[] Childs = _MAPDATA_.GetAreaMaps(ActivityAreaData.id);

                if (Childs == null || Childs.Length == 0) //无子地图
                {
                    continue;
                }

                // Each button is a fresh copy loaded from the MenuBtn01 resource, put under the
                // area grid and tied to the area drag panel for scrolling.
                MenuBtn01 newMenuBtn = GData.dataLoadManager.LoadObject("MenuBtn01", "ResGUI/CommonWnd/").GetComponent<MenuBtn01>();
                newMenuBtn.m_BackGround.LoadAndSetIconExbyAtlas("menubtn_blue", "ui05");
                newMenuBtn.gameObject.SetActive(true);
                newMenuBtn.transform.parent = m_MapAreaGrid.transform;
                newMenuBtn.transform.localPosition = Vector3.zero;
                newMenuBtn.m_Text.text = ActivityAreaData.pName;
                newMenuBtn.m_DragContent.draggablePanel = m_MapAreaDragPanel;
                newMenuBtn.m_ParaUInt = ActivityAreaData.id;
                // Naming the button 100000 minus the area id makes the ascending name sort below
                // put higher ids first: areas 5 and 7 get names 99995 and 99993, so area 7 comes
                // first.
                newMenuBtn.name = (100000 - ActivityAreaData.id).ToString();
                // Assigned with = rather than +=, so a click always goes to CloseMapArea alone.
                UIEventListener.Get(newMenuBtn.gameObject).onClick = CloseMapArea;


                // An area counts as cleared when its last child map has a nonzero rate; otherwise
                // it is marked new.
                if (GData.PlayerParams.GetMapRate(Childs[Childs.Length - 1]) > 0)
                {
                    newMenuBtn.OpenStatusObj(MenuBtn01.StatusType.CLEAR);
                }
                else
                {
                    newMenuBtn.OpenStatusObj(MenuBtn01.StatusType.NEW);
                }

                // For event and activity areas, the label comes from the first matching server
                // setting whose start (0 means none) is before the server time and whose end (0
                // means none) is not past it. A matching setting outside that window clears the
                // label, and the search goes on.
                if (ActivityAreaData.type == _AREADATA_.Type.EVENT ||
                    ActivityAreaData.type == _AREADATA_.Type.ACTIVITY)
                {
                    foreach (ServerSet serverSet in MainScreen.self.m_ServerSet)
                    {
                        if (serverSet.uArea == ActivityAreaData.id)
                        {
                            if (serverSet.lST == 0 || serverSet.lST < GData.PlayerParams.GetServerTimeTicks())
                            {
                                if (serverSet.lED == 0 || serverSet.lED >= GData.PlayerParams.GetServerTimeTicks())
                                {
                                    // The uType values 1 to 4 select one of four strings; any
                                    // other value leaves the label empty.
                                    switch (serverSet.uType)
                                    {
                                        case 4: { newMenuBtn.m_ActiveInfo.text = _STRINGDATA_.GetString(4709); break; }
                                        case 3: { newMenuBtn.m_ActiveInfo.text = _STRINGDATA_.GetString(4707); break; }
                                        case 2: { newMenuBtn.m_ActiveInfo.text = _STRINGDATA_.GetString(4708); break; }
                                        case 1: { newMenuBtn.m_ActiveInfo.text = _STRINGDATA_.GetString(4706); break; }
                                        default: { newMenuBtn.m_ActiveInfo.text = string.Empty; break; }
                                    }
                                    // A nonzero end time is handed to the button; with no end
                                    // time, the button's timer text is cleared.
                                    if (serverSet.lED != 0)
                                    {
                                        newMenuBtn.m_EDTime = serverSet.lED;
                                    }
                                    else
                                    {
                                        newMenuBtn.m_Timer.text = string.Empty;
                                    }
                                    // Stops at the first setting in its time window, so later
                                    // settings for the same area cannot overwrite its label.
                                    break;
                                }
                            }
                            newMenuBtn.m_ActiveInfo.text = string.Empty;
                        }
                    }

                }
                m_MapAreaBtns.Add(newMenuBtn);
            }
        }

        m_MapAreaGrid.SetStartValue();
        // The names are always the numbers set above, so int.Parse cannot fail here.
        m_MapAreaBtns.Sort((x, y) => int.Parse(x.name).CompareTo(int.Parse(y.name)));
        m_MapAreaGrid.Reposition();

        // Slides every area button in from an offset of 700 on x, one offset per button.
        MainScreen.self.ShowMenu(
            gameObject,
            m_MapAreaBtns.ConvertAll(p => p.transform).ToArray(),
            Enumerable.Repeat(new Vector3(700, 0, 0), m_MapAreaBtns.Count).ToArray(),
            true);
    }

    /// <summary>
    /// Checks that the button and its area exist, then slides the menu out. The area id travels in
    /// the callback arguments, so OpenMap runs only after the menu has closed.
    /// </summary>
    void CloseMapArea(GameObject go)
    {
        MenuBtn01 Btn = go.GetComponent<MenuBtn01>();
        if (Btn == null || _AREADATA_.GetData(Btn.m_ParaUInt) == null)
        {
            return;
        }

        MainScreen.self.ShowMenu(
            gameObject,
            m_MapAreaBtns.ConvertAll(p => p.transform).ToArray(),
            Enumerable.Repeat(new Vector3(700, 0, 0), m_MapAreaBtns.Count).ToArray(),
            false,
            false,
            CloseMapAreaCallBack,
            new object[] { Btn.m_ParaUInt });
    }


    /// <summary>
    /// callObjs holds the single area id that CloseMapArea passed in.
    /// </summary>
    void CloseMapAreaCallBack(object[] callObjs)
    {
        if (callObjs == null || callObjs.Length == 0)
        {
            return;
        }

        OpenMap((UInt32)callObjs[0]);
    }

    /// <summary>
    /// Because ResetPage runs before the checks, an id of 0, an unknown area or a locked area
    /// leaves the page empty. An area is locked when it has a required earlier map (uPreMap) with a
    /// rate of 0.
    /// </summary>
    void OpenMap(UInt32 uAreaID, bool bAddPage2BackKey = false)
    {

        m_uAreaID = uAreaID;
        ResetPage();
        if (uAreaID == 0)
        {
            return;
        }

        _AREADATA_ activityArea = _AREADATA_.GetData(uAreaID);
        if (activityArea == null)
        {
            return;
        }

        if (activityArea.uPreMap > 0 && GData.PlayerParams.GetMapRate(activityArea.uPreMap) == 0)
        {
            return;
        }


        m_uAreaID = uAreaID;
        UInt32[] Childs = _MAPDATA_.GetAreaMaps(uAreaID);
        // Stages are numbered from 1 in the order they are created; the numbers become their names
        // until the renaming below.
        int Index = 1;
        foreach (uint mapID in Childs)
        {
            UInt32 MapIndex = _MAPDATA_.MapIndex(mapID);
            // A stage after the first is skipped unless the map with id mapID - 1 has a rate. This
            // assumes the maps of an area have consecutive ids.
            if (MapIndex > 1 && GData.PlayerParams.GetMapRate(mapID - 1) == 0)
            {
                continue;
            }
            // A rate of 0 means the stage has not been cleared, which SetStatus receives as false.
            uint iRate = GData.PlayerParams.GetMapRate(mapID);

            MapObj newMapObj = GData.dataLoadManager.LoadObject("MapObj", "ResGUI/MapWnd/").GetComponent<MapObj>();
            newMapObj.transform.parent = m_MapGrid.transform;
            newMapObj.gameObject.name = Index.ToString();
            Index++;
            newMapObj.transform.localPosition = Vector3.zero;
            newMapObj.transform.eulerAngles = Vector3.zero;
            newMapObj.transform.localScale = Vector3.one;
            NGUITools.SetActive(newMapObj.gameObject, true);
            newMapObj.SetMap(mapID);
            newMapObj.SetStatus(iRate != 0);
            // A tap goes to OpenInviteFriendWnd and a long press opens the stage's drop list.
            newMapObj.m_OnClickMapObj = OpenInviteFriendWnd;
            newMapObj.m_OnClickLongMapObj = OpenItemDropListWnd;
            m_MapObjList.Add(newMapObj);

        }

        //起始关卡在最下，把所有按钮反过来排，保证关卡解锁动画时最新解锁的动画播放正确
        int Count = m_MapObjList.Count;
        // Each number n becomes Count - n. Even results get 102 added and odd ones get 100 added.
        // With Count 3, stages named 1, 2 and 3 become 104, 101 and 102. TryParse reuses Index as
        // its output.
        foreach (MapObj mapObj in m_MapObjList)
        {
            if (int.TryParse(mapObj.name, out Index))
            {
                Index = Count - Index;
                if (Index % 2 == 0)
                {
                    mapObj.name = (Index + 102).ToString();
                }
                else
                {
                    mapObj.name = (Index + 100).ToString();
                }
            }
        }

        m_MapGrid.Reposition();

        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ACTIVITY_MAP_AREA);
    }

    void OpenInviteFriendWnd(MapObj obj)
    {
        if (obj != null)
        {
        }
    }

    /// <summary>
    /// Opens only for a known map that has a drop list. The list window is created under this
    /// window's parent, 250 nearer on z, and then filled through its static instance.
    /// </summary>
    void OpenItemDropListWnd(MapObj Obj)
    {
        if (Obj != null)
        {
            _MAPDATA_ mapData = _GAMEDATA_<UInt32, _MAPDATA_>.GetData(Obj.m_uMapID);
            if (mapData != null && mapData.cDropItem != null)
            {
                Vector3 ItemListWndPos = gameObject.transform.localPosition;
                ItemListWndPos.z -= 250;
                ItemListWnd.Create(transform.parent, ItemListWndPos);
                GeneralWnd<ItemListWnd>.m_Self.ObjShow(true);
                GeneralWnd<ItemListWnd>.m_Self.SetData(mapData.cDropItem);
                GeneralWnd<ItemListWnd>.m_Self.SetTitleLabel(mapData.pName);

                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.MAP_ITEMLIST_WND);
            }
        }
    }

    /// <summary>
    /// DestroyImmediate removes the objects at once, so new buttons and stages added in the same
    /// frame do not mix with old ones. The area grid is also emptied of any children that are not
    /// in the list.
    /// </summary>
    void ResetPage()
    {
        foreach (var btn in m_MapAreaBtns)
        {
            UnityEngine.Object.DestroyImmediate(btn.gameObject);
        }
        m_MapAreaBtns.Clear();

        foreach (Transform child in m_MapAreaGrid.transform)
        {
            UnityEngine.Object.DestroyImmediate(child.gameObject);
        }
        foreach (MapObj mapObj in m_MapObjList)
        {
            if (mapObj != null)
            {
                UnityEngine.Object.DestroyImmediate(mapObj.gameObject);
            }
        }
        m_MapObjList.Clear();
    }
    #endregion

    #region 排行榜
    /// <summary>
    /// Fills the top-three slots from the first three entries and hides each slot that has no
    /// entry. m_TopThreeObjs needs at least three elements.
    /// </summary>
    void SetData()
    {
        if (1 <= m_RankingDatas.Count)
        {
            m_TopThreeObjs[0].SetData(m_RankingDatas[0].uMainHeroID, m_RankingDatas[0].sNameString, m_RankingDatas[0].sLevelString,
                m_RankingDatas[0].sConditionString, m_RankingDatas[0].sConditionValueString);
            m_TopThreeObjs[0].gameObject.SetActive(true);
        }
        else
        {
            m_TopThreeObjs[0].gameObject.SetActive(false);
        }

        if (2 <= m_RankingDatas.Count)
        {
            m_TopThreeObjs[1].SetData(m_RankingDatas[1].uMainHeroID, m_RankingDatas[1].sNameString, m_RankingDatas[1].sLevelString,
                m_RankingDatas[1].sConditionString, m_RankingDatas[1].sConditionValueString);
            m_TopThreeObjs[1].gameObject.SetActive(true);
        }
        else
        {
            m_TopThreeObjs[1].gameObject.SetActive(false);
        }

        if (3 <= m_RankingDatas.Count)
        {
            m_TopThreeObjs[2].SetData(m_RankingDatas[2].uMainHeroID, m_RankingDatas[2].sNameString, m_RankingDatas[2].sLevelString,
                m_RankingDatas[2].sConditionString, m_RankingDatas[2].sConditionValueString);
            m_TopThreeObjs[2].gameObject.SetActive(true);
        }
        else
        {
            m_TopThreeObjs[2].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Scrolls the list back to the top. The clip centre goes to 0,0, the panel goes back to y -35,
    /// and any SpringPanel is removed so a running spring motion does not pull it away again.
    /// </summary>
    void UpdateRankingObjList()
    {        
        Vector4 Range = m_RankingReset.panel.clipRange;
        Range.x = 0;
        Range.y = 0;
        m_RankingReset.panel.clipRange = Range;
        m_RankingReset.gameObject.transform.localPosition = new Vector3(0, -35, 0);
        SpringPanel springPanel = m_RankingReset.gameObject.GetComponent<SpringPanel>();
        if (springPanel != null)
        {
            Destroy(springPanel);
        }               

        //移除排行信息
        if (m_RankingObjList.Count != 0)
        {
            foreach (RankingObj rankingObj in m_RankingObjList)
            {
                UnityEngine.Object.DestroyObject(rankingObj.gameObject);
            }            
            m_RankingObjList.Clear();
        }

        //添加排行信息
        for (int k = 0; k < 8; k++)
        {            
            // Rows are made in eight chains: chain k holds entries k, k + 8, k + 16 and so on.
            // Each chain's first row is created and every later row is cloned from the one before
            // it. Each row sits 105 below the previous one, so entry 11 is at y -1155. With 20
            // entries, chain 3 holds entries 3, 11 and 19.
            RankingObj CloneObj = null;
            int n = 0;
            while (true)
            {
                int Index = n * 8 + k;
                if (Index >= m_RankingDatas.Count)
                {
                    break;
                }

                Vector3 Pos = new Vector3(0, 0 - 105 * (Index), 0);
                if (CloneObj == null)
                {
                    RankingObj Clone = RankingObj.Create(m_RankingArea.transform, Pos, m_RankingDatas[Index]);
                    m_RankingObjList.Add(Clone);
                    CloneObj = Clone;                    
                }
                else
                {
                    CloneObj = RankingObj.Clone(CloneObj, Pos, m_RankingDatas[Index]);
                    m_RankingObjList.Add(CloneObj);                    
                }        
                // Every row starts disabled, so UpdateWidges sees the change to enabled and fills
                // in the visible rows' data.
                CloneObj.enabled = false;

                n++;
            }
        }
        UpdateWidges();
    }

    void UpdateWidges()
    {
        // Turns the clip rectangle into bounds in the ranking area's space. x is the centre plus
        // or minus half the width. y is the centre plus or minus half the height, shifted by the
        // area's own y and widened by half a row (52.5).
        float Obj_PanelLX = m_RankingReset.panel.clipRange.x - m_RankingReset.panel.clipRange.z / 2; //左边际值
        float Obj_PanelRX = m_RankingReset.panel.clipRange.x + m_RankingReset.panel.clipRange.z / 2; //右边际值
        float Obj_PanelDY = m_RankingReset.panel.clipRange.y - m_RankingReset.panel.clipRange.w / 2 - m_RankingArea.transform.localPosition.y - 52.5f; //下边际值;52.5:scale中心离顶边与底边的距离
        float Obj_PanelUY = m_RankingReset.panel.clipRange.y + m_RankingReset.panel.clipRange.w / 2 - m_RankingArea.transform.localPosition.y + 52.5f; //上边际值

        foreach (RankingObj UpdateObj in m_RankingObjList)
        {
            bool bWasEnabled = UpdateObj.enabled;
            // A row is on only when its centre lies inside all four bounds. With a clip centre of
            // 0, a height of 400 and the area at 0, the y bounds are -252.5 and 252.5, so rows at
            // 0, -105 and -210 are on and the row at -315 is off.
            UpdateObj.enabled = (UpdateObj.m_Center.x >= Obj_PanelLX) && (UpdateObj.m_Center.x <= Obj_PanelRX) && (UpdateObj.m_Center.y >= Obj_PanelDY) && (UpdateObj.m_Center.y <= Obj_PanelUY);

            //刷新显示当前数据
            if (!bWasEnabled && UpdateObj.enabled)
            {
                // Data is set only when a row changes from off to on, not on every frame.
                UpdateObj.SetData();
            }

            if (UpdateObj.enabled == true)
            {
                // Only enabled rows are moved back to their stored centre.
                UpdateObj.gameObject.transform.localPosition = UpdateObj.m_Center;
            }
        }
        m_RankingReset.panel.Refresh();
    }
    #endregion

    #region 活动礼包
    //设置活动礼包
    void SetActivityRankBonusData()
    {
        //destroy the gameobject
        if (m_ActivityBonusItemList.Count != 0)
        {
            // Old items are detached as well as destroyed, because DestroyObject waits for the end
            // of the frame and Reposition would still see them.
            foreach (ActivityBonusItem item in m_ActivityBonusItemList)
            {
                UnityEngine.Object.DestroyObject(item.gameObject);
            }           
            m_ActivityBonusItemGrid.gameObject.transform.DetachChildren();
            m_ActivityBonusItemList.Clear();
        }        

        _ACTIVITYDATA_ pointData = m_ActivityDataList.Find(r => r.eType == _ACTIVITYDATA_.Type.POINT);
        if (pointData == null) return;

        // Goes from the last target to the first and skips zero targets. Bit i of the flag marks
        // bonus i as claimed; for i = 3 the mask is 8. The first item created, the highest nonzero
        // target, sits alone at a fixed spot under the panel. All the others go into the grid.
        for (int i = pointData.iTargets.Count() - 1; i >= 0; i--)
        {            
            if (pointData.iTargets[i] == 0) continue;
            UInt32 iGetFlag = Convert.ToUInt32(Math.Pow(2.0f, i));
            //排序
            if (m_ActivityBonusItemList.Count <= 0)
            {
                ActivityBonusItem item = ActivityBonusItem.Create(m_ChangeBonusTypeWnd.transform, new Vector3(-220, 100, -10),
                    i, (UInt32)pointData.iBonus[i], pointData.iTargets[i], ((m_MyActivityData.flag & iGetFlag) != 0), OnGetItemData);
                m_ActivityBonusItemList.Add(item);
            }
            else
            {                                
                ActivityBonusItem item = ActivityBonusItem.Create(m_ActivityBonusItemGrid.transform, Vector3.zero,
                    i, (UInt32)pointData.iBonus[i], pointData.iTargets[i], ((m_MyActivityData.flag & iGetFlag) != 0), OnGetItemData);
                m_ActivityBonusItemList.Add(item);
            }
        }

        // 更新排序
        m_ActivityBonusItemGrid.Reposition();
    }

    void OnGetItemData(int iGetValue)
    {
        // iGetValue is the target index handed to the item. A request goes out only when that
        // target and its bonus are positive and the player's total points reach the target. A
        // target of 500 with 480 points sends nothing.
        _ACTIVITYDATA_ pointData = m_ActivityDataList.Find(r => r.eType == _ACTIVITYDATA_.Type.POINT);
        if (pointData == null) return;

        if (pointData.iTargets[iGetValue] <= 0 ||
            pointData.iBonus[iGetValue] <= 0)
        {
            return;
        }

        if (pointData.iTargets[iGetValue] > m_MyActivityData.totalpoints)
        {
            return;
        }
        NetworkTask.PostPacket(new C2M_GetActivityAccItem() { act_id = m_ActivityID, want_id = iGetValue });
    }
    #endregion

    #region 其他
    IEnumerator LoadBackground()
    {
        // Fetches the picture named by m_BackgroundPicID from the resource server's AnnouncePic
        // folder. If the fetch fails, the current texture stays.
        WWW www = new WWW(GData.wwwResLoader.URL + "AnnouncePic/" + m_BackgroundPicID.ToString() + ".jpg");
        yield return www;
        if (www.error == null)
        {
            m_Background.mainTexture = www.texture;
            m_Background.MakePixelPerfect();
        }
    }

    public void SetActivityID(UInt32 act_id)
    {
        // Returns without changing anything for an id of 0 or an activity the player has no switch
        // data for. A null data list returns only after m_ActivityID has been changed.
        if (act_id == 0)
        {
            return;
        }

        DB_ACTIVITYSWITCH_DATA activitysetting = GData.PlayerParams.m_ActivityDatas.Find(r => r.act_id == act_id);
        if (activitysetting == null)
        {
            return;
        }

        //打开活动页面
        m_ActivityID = act_id;
        m_ActivityDataList = _ACTIVITYDATA_.GetActivityDataByType(m_ActivityID);

        if (m_ActivityDataList == null)
        {
            return;
        }
        // The area menu is built before the points are read. OpenMapArea does not use the points.
        OpenMapArea();

        //积分
        if (GData.PlayerParams.m_MyActivityData.ContainsKey(act_id))
        {
            m_MyActivityData = GData.PlayerParams.m_MyActivityData[act_id];
        }
        m_MyActivityPoint.text = string.Format(_STRINGDATA_.GetString(8905), m_MyActivityData.totalpoints);
        m_ShowAllTypeWnd_MAP.text = string.Format(_STRINGDATA_.GetString(8905), m_MyActivityData.totalpoints);

        //显示活动页面
        m_ShowAllTypeWnd.SetActive(false);

        //加载背景
        m_BackgroundPicID = activitysetting.big_pic_id;
        if (m_BackgroundPicID != 0)
        {
            // Stopping by name ends a background load still running from an earlier activity,
            // because that load was also started by name.
            StopCoroutine("LoadBackground");
            StartCoroutine("LoadBackground");
        }
    }

    /// <summary>
    /// Shows the ranking panel in its top-three view. The entries are changed in place: each level
    /// gets the prefix string 172, and each condition is set to string 8921. The list itself is
    /// kept, not copied.
    /// </summary>
    public void SetRankingDatas(List<RANKING_DATA> lRankingDatas)
    {
        m_ShowAllTypeWnd.SetActive(true);
        m_RuleTypeWnd.SetActive(false);
        m_RankingBoardTypeWnd.SetActive(true);
        m_ChangeBonusTypeWnd.SetActive(false);

        m_TopThreeWnd.SetActive(true);
        m_AllRankingWnd.SetActive(false);

        //根据ID设置名字、等级、Vip
        m_MyPlaceLabel.text = _STRINGDATA_.GetString(8107);
        foreach (RANKING_DATA rankingData in lRankingDatas)
        {
            rankingData.sLevelString = _STRINGDATA_.GetString(172) + rankingData.sLevelString;

            // The player's own row is found by name. If no row matches, the label keeps string
            // 8107.
            if (rankingData.sNameString == GData.PlayerParams.m_SelfData.pName)
            {
                m_MyPlaceLabel.text = _STRINGDATA_.GetString(8106) + rankingData.iRankingInt.ToString();
            }
            
            rankingData.sConditionString = _STRINGDATA_.GetString(8921);
        }

        m_RankingDatas = lRankingDatas;
        SetData();

        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ACTIVITY_MAP_RANKING);
        MainScreen.self.ChangeTitleAndBg(8204, "mainscreen_title_red", string.Empty, string.Empty);
    }

    //充值更改ChangeBonusTypeWnd界面的数据
    public void ReSetChangeBonusTypeWnd(UInt32 act_id, UInt32 item_id) 
    {
        //更新积分点获得物品
        if (GData.PlayerParams.m_MyActivityData.ContainsKey(act_id))
        {
            m_MyActivityData = GData.PlayerParams.m_MyActivityData[act_id];
        }

        //更新ItemGrid
        foreach (ActivityBonusItem item in m_ActivityBonusItemList)
        {
            // m_ReturnValue is used as the bit index into flag, the same way i is used in
            // SetActivityRankBonusData, so each item's claimed mark follows the new flags.
            UInt32 iGetFlag = Convert.ToUInt32(Math.Pow(2.0f, item.m_ReturnValue));

            //判断改物品ID是否领取
            item.m_IsGetItemPic.SetActive(((m_MyActivityData.flag & iGetFlag) != 0));
        }
        
        // 3)读取提示文字
        _ITEMDATA_ itemData = _GAMEDATA_<UInt32, _ITEMDATA_>.GetData(item_id);
        // Shows the received item's name in an alert at z -1300 on the main panel.
        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), string.Format(_STRINGDATA_.GetString(8928), itemData.pName));
    }

    public void CloseShowAllTypeWnd()
    {
        // Hiding the overlay also puts the title back to string 8901.
        MainScreen.self.ChangeTitleAndBg(8901, "mainscreen_title_red", string.Empty, string.Empty);
        m_ShowAllTypeWnd.SetActive(false);
    }

    public void CloseAllRankingWnd()
    {        
        m_TopThreeWnd.SetActive(true);
        m_AllRankingWnd.SetActive(false);
        m_ShowAllTypeWnd_MAP.gameObject.SetActive(true);
    }

    public void CloseMapWnd()
    {
        // OpenMapArea calls ResetPage, so the stages of the open area are destroyed and the area
        // menu is shown again.
        OpenMapArea();
    }
    #endregion
}

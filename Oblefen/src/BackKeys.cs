/*
 * Keeps a stack of UI window pairs for back navigation and drives one back button from it. Callers
 * push a (parent, child) pair with AddWnd each time a window opens over another. PlayBack, fired
 * by the button's click or by PlayBackFunc, pops the newest pair, closes or hides the child
 * through PlayBackInner, then shows or recreates the parent. The parent and child lists are
 * parallel stacks of equal length, while the record list only grows until ClearWnd and is read by
 * UnloadUnuse. PlayBackInner may itself push, clear or pop again, so the button's state is set
 * after it returns.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackKeys : MonoBehaviour {

    /// <summary>
    /// Identifies each window or sub-panel the stack can hold, numbered in blocks: 1–7, 1001–1028,
    /// 2001–2024, 3001–3011, 4001, 5001–5003 and 6001–6055. A member with no case in PlayBackInner,
    /// such as REWARD_WND or NULL, makes that step do nothing.
    /// </summary>
    public enum BackBtnType
    {
        MAIN_WND = 1,
        DAILY_GIFT_WND = 2,
        ADVENTURE_WND = 3,
        ADVENTURE_SET_WND = 4,
        WORKSHOP_WND = 5,
        CHANGE_MAIN_HERO_WND = 6,
        WEEKLY_GIFT_WND = 7,
        MAP_WND_LIST = 1001,
        MAP_AREA_WND = 1002,
        MAP_WND = 1003,
        MAP_WND_NOW = 1004,
        MAP_ITEMLIST_WND = 1005,
        TEAM_EDIT_WND = 1006,
        PVP_WND = 1007,
        PVP_WND_EDIT_MYTEAM = 1008,
        PVP_WND_EDIT_BATTLE_TEAM = 1009,
        PVP_WND_SHOP = 1010,
        PVP_WND_REVIEW = 1011,
        ACTIVITY_MAP_WND = 1012,
        ACTIVITY_MAP_RULE = 1013,
        ACTIVITY_MAP_RANKING = 1014,
        ACTIVITY_MAP_RANKING_ALL = 1015,
        ACTIVITY_MAP_CHANGE_BONUS = 1016,
        ACTIVITY_MAP_AREA = 1017,
        PVE_WND = 1018,
        PVE_CHOOSE_GUILDMEMBER_WND = 1019,
        PVE_EDITTEAM_WND = 1020,
        PVE_SELECTHERO_WND = 1021,
        PVE_SHOP_WND = 1022,
        POINTCOLLECTION_WND = 1023,
        POINTCOLLECTION_RULE = 1024,
        POINTCOLLECTION_RANKING = 1025,
        POINTCOLLECTION_RANKING_ALL = 1026,
        POINTCOLLECTION_CHANGE_BONUS = 1027,
        POINTCOLLECTION_READY = 1028,
        HERO_WND = 2001,
        HERO_MENU_WND = 2002,
        HERO_LEVEL_UP_WND = 2003,
        HERO_TACTIC_WND = 2004,
        HERO_REINFORCE_WND = 2005,
        HERO_REINFORCE_INNER_WND = 2006,
        HERO_MELTING_POT_WND = 2007,
        HERO_RANK_UP_WND = 2008,
        HERO_SELL_HERO_WND = 2009,
        HERO_SORT_WND = 2010,
        HERO_EXPLODE_WND = 2011,
        PRINCESS_WND = 2012,
        PRINCESS_QUEST_WND = 2013,
        MADEL_COLLECTION_WND = 2014,
        INTERACTIVE_WND = 2015,
        INTERACTIVE_GIFT_WND = 2016,
        INTERACTIVE_STORY_REVIEW_WND = 2017,
        EQUIP_WND = 2018,
        EQUIP_UPGRADE_WND = 2019,
        EQUIP_CHANGE_WND = 2020,
        PRINCESS_ANI_WND = 2021,
        HERO_RANK_UP_AWAKENING_WND = 2022,
        ITEM_APPOINT_WND = 2023,
        HERO_APPOINT_WND = 2024,
        SHOP_WND = 3001,
        DRAW_CARD_WND = 3002,
        DRAW_CARD_ANIM = 3003,
        DRAW_CARD_ANIM_INNER = 3004,
        BUY_SHOP_WND = 3005,
        SELECT_NUM_WND = 3006,
        RECOVER_AP_WND = 3007,
        DRAW_CARD_MENU = 3008,
        BUY_POINT_WND = 3009,
        CHARM_SHOP_WND = 3010,
        SHOP_STREET_WND = 3011,
        REWARD_WND = 4001,
        ALERT_HERO_SELECT = 5001,
        FRIEND_SELECT = 5002,
        ITEM_SELECT = 5003,
        QUEST_LIST_WND = 6001,
        QUEST_WND = 6002,
        QUEST_WND_QUEST_TIP = 6003,
        QUEST_WND_ITEM_TIP = 6004,
        EVENTBOOKWND = 6005,
        EVENTBOOK_MAIN_DATA = 6006,
        WORKSHOP_MENU_WND = 6007,
        MAIL_WND = 6008,
        MAIL_WND_READ_OBJ = 6009,
        MAIL_WND_WRITE_OBJ = 6010,
        VIENTIANEBOOK_WND = 6011,
        RANDOMSHOP_WND = 6012,
        COLLECTIONHERO_WND = 6013,
        VIENTIANEBOOKLittleTitle_WND = 6014,
        RANKINGBOARD_WND = 6015,
        RANKINGSORT_WND = 6016,
        ALLRANKING_WND = 6017,
        EVENT_WMD = 6018,
        SOCIAL_WND = 6019,
        SOCIAL_MENU_WND = 6020,
        GUILD_WND = 6021,
        GUILD_MEMBER_WND = 6022,
        GUILD_MONEY_TREE_WND = 6023,
        GUILD_MISSION_WND = 6024,
        GUILD_MISSION_STATUS = 6025,
        GUILD_MISSION_EDIT = 6026,
        GUILD_WORKSHOP_WND = 6027,
        GUILD_WORKSHOP_MENU_WND = 6028,
        GUILD_WORKSHOP_ITEM_WND = 6029,
        FRIEND_WND = 6030,
        FRIEND_DATA_TIP_BY_FRIEND_WND = 6031,
        FRIEND_DATA_TIP_BY_INVITE_FRIEND_BATTLE_WND = 6032,
        PARTY_WND = 6033,
        GUILD_LIST_WND = 6034,
        COMBINE_WND = 6035,
        ITEM_MENU = 6036,
        GIFT_BOX_WND = 6037,
        ITEM_DATA_WND = 6038,
        EQUIP_DATA_WND = 6039,
        ITEM_TIP_WND = 6040,
        ITEM_DROP_WND = 6041,
        COMBINEITEM_VIEW = 6042,
        COMBINEHEROVIEW = 6043,
        COMBINEAFTERCHOICE = 6044,
        COMBINECHOICEHERO = 6045,
        COMBINELIMITHEROVIEW = 6046,
        ANNOUNCE_WND = 6047,
        VARIOUS_INFO_WND = 6048,
        SYSTEM_SETTING_LIST = 6049,
        SYSTEM_SETTING_WND = 6050,
        HELP_WND = 6051,
        BATTLE_MENU = 6052,
        BATTLE_HELP = 6053,
        QUEST_FB_WND = 6054,

        /// <summary>
        /// Sentinel for "no window". GetChildType and GetParentype return it on an empty stack. The
        /// weekly-gift case pushes it as a parent, so that step later has nothing to restore.
        /// </summary>
        NULL = 6055,
    }

    public static BackKeys self;
    /// <summary>
    /// The back button's active state tracks whether any pair is stacked. AddWnd turns it on,
    /// ClearWnd turns it off, and PlayBack and RemoveOneWnd recompute it from the counts that
    /// remain.
    /// </summary>
    public UIButton m_BackBtn;
    /// <summary>
    /// Sprite on the button; Start swaps its icon for a region-specific one from the ui_common01
    /// atlas.
    /// </summary>
    public UISprite m_BackPic;

    // 父界面容器
    private List<BackBtnType> m_parentList = new List<BackBtnType>();
    // 子界面容器
    private List<BackBtnType> m_childList = new List<BackBtnType>();
    // 记录节点
    private List<BackBtnType> m_RecordList = new List<BackBtnType>();

    /// <summary>
    /// Wires the click and picks the icon once. UIEventListener passes the clicked GameObject to
    /// PlayBack, which never reads it.
    /// </summary>
    void Start()
    {
        // 物体侦听添加
        UIEventListener.Get(m_BackBtn.gameObject).onClick += PlayBack;

        // JP is checked before TI, so the JP icon wins if both checks hold; any other region gets
        // the plain m_BackPic icon.
        if (GData.CheckCountry_JP())
        {
            m_BackPic.LoadAndSetIconExbyAtlas(@"m_BackPic_JP", "ui_common01", true);
        }
        else if (GData.CheckCountry_TI())
        {
            m_BackPic.LoadAndSetIconExbyAtlas(@"m_BackPic_TI", "ui_common01", true);
        }
        else
        {
            m_BackPic.LoadAndSetIconExbyAtlas(@"m_BackPic", "ui_common01", true);
        }
    }
    /// <summary>
    /// Pushes one navigation step: the parent is the window to restore on back, the child the one
    /// to close. Both lists grow together, so index i of each describes the same step; PlayBack and
    /// the getters rely on this. Duplicates are allowed, so pushing the same pair twice takes two
    /// back presses to unwind.
    /// </summary>
    public void AddWnd(BackBtnType parentWnd, BackBtnType childWnd)
    {
        m_parentList.Add(parentWnd);
        m_childList.Add(childWnd);
        // The history gets both values and is never popped, so it holds every window pushed since
        // the last ClearWnd.
        m_RecordList.Add(parentWnd);
        m_RecordList.Add(childWnd);
        // Any push makes back available, even when the pair's parent is NULL.
        m_BackBtn.gameObject.SetActive(true);
    }
    /// <summary>
    /// Answers from the whole push history rather than the live stack. Checks run in order, so the
    /// invite-friend-battle panel forces false even when HERO_WND or MAP_WND was also recorded.
    /// </summary>
    public bool UnloadUnuse()
    {
        if (m_RecordList.Contains(BackKeys.BackBtnType.FRIEND_DATA_TIP_BY_INVITE_FRIEND_BATTLE_WND))
        {
            return false;
        }
        
        // HERO_WND or MAP_WND anywhere in the history is enough for true, even if its pair has
        // since been popped.
        if (m_RecordList.Contains(BackBtnType.HERO_WND))
        {
            return true;
        }
        else if (m_RecordList.Contains(BackBtnType.MAP_WND))
        {
            return true;
        }
        else if (m_RecordList.Count / 2 >= 2 || m_parentList.Count >= 2)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Drops the newest pair without calling PlayBackInner, so no window is closed or reopened and
    /// any window change is left to the caller. The history keeps both entries. On an empty stack
    /// it only refreshes the button.
    /// </summary>
    public void RemoveOneWnd()
    {
        if (m_parentList.Count > 0)
             m_parentList.RemoveAt(m_parentList.Count - 1);
        if (m_childList.Count > 0)
            m_childList.RemoveAt(m_childList.Count - 1);
        // Visibility follows the child list here and the parent list in PlayBack; with the lists
        // in step, both counts agree.
        m_BackBtn.gameObject.SetActive(m_childList.Count >= 1);
    }
    /// <summary>
    /// Empties the stack and the history together, so UnloadUnuse starts over and the getters
    /// return NULL. Open windows are left as they are.
    /// </summary>
    public void ClearWnd()
    {
        m_parentList.Clear();
        m_childList.Clear();
        m_RecordList.Clear();
        m_BackBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Depth of the stack, counted in pairs.
    /// </summary>
    public int GetCount()
    {
        return m_parentList.Count;
    }

    /// <summary>
    /// Newest child without popping, or NULL when empty. The emptiness test reads the parent list
    /// and relies on both lists having the same length.
    /// </summary>
    public BackBtnType GetChildType()
    {
        if (m_parentList.Count <= 0)
            return BackBtnType.NULL;

        return m_childList[m_childList.Count - 1];
    }

    /// <summary>
    /// Newest parent without popping, or NULL when empty. For example, after AddWnd(MAIN_WND,
    /// HERO_WND) this returns MAIN_WND and GetChildType returns HERO_WND.
    /// </summary>
    public BackBtnType GetParentype()
    {
        if (m_parentList.Count <= 0)
            return BackBtnType.NULL;

        return m_parentList[m_parentList.Count - 1];
    }

    /// <summary>
    /// Parameterless entry for callers with no clicked object; it has the same effect as pressing
    /// the button.
    /// </summary>
    public void PlayBackFunc()
    {
        PlayBack(null);
    }

    /// <summary>
    /// Undoes the newest step by popping the top pair first, then closing its child and showing its
    /// parent. Popping must come before PlayBackInner because several cases change the stack again
    /// (AddWnd re-pushes, ClearWnd, a nested PlayBack), and they must see the stack without the
    /// pair being undone. For example, with [(MAIN_WND, HERO_WND)], remove is 0, HERO_WND's window
    /// is destroyed, MAIN_WND's is shown or opened, and the button is hidden.
    /// </summary>
    public void PlayBack(GameObject go = null)
    {
        // Back presses are ignored while NetworkTask.m_Connecting is set; the stack and windows
        // stay as they are.
        if (TELRELIN.NetworkTasks.NetworkTask.m_Connecting != null)
            return;

        // With nothing to undo, the button keeps its current state.
        if (m_parentList.Count <= 0)
            return;
        
        // Index of the top pair, used for both lists on the assumption that they are the same
        // length.
        int remove = m_parentList.Count - 1;

        if (remove < 0)
            return;
        
        // 删除上个节点，显示前一个节点
        bool bHadRemoveChild = false;
        bool bHadRemoveParent = false;

        BackBtnType lastPhysicalChild = BackBtnType.NULL;
        BackBtnType lastPhysicalParent = BackBtnType.NULL;

        // Each list is checked on its own, so a shorter child list cannot throw; normally both
        // branches run.
        if (m_childList.Count > remove)
        {
            lastPhysicalChild = m_childList[remove];
            m_childList.RemoveAt(remove);
            bHadRemoveChild = true;
        }
        if (m_parentList.Count > remove)
        {
            lastPhysicalParent = m_parentList[remove];
            m_parentList.RemoveAt(remove);
            bHadRemoveParent = true;
        }

        // The child is handled before the parent, so the window being left is closed before the
        // one underneath is shown or recreated.
        if (bHadRemoveChild)
            PlayBackInner(lastPhysicalChild, false);

        if (bHadRemoveParent)
            PlayBackInner(lastPhysicalParent, true);
        
        // Read after PlayBackInner, so it reflects any push, clear or nested pop made during the
        // step. A WEEKLY_GIFT_WND parent, for example, re-pushes itself and keeps the button on.
        m_BackBtn.gameObject.SetActive(m_parentList.Count > 0);
    }   

    // 执行界面关闭或者显示
    private void PlayBackInner(BackBtnType btnType, bool bShow)
    {
        // Maps each BackBtnType to its window. bShow is true for the parent being returned to,
        // which is usually shown again with ObjShow or reopened when its object is gone. It is
        // false for the child being left, which is usually destroyed or closed. Several cases
        // ignore bShow or act on only one of its values.
        switch (btnType)
        {
            case BackBtnType.MAIN_WND:
                // The main window is recreated only when it is gone and needed. When it exists it
                // is hidden on leave rather than destroyed, so this case never tears it down.
                if (MainScreen.self.m_MainWnd == null && bShow)
                {
                    MainScreen.self.OpenMainWnd(null);
                }
                else if (MainScreen.self.m_MainWnd != null)
                {
                    MainScreen.self.m_MainWnd.ObjShow(bShow);
                }             
                break;
            // The usual pattern: reuse and show the live window, otherwise open a new one. On
            // leave it is destroyed at once with DestroyImmediate, so the MainScreen field
            // compares equal to null afterwards.
            case BackBtnType.DAILY_GIFT_WND:
                if (bShow)
                {
                    if (MainScreen.self.m_DailyGiftWnd != null)
                        MainScreen.self.m_DailyGiftWnd.ObjShow(true);
                    else
                        MainScreen.self.OpenDailyGiftWnd();
                }
                else
                {
                    if (MainScreen.self.m_DailyGiftWnd != null)
                        GameObject.DestroyImmediate(MainScreen.self.m_DailyGiftWnd.gameObject);
                }
                break;
            // Same pattern as the daily gift window; the reopen call receives this component's
            // GameObject as its argument.
            case BackBtnType.ADVENTURE_WND:
                if (bShow)
                {
                    if (MainScreen.self.m_AdvantureWnd != null)
                        MainScreen.self.m_AdvantureWnd.ObjShow(true);
                    else
                        MainScreen.self.OpenAdvantureWnd(gameObject);
                }
                else
                {
                    if (MainScreen.self.m_AdvantureWnd != null)
                        GameObject.DestroyImmediate(MainScreen.self.m_AdvantureWnd.gameObject);
                }
                break;
            // Only the leaving side is handled; returning to the adventure settings changes
            // nothing.
            case BackBtnType.ADVENTURE_SET_WND:
                if (!bShow)
                {
                    GeneralWnd<AdvantureSetWnd>.DestroyWnd();
                }
                break;
            case BackBtnType.WORKSHOP_WND:
                if (bShow)
                {
                    if (MainScreen.self.m_WorkShopWnd != null)
                        MainScreen.self.m_WorkShopWnd.ObjShow(true);
                    else
                        MainScreen.self.OpenWorkShopWnd(gameObject);
                }
                else
                {
                    if (MainScreen.self.m_WorkShopWnd != null)
                        GameObject.DestroyImmediate(MainScreen.self.m_WorkShopWnd.gameObject);
                }
                break;
            case BackBtnType.CHANGE_MAIN_HERO_WND:
                if (bShow)
                {
                    if (MainScreen.self.m_ChangeMainHeroWnd != null)
                        MainScreen.self.m_ChangeMainHeroWnd.ObjShow(true);
                    else
                    {
                        // A missing window is not opened directly; BtnMenuWnd.GetGuildData is
                        // called with this GameObject instead.
                        BtnMenuWnd.GetGuildData(gameObject);
                    }
                }
                else
                {
                    if (MainScreen.self.m_ChangeMainHeroWnd != null)
                        GameObject.DestroyImmediate(MainScreen.self.m_ChangeMainHeroWnd.gameObject);
                }
                break;
            case BackBtnType.WEEKLY_GIFT_WND:
                if (bShow)
                {
                    // Returning to the weekly gift pushes (NULL, WEEKLY_GIFT_WND) instead of
                    // showing anything. The next back press then destroys it, with no parent to
                    // restore.
                    MainScreen.self.m_BackKeys.AddWnd(BackBtnType.NULL, BackBtnType.WEEKLY_GIFT_WND);
                }
                else
                {
                    GeneralWnd<WeeklyGiftWnd>.DestroyWnd();
                }
                break;
                //-------------------------item----------------------/

            case BackBtnType.COMBINE_WND:
                // Returning to the combine screen re-pushes (ITEM_MENU, COMBINE_WND), so the next
                // back leads to the item menu. It then hides CombineItemView's button list and
                // switches CombineWnd to MAINSCREEN mode. This path needs a live CombineItemView
                // instance alongside CombineWnd.
                if (bShow)
                {
                    if (GeneralWnd<CombineWnd>.m_Self != null)
                    {
						MainScreen.self.m_BackKeys.AddWnd(BackBtnType.ITEM_MENU, BackBtnType.COMBINE_WND);
                        GeneralWnd<CombineItemView>.m_Self.m_CombineBtnList.SetActive(false);
                        GeneralWnd<CombineWnd>.m_Self.ChangeCombinType(CombineWnd.CombineType.MAINSCREEN);
                    }
                }
                break;
            case BackBtnType.COMBINEAFTERCHOICE:
                if (bShow)
                {
                    if (GeneralWnd<CombineWnd>.m_Self != null)
                    {
                        // Restores the CombineWnd mode that matches AfterChoice's current choice
                        // type; any other choice type leaves the mode unchanged.
                        if (GeneralWnd<AfterChoice>.m_Self.m_ChoiceType == AfterChoice.ChoiceType.CHOICEHERO)
                        {
                            GeneralWnd<CombineWnd>.m_Self.ChangeCombinType(CombineWnd.CombineType.CHOICEHERO);
                        }
                        else if (GeneralWnd<AfterChoice>.m_Self.m_ChoiceType == AfterChoice.ChoiceType.AFTERCHOICE)
                        {
                            GeneralWnd<CombineWnd>.m_Self.ChangeCombinType(CombineWnd.CombineType.AFTERCHOICE);
                        }
                    }
                }
                break;
            case BackBtnType.COMBINEHEROVIEW:
                // The hero detail window is destroyed before CombineWnd is switched back to
                // HEROVIEW mode.
                if (bShow)
                {
                    if (GeneralWnd<CombineHeroData>.m_Self != null)
                    {
                        GeneralWnd<CombineHeroData>.DestroyWnd();
                    }
                    if (GeneralWnd<CombineWnd>.m_Self != null)
                    {
                        GeneralWnd<CombineWnd>.m_Self.ChangeCombinType(CombineWnd.CombineType.HEROVIEW);
                    }
                }
                break;
            case BackBtnType.COMBINEITEM_VIEW:
                if (bShow)
                {
                    if (GeneralWnd<CombineItemData>.m_Self != null)
                    {
                        GeneralWnd<CombineItemData>.DestroyWnd();
                    }

                }
                break;
            // Returning to the gift box only hides its read panel; the box itself is not reopened.
            case BackBtnType.GIFT_BOX_WND:
                if (bShow)
                {
                    if (GeneralWnd<GiftBoxWnd>.m_Self != null)
                    {
                        GeneralWnd<GiftBoxWnd>.m_Self.m_GiftRead.gameObject.SetActive(false);
                    }
                }
                break;
            case BackBtnType.COMBINECHOICEHERO:
                    if (bShow)
                    {
                        if (GeneralWnd<CombineWnd>.m_Self != null)
                        {
                            GeneralWnd<CombineWnd>.m_Self.ChangeCombinType(CombineWnd.CombineType.CHOICEHERO);
                        }
                    }
                break;
            case BackBtnType.HERO_WND:
                if (bShow)
                {
                    if (MainScreen.self.m_HeroWnd != null)
                    {
                        MainScreen.self.m_HeroWnd.ObjShow(true);
                    }
                    else
                        MainScreen.self.OpenHeroWnd(null);
                }
                else
                {
                    if (MainScreen.self.m_HeroWnd != null)
                        GameObject.DestroyImmediate(MainScreen.self.m_HeroWnd.gameObject);
                }
                break;
            // If the map is alive, it leaves settings mode, refreshes its points, and gets its
            // title and background back. Otherwise the static m_NowPage is set to 1 before
            // OpenMapWndInner(false) rebuilds the map.
            case BackBtnType.MAP_WND_LIST:
                if (bShow)
                {
                    if (GeneralWnd<MapWnd2>.m_Self != null)
                    {
                        GeneralWnd<MapWnd2>.m_Self.m_bIsSetting = false;
                        GeneralWnd<MapWnd2>.m_Self.SetMapPoint();
                        MainScreen.self.ChangeTitleAndBg(507, "MapTitleBG", string.Empty, string.Empty);
                    }
                    else
                    {
                        MapWnd2.m_NowPage = 1;
                        MainScreen.self.OpenMapWndInner(false);
                    }
                }
                break;
            case BackBtnType.MAP_AREA_WND:
                if (bShow)
                {
                    if (GeneralWnd<MapWnd2>.m_Self != null)
                    {
                        // ClearWnd wipes the whole stack and history in the middle of PlayBack.
                        // The button state PlayBack sets afterwards then depends only on what is
                        // stacked after ToNextArea.
                        MainScreen.self.m_BackKeys.ClearWnd();
                        GeneralWnd<MapWnd2>.m_Self.ToNextArea();
                    }
                    else
                    {
                        // When the map is absent, page 2 is preset before rebuilding, where
                        // MAP_WND_LIST presets page 1.
                        MapWnd2.m_NowPage = 2;
                        MainScreen.self.OpenMapWndInner(false);
                    }
                }
                break;
            // Always rebuilds: an existing MapWnd2 is destroyed, the page is reset to 1, the map
            // is reopened with true and stage area m_uAreaID is selected. m_Self is used straight
            // after OpenMapWndInner, so that call must create the instance synchronously.
            case BackBtnType.MAP_WND:
                if (bShow)
                {
                    if (GeneralWnd<MapWnd2>.m_Self != null)
                        GeneralWnd<MapWnd2>.DestroyWnd();

                    MapWnd2.m_NowPage = 1;
                    MainScreen.self.OpenMapWndInner(true);
                    GeneralWnd<MapWnd2>.m_Self.SetSelectStageArea(MapWnd2.m_uAreaID);
                }
                break;
            case BackBtnType.MAP_WND_NOW:
                if (bShow)
                {
                    if (GeneralWnd<MapWnd2>.m_Self != null)
                        GeneralWnd<MapWnd2>.DestroyWnd();

                    // Page 3 is mapped back to page 1 with the stage area reselected. Any other
                    // page value is left as is and the map is reopened with false; for example,
                    // m_NowPage 2 is still set when the map reopens.
                    if (MapWnd2.m_NowPage == 3)
                    {
                        MapWnd2.m_NowPage = 1;
                        MainScreen.self.OpenMapWndInner(true);
                        GeneralWnd<MapWnd2>.m_Self.SetSelectStageArea(MapWnd2.m_uAreaID);
                    }
                    else
                        MainScreen.self.OpenMapWndInner(false);
                }
                break;

            case BackBtnType.TEAM_EDIT_WND:
                if (bShow)
                {
                    MainScreen.self.OpenTeamEditWnd();
                }
                else
                {
                    GeneralWnd<EditTeamWnd>.DestroyWnd();
                }
                break;
            // Leaving PvP opens the map before destroying PvPWnd. Returning only resets the title
            // and background; the window itself is not shown or recreated here.
            case BackBtnType.PVP_WND:
                if (!bShow)
                {
                    MainScreen.self.OpenMapWndInner(true);
                    GeneralWnd<PvPWnd>.DestroyWnd();
                }
                else
                {
                    MainScreen.self.ChangeTitleAndBg(8201, "MapTitleBG", string.Empty, string.Empty);
                }
                break;
            // PvP sub-panels act only on leave and only while their owner exists. Team edit,
            // battle team and review close through PvPWnd's own methods, and the shop destroys
            // PvPShopWnd.
            case BackBtnType.PVP_WND_EDIT_MYTEAM:
                if (!bShow)
                {
                    if (GeneralWnd<PvPWnd>.m_Self != null)
                        GeneralWnd<PvPWnd>.m_Self.CloseAndSaveTeam();
                }
                break;
            case BackBtnType.PVP_WND_SHOP:
                if (!bShow)
                {
                    if (GeneralWnd<PvPShopWnd>.m_Self != null)
                        GeneralWnd<PvPShopWnd>.DestroyWnd();
                }
                break;
            case BackBtnType.PVP_WND_EDIT_BATTLE_TEAM:
                if (!bShow)
                {
                    if (GeneralWnd<PvPWnd>.m_Self != null)
                        GeneralWnd<PvPWnd>.m_Self.CloseBattleTeam();
                }
                break;
            case BackBtnType.PVP_WND_REVIEW:
                if (!bShow)
                {
                    if (GeneralWnd<PvPWnd>.m_Self != null)
                        GeneralWnd<PvPWnd>.m_Self.CloseBattleReveiw();
                }
                break;
            case BackBtnType.ACTIVITY_MAP_WND:
                if (bShow)
                {
                    if (GeneralWnd<ActivityMapWnd>.m_Self == null)
                    {
                        // Returning when the activity map is gone does not open it here. Instead a
                        // C2M_GetActivityData packet is posted for the activity id held in
                        // m_CallBackActID.
                        TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetActivityData ProtocolData = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetActivityData();
                        ProtocolData.uActivityID = GData.PlayerParams.m_CallBackActID;
                        TELRELIN.NetworkTasks.NetworkTask.PostPacket(ProtocolData);
                    }
                }
                else
                {
                    // Leaving destroys the activity map and reopens the map through OpenMapWnd,
                    // passing m_MainMenu[1]'s GameObject as the argument.
                    GeneralWnd<ActivityMapWnd>.DestroyWnd();
                    MainScreen.self.OpenMapWnd(MainScreen.self.m_MainMenu[1].gameObject);
                }
                break;

            // The three cases fall through to one call, so each closes through CloseShowAllTypeWnd
            // on leave.
            case BackBtnType.ACTIVITY_MAP_RULE:
            case BackBtnType.ACTIVITY_MAP_RANKING:
            case BackBtnType.ACTIVITY_MAP_CHANGE_BONUS:
                if (!bShow)
                {
                    if (GeneralWnd<ActivityMapWnd>.m_Self != null)
                        GeneralWnd<ActivityMapWnd>.m_Self.CloseShowAllTypeWnd();
                }
                break;

            case BackBtnType.ACTIVITY_MAP_RANKING_ALL:
                if (!bShow)
                {
                    if (GeneralWnd<ActivityMapWnd>.m_Self != null)
                        GeneralWnd<ActivityMapWnd>.m_Self.CloseAllRankingWnd();
                }
                break;
            case BackBtnType.ACTIVITY_MAP_AREA:
                if (!bShow)
                {
                    if (GeneralWnd<ActivityMapWnd>.m_Self != null)
                        GeneralWnd<ActivityMapWnd>.m_Self.CloseMapWnd();
                }
                break;

            // Mirrors PVP_WND: leaving opens the map and destroys PvEWnd, and returning only
            // resets the title and background.
            case BackBtnType.PVE_WND:
                if (!bShow)
                {
                    MainScreen.self.OpenMapWndInner(true);
                    GeneralWnd<PvEWnd>.DestroyWnd();
                }
                else
                {
                    MainScreen.self.ChangeTitleAndBg(8318, "MapTitleBG", string.Empty, string.Empty);
                }
                break;
            // Leaving a PvE sub-step reopens the step before it inside the same PvEWnd instead of
            // destroying anything. Guild member choice goes back to the PvE main view, and hero
            // selection goes back to team editing.
            case BackBtnType.PVE_CHOOSE_GUILDMEMBER_WND:
                if (!bShow)
                {
                    if (GeneralWnd<PvEWnd>.m_Self != null)
                        GeneralWnd<PvEWnd>.m_Self.OpenPvEMainWnd();
                }
                break;
            case BackBtnType.PVE_EDITTEAM_WND:
                if (!bShow)
                {
                    if (GeneralWnd<PvEWnd>.m_Self != null)
                        GeneralWnd<PvEWnd>.m_Self.ClosePvEEditWnd();
                }
                break;
            case BackBtnType.PVE_SELECTHERO_WND:
                if (!bShow)
                {
                    if (GeneralWnd<PvEWnd>.m_Self != null)
                        GeneralWnd<PvEWnd>.m_Self.OpenPvEEditTeamWnd();
                }
                break;
            // On return, a live shop gets both ObjShow and SetActive; leaving destroys it.
            case BackBtnType.PVE_SHOP_WND:
                if (bShow)
                {
                    if (GeneralWnd<PvEShopWnd>.m_Self != null)
                    {
                        GeneralWnd<PvEShopWnd>.m_Self.ObjShow(true, null);
                        GeneralWnd<PvEShopWnd>.m_Self.gameObject.SetActive(true);
                    }
                }
                else
                {
                    GeneralWnd<PvEShopWnd>.DestroyWnd();
                }
                break;
            // Mirrors PVE_WND, including the same title id passed to ChangeTitleAndBg.
            case BackBtnType.POINTCOLLECTION_WND:
                if (!bShow)
                {
                    MainScreen.self.OpenMapWndInner(true);
                    GeneralWnd<PointCollectionWnd>.DestroyWnd();
                }
                else
                {
                    MainScreen.self.ChangeTitleAndBg(8318, "MapTitleBG", string.Empty, string.Empty);
                }
                break;
            case BackBtnType.POINTCOLLECTION_RULE:
            case BackBtnType.POINTCOLLECTION_RANKING:
            case BackBtnType.POINTCOLLECTION_CHANGE_BONUS:
                if (!bShow)
                {
                    if (GeneralWnd<PointCollectionWnd>.m_Self != null)
                        GeneralWnd<PointCollectionWnd>.m_Self.CloseShowAllTypeWnd();
                }
                break;

            // Leaving the ready panel calls ShowWnd(0) on the point collection window.
            case BackBtnType.POINTCOLLECTION_READY:
                if (!bShow)
                {
                    if (GeneralWnd<PointCollectionWnd>.m_Self != null)
                        GeneralWnd<PointCollectionWnd>.m_Self.ShowWnd(0);
                }
                break;

            case BackBtnType.POINTCOLLECTION_RANKING_ALL:
                if (!bShow)
                {
                    if (GeneralWnd<PointCollectionWnd>.m_Self != null)
                        GeneralWnd<PointCollectionWnd>.m_Self.CloseAllRankingWnd();
                }
                break;

            // Returning to a hero's menu first checks that HeroMenuWnd.m_HeroDBData.lUniqID is
            // still in the player's hero table; if not, PlayBack runs again to unwind one more
            // pair. Example: with [(HERO_WND, HERO_MENU_WND), (HERO_MENU_WND, HERO_LEVEL_UP_WND)]
            // and the hero gone, the outer call destroys the level-up window. The nested call then
            // destroys the hero menu and shows HERO_WND. The nested call also returns early while
            // a connection is pending.
            case BackBtnType.HERO_MENU_WND:
                if (bShow)
                {
                    if (GeneralWnd<HeroMenuWnd>.m_Self != null)
                    {
                        if (GData.PlayerParams.m_HeroDatas.ContainsKey(HeroMenuWnd.m_HeroDBData.lUniqID))
                        {
                            // Title and background are set before the menu is shown; the same call
                            // comes before reopening below.
                            MainScreen.self.ChangeTitleAndBg(503, "mainscreen_title_red", string.Empty, string.Empty);
                            GeneralWnd<HeroMenuWnd>.m_Self.ObjShow(true);
                        }
                        else
                        {
                            PlayBack(null);
                        }
                    }
                    else
                    {
                        if (!GData.PlayerParams.m_HeroDatas.ContainsKey(HeroMenuWnd.m_HeroDBData.lUniqID))
                        {
                            PlayBack(null);                            
                        }
                        else
                        {
                            MainScreen.self.ChangeTitleAndBg(503, "mainscreen_title_red", string.Empty, string.Empty);
                            MainScreen.self.OpenHeroMenuWnd(HeroMenuWnd.m_HeroDBData);
                        }
                    }
                }
                else
                {
                    GeneralWnd<HeroMenuWnd>.DestroyWnd();
                }
                break;
            // On return a live level-up window is refreshed with UpdateValue and reactivated; it
            // is never recreated here.
            case BackBtnType.HERO_LEVEL_UP_WND:
                if (bShow)
                {
                    if (GeneralWnd<HeroLevelUpWnd>.m_Self != null)
                    {
                        GeneralWnd<HeroLevelUpWnd>.m_Self.UpdateValue();
                        GeneralWnd<HeroLevelUpWnd>.m_Self.gameObject.SetActive(true);
                    }
                }
                else
                {
                    GeneralWnd<HeroLevelUpWnd>.DestroyWnd();
                }
                break;
            case BackBtnType.EQUIP_WND:
                if (bShow)
                {
                    if (GeneralWnd<EquipWnd>.m_Self != null)
                    {
                        GeneralWnd<EquipWnd>.m_Self.ObjShow(true);
                        GeneralWnd<EquipWnd>.m_Self.gameObject.SetActive(true);
                        // Only x is reset to 0, keeping y and z, so a window moved sideways sits
                        // back at x = 0.
                        GeneralWnd<EquipWnd>.m_Self.transform.localPosition = new Vector3(0, GeneralWnd<EquipWnd>.m_Self.transform.localPosition.y, GeneralWnd<EquipWnd>.m_Self.transform.localPosition.z);
                    }
                }
                else
                {
                    GeneralWnd<EquipWnd>.DestroyWnd();
                }
                break;
            case BackBtnType.EQUIP_CHANGE_WND:
                if (bShow)
                {
                    if (GeneralWnd<EquipChangeWnd>.m_Self != null)
                    {
                        GeneralWnd<EquipChangeWnd>.m_Self.ObjShow(true);
                        GeneralWnd<EquipChangeWnd>.m_Self.gameObject.SetActive(true);
                    }
                }
                else
                {
                    GeneralWnd<EquipChangeWnd>.DestroyWnd();
                }
                break;
            case BackBtnType.EQUIP_UPGRADE_WND:
                if (bShow)
                {
                    // Returning to the upgrade window is not supported. ShowMsgAndOpenMainWnd is
                    // given a message built from string 5323 and a fixed tag instead.
                    GData.ShowMsgAndOpenMainWnd(TELRELIN.GameData._STRINGDATA_.GetString(5323) + ":BackBtnType.EQUIP_UPGRADE_WND:bShow = true");
                }
                else
                {
                    GeneralWnd<EquipUpgradeWnd2>.DestroyWnd();
                }
                break;
            // bShow is only consulted when the window exists; when it is gone,
            // OpenMeltingPotWnd(false) runs whether showing or leaving.
            case BackBtnType.HERO_MELTING_POT_WND:
                if (MainScreen.self.m_MeltingPotWnd != null)
                {
                    if (!bShow)
                    {
                        GameObject.DestroyImmediate(MainScreen.self.m_MeltingPotWnd.gameObject);
                    }
                    else
                    {
                        MainScreen.self.m_MeltingPotWnd.ObjShow(true);
                    }
                }
                else
                {
                    MainScreen.self.OpenMeltingPotWnd(false);
                }
                break;
            case BackBtnType.HERO_RANK_UP_WND:
                if (bShow)
                {
                    if (GeneralWnd<HeroRankUpWnd>.m_Self != null)
                    {
                        GeneralWnd<HeroRankUpWnd>.m_Self.ObjShow(true);
                    }
                }
                else
                {
                    GeneralWnd<HeroRankUpWnd>.DestroyWnd();
                }
                break;
            case BackBtnType.HERO_RANK_UP_AWAKENING_WND:
                if (bShow)
                {
                    if (GeneralWnd<HeroRankUpAwakeningWnd>.m_Self != null)
                    {
                        GeneralWnd<HeroRankUpAwakeningWnd>.m_Self.ObjShow(true);
                    }
                }
                else
                {
                    GeneralWnd<HeroRankUpAwakeningWnd>.DestroyWnd();
                }
                break;
            case BackBtnType.HERO_EXPLODE_WND:
                if (bShow)
                {
                    if (GeneralWnd<ExplodeWnd>.m_Self != null)
                    {
                        GeneralWnd<ExplodeWnd>.m_Self.ObjShow(true);
                    }
                }
                else
                {
                    GeneralWnd<ExplodeWnd>.DestroyWnd();
                }
                break;
            case BackBtnType.PRINCESS_WND:
                if (bShow)
                {
                    if (GeneralWnd<PrincessWnd>.m_Self != null)
                    {
                        GeneralWnd<PrincessWnd>.m_Self.ObjShow(true);
                    }
                }
                else
                {
                    GeneralWnd<PrincessWnd>.DestroyWnd();

                    // Leaving also plays the 05_lvup_take01 track from ResDATA/BGM and reactivates
                    // ChangeMainHeroWnd if it is still alive.
                    GData.soundManager.PlayBgm("05_lvup_take01", "ResDATA/BGM", false);

                    if (MainScreen.self.m_ChangeMainHeroWnd != null)
                    {
                        MainScreen.self.m_ChangeMainHeroWnd.gameObject.SetActive(true);
                    }
                }
                break;
            case BackBtnType.PRINCESS_QUEST_WND:
                if (bShow)
                {
                    if (GeneralWnd<PrincessQuestWnd>.m_Self != null)
                    {
                        GeneralWnd<PrincessQuestWnd>.m_Self.ObjShow(true);
                    }
                }
                else
                {
                    GeneralWnd<PrincessQuestWnd>.DestroyWnd();
                }
                break;
            // This case and the item list case below destroy their window whatever bShow is.
            case BackBtnType.PRINCESS_ANI_WND:
                if (GeneralWnd<LikeAbilityWnd>.m_Self != null)
                {
                    GeneralWnd<LikeAbilityWnd>.DestroyWnd();
                }
                break;
            case BackBtnType.MAP_ITEMLIST_WND:
                if (GeneralWnd<ItemListWnd>.m_Self != null)
                {
                    GeneralWnd<ItemListWnd>.DestroyWnd();
                }
                break;
            case BackBtnType.EVENT_WMD:
                if (bShow)
                {
                    if (GeneralWnd<EventWnd>.m_Self != null)
                    {
                        GeneralWnd<EventWnd>.m_Self.ObjShow(true);
                    }
                }
                else
                {
                    GeneralWnd<EventWnd>.DestroyWnd();
                }
                break;
            case BackBtnType.MADEL_COLLECTION_WND:
                if (bShow)
                {
                    if (GeneralWnd<MadelCollectionWnd>.m_Self != null)
                    {
                        GeneralWnd<MadelCollectionWnd>.m_Self.ObjShow(true);
                    }
                }
                else
                {
                    GeneralWnd<MadelCollectionWnd>.DestroyWnd();
                }
                break;
            case BackBtnType.INTERACTIVE_WND:
                if (bShow)
                {
                    if (GeneralWnd<InteractiveWnd>.m_Self != null)
                    {
                        GeneralWnd<InteractiveWnd>.m_Self.ObjShow(true);
                    }
                }
                else
                {
                    GeneralWnd<InteractiveWnd>.DestroyWnd();
                }
                break;
            case BackBtnType.INTERACTIVE_GIFT_WND:
                if (!bShow)
                {
                    GeneralWnd<GivePresentWnd>.DestroyWnd();
                }
                break;
            case BackBtnType.INTERACTIVE_STORY_REVIEW_WND:
                if (!bShow)
                {
                    GeneralWnd<FavorabilityStoryReviewWnd>.DestroyWnd();
                }
                break;
            case BackBtnType.ITEM_APPOINT_WND:
                if (!bShow)
                {
                    GeneralWnd<ItemAppointWnd>.DestroyWnd();
                }
                break;
            case BackBtnType.HERO_APPOINT_WND:
                if (!bShow)
                {
                    GeneralWnd<HeroAppointWnd>.DestroyWnd();
                }
                break;
            // bShow is ignored: every live hero-select panel gets ClickLabelTip(null), and more
            // than one can fire. Each condition walks the owner chain with null checks, so only
            // live panels are touched.
            case BackBtnType.HERO_SORT_WND:
                // The hero window's own panel is used only when no rank-up, melting pot, explode
                // or medal window is open, since each of those has its own panel handled below.
                if (MainScreen.self.m_HeroWnd != null &&
                    GeneralWnd<HeroRankUpWnd>.m_Self == null &&
                    MainScreen.self.m_MeltingPotWnd == null &&
                    GeneralWnd<ExplodeWnd>.m_Self == null &&
					GeneralWnd<MadelCollectionWnd>.m_Self == null)
                {
                    if (MainScreen.self.m_HeroWnd.m_HeroSelectWnd != null)
                    {
                        MainScreen.self.m_HeroWnd.m_HeroSelectWnd.ClickLabelTip(null);
                    }
                }

                if (GeneralWnd<EditTeamWnd>.m_Self != null && GeneralWnd<EditTeamWnd>.m_Self.m_AlertHeroSelectWnd != null &&
                    GeneralWnd<EditTeamWnd>.m_Self.m_AlertHeroSelectWnd.m_HeroSelectWnd != null)
                {
                    GeneralWnd<EditTeamWnd>.m_Self.m_AlertHeroSelectWnd.m_HeroSelectWnd.ClickLabelTip(null);
                }

                if (GeneralWnd<AdvantureSetWnd>.m_Self != null && GeneralWnd<AdvantureSetWnd>.m_Self.m_SelectHeroWnd != null &&
                    GeneralWnd<AdvantureSetWnd>.m_Self.m_SelectHeroWnd.m_HeroSelectWnd != null)
                {
                    GeneralWnd<AdvantureSetWnd>.m_Self.m_SelectHeroWnd.m_HeroSelectWnd.ClickLabelTip(null);
                }

                if (MainScreen.self.m_ChangeMainHeroWnd != null &&
                    MainScreen.self.m_ChangeMainHeroWnd.m_SelectHeroWnd != null &&
                    MainScreen.self.m_ChangeMainHeroWnd.m_SelectHeroWnd.m_HeroSelectWnd != null)
                {
                    MainScreen.self.m_ChangeMainHeroWnd.m_SelectHeroWnd.m_HeroSelectWnd.ClickLabelTip(null);
                }

                if (MainScreen.self.m_MeltingPotWnd != null && MainScreen.self.m_MeltingPotWnd.m_SelectWnd != null &&
                    MainScreen.self.m_MeltingPotWnd.m_SelectWnd.m_HeroSelectWnd != null)
                {
                    MainScreen.self.m_MeltingPotWnd.m_SelectWnd.m_HeroSelectWnd.ClickLabelTip(null);
                }

                if (GeneralWnd<HeroRankUpWnd>.m_Self != null && GeneralWnd<HeroRankUpWnd>.m_Self.m_SelectWnd != null && 
                    GeneralWnd<HeroRankUpWnd>.m_Self.m_SelectWnd.m_HeroSelectWnd != null)
                {
                    GeneralWnd<HeroRankUpWnd>.m_Self.m_SelectWnd.m_HeroSelectWnd.ClickLabelTip(null);
                }
                
                // PvP's panel is used only while PvPWnd's object is active, not merely alive.
                if(GeneralWnd<PvPWnd>.m_Self != null && GeneralWnd<PvPWnd>.m_Self.gameObject.activeSelf == true && GeneralWnd<PvPWnd>.m_Self.m_AlertHeroSelectWnd != null &&
                    GeneralWnd<PvPWnd>.m_Self.m_AlertHeroSelectWnd.m_HeroSelectWnd != null)
                {
                    GeneralWnd<PvPWnd>.m_Self.m_AlertHeroSelectWnd.m_HeroSelectWnd.ClickLabelTip(null);
                }
                if (GeneralWnd<ExplodeWnd>.m_Self != null && GeneralWnd<ExplodeWnd>.m_Self.m_SelectWnd != null &&
                    GeneralWnd<ExplodeWnd>.m_Self.m_SelectWnd.m_HeroSelectWnd != null)
                {
                    GeneralWnd<ExplodeWnd>.m_Self.m_SelectWnd.m_HeroSelectWnd.ClickLabelTip(null);
                }
                if (GeneralWnd<GuildMissionWnd>.m_Self != null && GeneralWnd<GuildMissionWnd>.m_Self.m_AlertHeroSelectWnd != null &&
                    GeneralWnd<GuildMissionWnd>.m_Self.m_AlertHeroSelectWnd.m_HeroSelectWnd != null)
                {
                    GeneralWnd<GuildMissionWnd>.m_Self.m_AlertHeroSelectWnd.m_HeroSelectWnd.ClickLabelTip(null);
                }

				if (GeneralWnd<MadelCollectionWnd>.m_Self != null && GeneralWnd<MadelCollectionWnd>.m_Self.m_SelectWnd != null &&
				    	GeneralWnd<MadelCollectionWnd>.m_Self.m_SelectWnd.m_HeroSelectWnd != null)
				{
					GeneralWnd<MadelCollectionWnd>.m_Self.m_SelectWnd.m_HeroSelectWnd.ClickLabelTip(null);
				}

                // The party's panel sits one level deeper, under m_PartyObj.
                if (GeneralWnd<PartyWnd>.m_Self != null && GeneralWnd<PartyWnd>.m_Self.m_PartyObj != null &&
                GeneralWnd<PartyWnd>.m_Self.m_PartyObj.m_AlertHeroSelectWnd != null &&
                    GeneralWnd<PartyWnd>.m_Self.m_PartyObj.m_AlertHeroSelectWnd.m_HeroSelectWnd != null)
                    {
                        GeneralWnd<PartyWnd>.m_Self.m_PartyObj.m_AlertHeroSelectWnd.m_HeroSelectWnd.ClickLabelTip(null);
                    }
                break;
            // A missing draw-card window is opened only when showing; leaving with no window does
            // nothing.
            case BackBtnType.DRAW_CARD_WND:
                if (MainScreen.self.m_DrawCardWnd != null)
                {
                    if (bShow)
                    {
                        MainScreen.self.m_DrawCardWnd.ObjShow(true);
                    }
                    else
                    {
                        GameObject.DestroyImmediate(MainScreen.self.m_DrawCardWnd.gameObject);
                    }
                }
                else if (bShow)
                {
                    MainScreen.self.OpenDrawCardWnd();
                }
                break;
            case BackBtnType.DRAW_CARD_ANIM:
                if ((DrawCardAnim.self != null) && !bShow)
                {
                    GameObject.DestroyImmediate(DrawCardAnim.self.gameObject);
                }
                break;
            case BackBtnType.DRAW_CARD_ANIM_INNER:
                if (HeroDetailWnd.m_Self != null && !bShow)
                {
                    GeneralWnd<HeroDetailWnd>.DestroyWnd();
                }
                break;
            // Returning destroys the hero detail first, then shows the live shop. If the shop is
            // gone, GetPointShopData(null) is called instead of opening it directly.
            case BackBtnType.BUY_SHOP_WND:
                if (bShow)
                {
                    if (BuyShopheroData.m_Self != null)
                        GeneralWnd<BuyShopheroData>.DestroyWnd();

                    if (GeneralWnd<BuyShopWnd>.m_Self != null)
                    {
					    GeneralWnd<BuyShopWnd>.m_Self.ObjShow(true, null);
                        GeneralWnd<BuyShopWnd>.m_Self.gameObject.SetActive(true);
                    }
                    else
                    {
                        MainScreen.self.GetPointShopData(null);
                    }
                }
                else
                {
                    GeneralWnd<BuyShopWnd>.DestroyWnd();
                }
                break;
            // bShow is ignored: the number picker of every open shop is closed, using each shop's
            // m_SelectNumWnd once the shop exists.
            case BackBtnType.SELECT_NUM_WND:
                if (GeneralWnd<BuyShopWnd>.m_Self != null)
                {
                    GeneralWnd<BuyShopWnd>.m_Self.m_SelectNumWnd.CloseWnd();
                }

                if (GeneralWnd<CharmShopWnd>.m_Self != null)
                {
                    GeneralWnd<CharmShopWnd>.m_Self.m_SelectNumWnd.CloseWnd();
                }

                if (GeneralWnd<RandomShopWnd>.m_Self != null)
                {
                    GeneralWnd<RandomShopWnd>.m_Self.m_SelectNumWnd.CloseWnd();
                }

                if (GeneralWnd<PvPShopWnd>.m_Self != null)
                {
                    GeneralWnd<PvPShopWnd>.m_Self.m_SelectNumWnd.CloseWnd();
                }

                if (GeneralWnd<PvEShopWnd>.m_Self != null)
                {
                    GeneralWnd<PvEShopWnd>.m_Self.m_SelectNumWnd.CloseWnd();
                }
                break;
            // bShow is passed as the tween's forward flag on both recover-AP instances that exist.
            case BackBtnType.RECOVER_AP_WND:
                if (RecoverApWnd.m_Self != null)
                {
                    RecoverApWnd.m_Self.m_Tween.Play(bShow);
                }

                if (MainScreen.self.m_RecoverApWnd != null)
                {
                    MainScreen.self.m_RecoverApWnd.m_Tween.Play(bShow);
                }
                break;
            case BackBtnType.ALERT_HERO_SELECT:
                if (AlertHeroSelectWnd.self != null && !bShow)
                {
                    GameObject.DestroyImmediate(AlertHeroSelectWnd.self.gameObject);
                }
                break;
            case BackBtnType.FRIEND_SELECT:
                if (!bShow)
                {
                    GeneralWnd<FriendSelectWnd>.DestroyWnd();
                }
                break;
            case BackBtnType.ITEM_SELECT:
                if(!bShow)
                {
                    GeneralWnd<ItemSelectWnd>.DestroyWnd();
                }
                break;
            // A recreated quest list gets (MAIN_WND, QUEST_LIST_WND) pushed again, so a later back
            // returns to the main window. An existing list is only shown and gets no new pair.
            case BackBtnType.QUEST_LIST_WND:
                if (bShow)
                {
                    if (MainScreen.self.m_QuestWndList != null)
                    {
                        MainScreen.self.m_QuestWndList.ObjShow(true);
                    }
                    else
                    {
                        MainScreen.self.OpenQuestListWnd();
                        MainScreen.self.m_BackKeys.AddWnd(BackBtnType.MAIN_WND, BackBtnType.QUEST_LIST_WND);
                    }
                }
                else if (MainScreen.self.m_QuestWndList != null)
                {
                    GameObject.DestroyImmediate(MainScreen.self.m_QuestWndList.gameObject);
                }
                break;
            case BackBtnType.QUEST_WND:
                // Acts only when both the list and its quest window exist.
                if(MainScreen.self.m_QuestWndList != null && MainScreen.self.m_QuestWndList.m_QuestWnd != null)
                {
                    if (bShow)
                    {
                        MainScreen.self.m_QuestWndList.m_QuestWnd.ObjShow(bShow);
                    }
                    else
                    {
                        GameObject.DestroyImmediate(MainScreen.self.m_QuestWndList.m_QuestWnd.gameObject);
                    }
                }
                break;
            // Only leaving is handled: the tip is hidden with SetQuestTipPlay(false, 0.25f).
            case BackBtnType.QUEST_WND_QUEST_TIP:
                if (bShow)
                {

                }
                else
                {
                    if (MainScreen.self.m_QuestWndList != null && MainScreen.self.m_QuestWndList.m_QuestWnd != null)
                    {
                        MainScreen.self.m_QuestWndList.m_QuestWnd.SetQuestTipPlay(false, 0.25f);
                    }
                }
                break;
            case BackBtnType.DRAW_CARD_MENU:
                if (DrawHeroMenuWnd.m_Self != null)
                {
                    DrawHeroMenuWnd.m_Self.CloseWnd();
                }
                break;
            case BackBtnType.BUY_POINT_WND:
                if(bShow)
                {
                    if (GeneralWnd<BuyPointWnd>.m_Self != null)
                    {
                        GeneralWnd<BuyPointWnd>.m_Self.ObjShow(true, true);
                        GeneralWnd<BuyPointWnd>.m_Self.gameObject.SetActive(true);

                    }
                }
                else
                {
                    GeneralWnd<BuyPointWnd>.DestroyWnd();
                }
                break;
            case BackBtnType.CHARM_SHOP_WND:
                if(bShow)
                {
                    if (GeneralWnd<CharmShopWnd>.m_Self != null)
                    {
					    GeneralWnd<CharmShopWnd>.m_Self.ObjShow(true, null);
                        GeneralWnd<CharmShopWnd>.m_Self.gameObject.SetActive(true);
                    }
                }
                else
                {
                    GeneralWnd<CharmShopWnd>.DestroyWnd();
                }
                break;
            // When the shop street is absent on return, OpenShopWnd(null) reopens it.
            case BackBtnType.SHOP_STREET_WND:
                if (GeneralWnd<ShopStreetWnd>.m_Self != null)
                {
                    if (bShow)
                        GeneralWnd<ShopStreetWnd>.m_Self.ObjShow(true);
                    else
                        GameObject.DestroyImmediate(GeneralWnd<ShopStreetWnd>.m_Self.gameObject);
                }
                else if (bShow)
                {
                    MainScreen.self.OpenShopWnd(null);
                }
                break;
            // The event book is toggled with bShow and never destroyed; the main-data case below
            // toggles only its m_MainDataWnd object.
            case BackBtnType.EVENTBOOKWND:
                if (MainScreen.self.m_QuestWndList != null && MainScreen.self.m_QuestWndList.m_EventBookWnd != null)
                {
                    MainScreen.self.m_QuestWndList.m_EventBookWnd.ObjShow(bShow);
                }
                break;
            case BackBtnType.EVENTBOOK_MAIN_DATA:
                if (MainScreen.self.m_QuestWndList != null && MainScreen.self.m_QuestWndList.m_EventBookWnd != null)
                {
                    MainScreen.self.m_QuestWndList.m_EventBookWnd.m_MainDataWnd.SetActive(bShow);
                }
                break;
            case BackBtnType.WORKSHOP_MENU_WND:
                if (MainScreen.self.m_WorkShopWnd != null && MainScreen.self.m_WorkShopWnd.m_WorkShopMenu != null && !bShow)
                {
                    MainScreen.self.m_WorkShopWnd.m_WorkShopMenu.OnClickCancel(null);
                }
                break;
            case BackBtnType.SOCIAL_WND:
                if (MainScreen.self.m_SocialWnd != null)
                {
                    MainScreen.self.m_SocialWnd.ObjShow(bShow);
                }
                else if(bShow == true)
                {
                    MainScreen.self.OpenSocialWnd();
                }
                break;
            // Guild windows are reopened on return through their MainScreen open call, with no
            // check for a live instance; leaving destroys them.
            case BackBtnType.GUILD_WND:
                if (bShow)
                {
                    MainScreen.self.OpenGuildWnd();
                }
                else
                {
                    GeneralWnd<GuildWnd_Ver2>.DestroyWnd();
                }
                break;

            case BackBtnType.GUILD_MEMBER_WND:
                if (bShow)
                {
                    MainScreen.self.OpenGuildMember();
                }
                else
                {
                    GeneralWnd<GuildMemberWnd>.DestroyWnd();
                }
                break;

            case BackBtnType.GUILD_MONEY_TREE_WND:
                if (bShow)
                {
                    MainScreen.self.OpenGuildMoneyTree();
                }
                else
                {
                    GeneralWnd<GuildMoneyTreeWnd>.DestroyWnd();
                }
                break;

            case BackBtnType.GUILD_WORKSHOP_WND:
                if (bShow)
                {
                    MainScreen.self.OpenGuildWorkShop();
                }
                else
                {
                    GeneralWnd<GuildWorkShopWnd>.DestroyWnd();
                }
                break;

            case BackBtnType.GUILD_MISSION_WND:
                if (bShow)
                {
                    MainScreen.self.OpenGuildMission();
                }
                else
                {
                    GeneralWnd<GuildMissionWnd>.DestroyWnd();


                    // Leaving the guild mission also plays the 05_lvup_take01 track, as
                    // PRINCESS_WND does.
                    GData.soundManager.PlayBgm("05_lvup_take01", "ResDATA/BGM", false);
                }
                break;
            // These two ignore bShow: the status case always shows the mission window, and the
            // edit case always returns it to status.
            case BackBtnType.GUILD_MISSION_STATUS:
                if (GeneralWnd<GuildMissionWnd>.m_Self != null)
                {
                    GeneralWnd<GuildMissionWnd>.m_Self.ObjShow(true);
                }
                break;
            case BackBtnType.GUILD_MISSION_EDIT:
                if (GeneralWnd<GuildMissionWnd>.m_Self != null)
                {
                    GeneralWnd<GuildMissionWnd>.m_Self.ReturnToStatus();
                }
                break;
            // Guild workshop sub-panels close through the workshop window whatever bShow is: the
            // menu through its cancel handler, the item panel through PlayAnim(false).
            case BackBtnType.GUILD_WORKSHOP_MENU_WND:
                if (GeneralWnd<GuildWorkShopWnd>.m_Self != null)
                {
                    GeneralWnd<GuildWorkShopWnd>.m_Self.m_GuildWorkShopMenu.OnClickCancel(null);
                }
                break;
            case BackBtnType.GUILD_WORKSHOP_ITEM_WND:
                if (GeneralWnd<GuildWorkShopWnd>.m_Self != null)
                {
                    GeneralWnd<GuildWorkShopWnd>.m_Self.m_GuildWorkShopItemWnd.PlayAnim(false);
                }
                break;
            // Only toggled through ObjShow while it exists; a missing friend window is neither
            // opened nor destroyed here.
            case BackBtnType.FRIEND_WND:
                if (MainScreen.self.m_FriendWnd != null)
                {
                    MainScreen.self.m_FriendWnd.ObjShow(bShow);
                }
                else if (MainScreen.self.m_FriendWnd != null && !bShow)
                {
                    GameObject.DestroyImmediate(MainScreen.self.m_FriendWnd.gameObject);
                }
                break;
            case BackBtnType.FRIEND_DATA_TIP_BY_FRIEND_WND:
                if (MainScreen.self.m_FriendWnd != null && MainScreen.self.m_FriendWnd.m_FriendDataTip != null && !bShow)
                {
                    MainScreen.self.m_FriendWnd.m_FriendDataTip.CloseFriendDataTip(null);
                }
                break;
            // Toggled with bShow. While this type is in the history, UnloadUnuse returns false.
            case BackBtnType.FRIEND_DATA_TIP_BY_INVITE_FRIEND_BATTLE_WND:
                if(GeneralWnd<InviteFriendBattleWnd>.m_Self != null)
                {
                    GeneralWnd<InviteFriendBattleWnd>.m_Self.ObjShow(bShow);
                }
                break;
            // bShow is ignored, and the party window is always destroyed at the end. A nonzero
            // FriendInviteID first opens the invite-friend-battle window for uMapID; zero saves
            // the party with SaveParty(null) instead. With no PartyWnd, the case exits at once.
            case BackBtnType.PARTY_WND:
                if (GeneralWnd<PartyWnd>.m_Self == null)
                    break;
                if (GeneralWnd<PartyWnd>.m_Self.m_SendNeedData.send.FriendInviteID != 0 )
                {
                    MainScreen.self.OpenInviteFriendBattleWnd(GeneralWnd<PartyWnd>.m_Self.m_SendNeedData.send.uMapID);
                }
                else
                {
                    GeneralWnd<PartyWnd>.m_Self.SaveParty(null);
                }
                GeneralWnd<PartyWnd>.DestroyWnd();
                break;
            case BackBtnType.SOCIAL_MENU_WND:
                if(SocialMenuWnd.self != null)
                {
                    if(bShow == false)
                    {
                        SocialMenuWnd.self.CloseAndDestroyWnd();
                    }
                }
                break;
            case BackBtnType.VIENTIANEBOOK_WND:
                if (bShow == false)
                {
                    GeneralWnd<VientianeBookWnd>.DestroyWnd();
                }
                break;
            case BackBtnType.RANDOMSHOP_WND:
                if (bShow == false)
                {
                    GeneralWnd<RandomShopWnd>.DestroyWnd();
                }
                break;
            // Leaving these panels, this one and the little-title one below, sends the live
            // VientianeBookWnd back to its story-data or big-title view.
            case BackBtnType.COLLECTIONHERO_WND:
                if (bShow == false)
                    GeneralWnd<VientianeBookWnd>.m_Self.OpenStoryDataWndForBackKeys();
                break;
            case BackBtnType.VIENTIANEBOOKLittleTitle_WND:
                if (bShow == false)
                    GeneralWnd<VientianeBookWnd>.m_Self.OpenBigTitleForBackKeys();
                break;
            // Ranking panels act through RankingBoardWnd on leave: the board runs PlayAnim(false),
            // the sort view closes, and the full ranking returns to the top-three view.
            case BackBtnType.RANKINGBOARD_WND:
                if (bShow == false)
                {
                    GeneralWnd<RankingBoardWnd>.m_Self.PlayAnim(false);
                }
                break;
            case BackBtnType.RANKINGSORT_WND:
                if (bShow == false)
                {
                    GeneralWnd<RankingBoardWnd>.m_Self.CloseSortRanking();
                }
                break;
            case BackBtnType.ALLRANKING_WND:
                if (bShow == false)
                {
                    GeneralWnd<RankingBoardWnd>.m_Self.OpenTopThreeWnd();
                }
                break;
            case BackBtnType.ITEM_MENU:
                if (bShow)
                {
                    if (MainScreen.self.m_ItemMenu != null)
                        MainScreen.self.m_ItemMenu.ObjShow(true);
                    else
                        MainScreen.self.OpenItemMenuWnd(gameObject);
                }
                else
                {
                    if (MainScreen.self.m_ItemMenu != null)
                        GameObject.DestroyImmediate(MainScreen.self.m_ItemMenu.gameObject);
                }
                break;
            // Item data, equip data, item tip and item drop windows have empty show branches:
            // returning to them does nothing, and leaving destroys them.
            case BackBtnType.ITEM_DATA_WND:
                if (bShow)
                {

                }
                else
                {
                    GeneralWnd<ItemDataWnd>.DestroyWnd();
                }
                break;
			case BackBtnType.EQUIP_DATA_WND:
				if (bShow)
				{

				}
				else
				{
					GeneralWnd<EquipDataWnd>.DestroyWnd();
				}
				break;
            case BackBtnType.ITEM_TIP_WND:
                if (bShow)
                {

                }
                else
                {
                    GeneralWnd<ItemTipWnd>.DestroyWnd();
                }
                break;
            case BackBtnType.ITEM_DROP_WND:
                if (bShow)
                {
                }
                else
                {
                    GeneralWnd<ItemDropWnd>.DestroyWnd();
                }
                break;
            case BackBtnType.ANNOUNCE_WND:
                if (MainScreen.self.m_AnnounceWnd != null)
                {
                    if (bShow)
                    {
                        MainScreen.self.m_AnnounceWnd.ObjShow(bShow);
                    }
                    else
                    {
                        GameObject.DestroyImmediate(MainScreen.self.m_AnnounceWnd.gameObject);
                    }
                }
                else if (bShow)
                {
                    MainScreen.self.OpenAnnounceWnd(false);
                }
                break;

            case BackBtnType.VARIOUS_INFO_WND:
                if (GeneralWnd<VariousInfoWnd>.m_Self != null)
                {
                    if (bShow)
                    {
                        GeneralWnd<VariousInfoWnd>.m_Self.ObjShow(bShow);
                    }
                    else
                    {
                        GameObject.DestroyImmediate(GeneralWnd<VariousInfoWnd>.m_Self.gameObject);
                    }
                }
                else if (bShow)
                {
                    MainScreen.self.OpenVariousInfoWnd();
                }
                break;

            case BackBtnType.SYSTEM_SETTING_LIST:
                if (MainScreen.self.m_SettingList != null)
                {
                    if (!bShow)
                    {
                        GameObject.DestroyImmediate(MainScreen.self.m_SettingList.gameObject);
                    }
                    else
                    {
                        MainScreen.self.m_SettingList.ObjShow(bShow);
                    }
                }
                else if (bShow)
                {
                    MainScreen.self.OpenSettingList(gameObject);
                }
                break;

            // Toggled through ObjShow while it exists; nothing is opened when it is gone.
            case BackBtnType.SYSTEM_SETTING_WND:
                if (SystemSettingWnd.m_Self != null)
                {
                    SystemSettingWnd.m_Self.ObjShow(bShow);
                }
                break;

            case BackBtnType.HELP_WND:

                // The help window opens only when missing; an existing one is left untouched on
                // return.
                if (bShow)
                {
                    if (GeneralWnd<HelpWnd>.m_Self == null)
                    {
                        MainScreen.self.OpenHelpWnd();
                    }
                }
                else
                {
                    if (GeneralWnd<HelpWnd>.m_Self != null)
                    {
                        GeneralWnd<HelpWnd>.DestroyWnd();
                    }
                }
                break;

            case BackBtnType.BATTLE_MENU:
                // m_BattleWnd itself is read without a null check, so this case and BATTLE_HELP
                // need a live battle window.
                if (MainScreen.self.m_BattleWnd.m_BattleMenu != null)
                {
                    MainScreen.self.m_BattleWnd.m_BattleMenu.ObjShow(bShow);
                }

                break;

            case BackBtnType.BATTLE_HELP:
                if (MainScreen.self.m_BattleWnd.m_BattleMenu != null && MainScreen.self.m_BattleWnd.m_BattleMenu.m_Help != null)
                {
                    MainScreen.self.m_BattleWnd.m_BattleMenu.m_Help.SetActive(bShow);
                }
                break;
            // Any GiftBoxWnd is destroyed first, whichever way this runs. The mail window is then
            // destroyed on leave, or activated and shown on return; a missing mail window is not
            // reopened.
            case BackBtnType.MAIL_WND:
                if (GeneralWnd<GiftBoxWnd>.m_Self != null)
                {
                    GeneralWnd<GiftBoxWnd>.DestroyWnd();
                }
                if (MainScreen.self.m_MailWnd != null)
                {
                    if (!bShow)
                    {
                        GameObject.DestroyImmediate(MainScreen.self.m_MailWnd.gameObject);
                    }
                    else
                    {
                        MainScreen.self.m_MailWnd.gameObject.SetActive(true);
                        MainScreen.self.m_MailWnd.ObjShow(true);
                    }
                }
                break;
            // The read and write panels toggle through the mail window's own show and hide
            // methods, and only while it exists.
            case BackBtnType.MAIL_WND_READ_OBJ:
                if (MainScreen.self.m_MailWnd != null)
                {
                    if (bShow)
                    {
                        MainScreen.self.m_MailWnd.ShowMailRead(null);
                    }
                    else
                    {
                        MainScreen.self.m_MailWnd.HideMailRead(null);
                    }
                }
                break;
            case BackBtnType.MAIL_WND_WRITE_OBJ:
                if (MainScreen.self.m_MailWnd != null)
                {
                    if (bShow)
                    {
                        MainScreen.self.m_MailWnd.ShowMailWrite(null);
                    }
                    else
                    {
                        MainScreen.self.m_MailWnd.HideMailWrite(null);
                    }
                }
                break;
            case BackBtnType.QUEST_FB_WND:
                if (bShow == false)
                {
                    GeneralWnd<FBQuestWnd>.DestroyWnd();
                }
                break;
        }
    }
}

/*
 * Builds and runs the quest menu: a scrolling column of buttons, one per subset type, each of
 * which opens a matching sub-window. ObjShow(true) is the entry point: it sets the title and
 * music, calls Init, then animates the buttons in through MainScreen.ShowMenu. A button click goes
 * to its Open... handler, then to OpenCWnd, which records back-key navigation and animates the
 * buttons out. The animation's callback, OpenWndCallBack, hides the current windows and creates or
 * reuses the chosen one. m_QuestWnd and m_EventBookWnd are loaded on first use and kept as
 * children of this object, so later opens reuse them.
 */
using System.Collections.Generic;
using Oblefen.Tasks;
using System.Linq;
using UnityEngine;
using GameData = TELRELIN.GameData;

/// <summary>
/// QuestWnd 的前置介面
/// </summary>
public class QuestWndList : MonoBehaviour {
    /// <summary>
    /// The underlying type is byte, which OpenWndCallBack relies on when it unboxes the callback
    /// argument. Declaration order does not set the button order; Init's per-country arrays do.
    /// </summary>
    public enum SubsetType : byte {
        QUEST_DAY_AND_ACTIVITY, //每日 + 活動任務
        QUEST_MAIN, //主線任務
        QUEST_SUB, //支線任務
        ACHIEVEMENT, //成就
        EVENTBOOK, //週年冊
        BKEVENT, //背景事蹟
        QUEST_FB, //FB任務
    }
    /// <summary>
    /// Loaded on first use by CreateQuestWnd and shared by five subset types, which differ only in
    /// the WndType set on each open.
    /// </summary>
    public QuestWnd m_QuestWnd;
    public EventBookWnd m_EventBookWnd;
    public UIGrid m_DragPanelGrid;
    public UIDraggablePanel m_DragPanel;
    public GameObject m_ArrowObj;

    /// <summary>
    /// Filled once by Init, in the same order as the chosen subsetTypes array; ShowMenu animates
    /// these transforms and its arrays are sized from this list's count.
    /// </summary>
    public List<MenuBtn01> m_DragMenuBtns = new List<MenuBtn01>();

    /// <summary>
    /// Makes Init build the buttons only once; later calls only refresh their counters.
    /// </summary>
    private bool m_bInit = false;
    private void Init()
    {
        if (m_bInit == false)
        {
            // The country decides which buttons exist: JP gets five, with no event book and no FB
            // entry; TI gets six, or seven when a Facebook player is logged in; every other
            // country gets six.
            SubsetType[] subsetTypes;
            //不同國家open內容會不一樣
            if (GData.CheckCountry_JP())
            {
                subsetTypes = new SubsetType[] { SubsetType.QUEST_DAY_AND_ACTIVITY, SubsetType.QUEST_MAIN, SubsetType.QUEST_SUB, SubsetType.ACHIEVEMENT, SubsetType.BKEVENT };
            }
            else if(GData.CheckCountry_TI())
            {
                if (FBImplement.m_self.FBIsPlayerLogin())
                {
                    subsetTypes = new SubsetType[] { SubsetType.QUEST_DAY_AND_ACTIVITY, SubsetType.QUEST_MAIN, SubsetType.QUEST_SUB, SubsetType.ACHIEVEMENT, SubsetType.EVENTBOOK, SubsetType.BKEVENT, SubsetType.QUEST_FB };
                }
                else
                {
                    subsetTypes = new SubsetType[] { SubsetType.QUEST_DAY_AND_ACTIVITY, SubsetType.QUEST_MAIN, SubsetType.QUEST_SUB, SubsetType.ACHIEVEMENT, SubsetType.EVENTBOOK, SubsetType.BKEVENT};
                }
            }
            else
            {
                subsetTypes = new SubsetType[] { SubsetType.QUEST_DAY_AND_ACTIVITY, SubsetType.QUEST_MAIN, SubsetType.QUEST_SUB, SubsetType.ACHIEVEMENT, SubsetType.EVENTBOOK, SubsetType.BKEVENT };
            }
            for (int i = 0; i < subsetTypes.Length; i ++)
            {
                // Each entry loads a fresh MenuBtn01 prefab and parents it under the grid at the
                // origin; Reposition lays the buttons out afterwards.
                var uiItem = GData.dataLoadManager.LoadObject("MenuBtn01", "ResGUI/CommonWnd/").GetComponent<MenuBtn01>();
                uiItem.gameObject.SetActive(true);
                uiItem.transform.parent = m_DragPanelGrid.transform;
                uiItem.transform.localPosition = Vector3.zero;
                // Each case sets the label from the string table and adds that type's click
                // handler; only the daily, main, sub and background types show a counter badge.
                switch (subsetTypes[i])
                {
                    case SubsetType.QUEST_DAY_AND_ACTIVITY:
                        uiItem.m_Text.text = GameData._STRINGDATA_.GetString(5111);
                        UIEventListener.Get(uiItem.gameObject).onClick += OpenDailyQuestAndActivityList;
						uiItem.OpenCounterObj(MenuBtn01.CounterType.MISTION);
                        break;
                    case SubsetType.QUEST_MAIN:
                        uiItem.m_Text.text = GameData._STRINGDATA_.GetString(5112);
                        UIEventListener.Get(uiItem.gameObject).onClick += OpenMainQuestList;
						uiItem.OpenCounterObj(MenuBtn01.CounterType.MAINQUEST);
                        break;
                    case SubsetType.QUEST_SUB:
                        uiItem.m_Text.text = GameData._STRINGDATA_.GetString(5113);
                        UIEventListener.Get(uiItem.gameObject).onClick += OpenSubQuestList;
						uiItem.OpenCounterObj(MenuBtn01.CounterType.SUBQUEST);
                        break;
                    case SubsetType.ACHIEVEMENT:
                        uiItem.m_Text.text = GameData._STRINGDATA_.GetString(5114);
                        UIEventListener.Get(uiItem.gameObject).onClick += OpenAchievementWnd;
                        break;
                    case SubsetType.EVENTBOOK:
                        uiItem.m_Text.text = GameData._STRINGDATA_.GetString(5115);
                        UIEventListener.Get(uiItem.gameObject).onClick += OpenEventBookWnd;
                        break;
                    case SubsetType.BKEVENT:
                        uiItem.m_Text.text = GameData._STRINGDATA_.GetString(5118);
                        UIEventListener.Get(uiItem.gameObject).onClick += OpenBackEventList;
						uiItem.OpenCounterObj(MenuBtn01.CounterType.BGTASK);
                        break;
                    case SubsetType.QUEST_FB:
                        uiItem.m_Text.text = GameData._STRINGDATA_.GetString(5142);
                        UIEventListener.Get(uiItem.gameObject).onClick += OpenFBQuestWnd;
                        break;
                }
                m_DragMenuBtns.Add(uiItem);
            }
            m_DragPanelGrid.SetStartValue(true);
            m_bInit = true;
        }
        else
        {
            //有打開又關起來 需要更新數量啊
            foreach (MenuBtn01 uiItem in m_DragMenuBtns)
            {
                if (uiItem != null)
                {
                    uiItem.OpenCounterObj();
                }
            }
        }
        m_DragPanelGrid.Reposition();
        // The scroll arrow shows only for more than five buttons: JP's five hide it, while TI's
        // seven with FB login (or six otherwise) show it.
        m_ArrowObj.SetActive(!(m_DragMenuBtns.Count <= 5));
    }

    /// <summary>
    /// With bDestroy false, both sub-windows are only deactivated, so they can be reused;
    /// OpenWndCallBack always passes false.
    /// </summary>
    private void CloseWnd(bool bDestroy)
    {
        if (m_QuestWnd != null)
        {
            if (bDestroy)
            {
                DestroyImmediate(m_QuestWnd.gameObject);
            }
            else
            {
                m_QuestWnd.gameObject.SetActive(false);
            }
        }
        if (m_EventBookWnd != null)
        {
            if (bDestroy)
            {
                DestroyImmediate(m_QuestWnd.gameObject);
            }
            else
            {
                m_EventBookWnd.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 每日 + 活動任務
    /// </summary>
    /// <param name="go"></param>
    public void OpenDailyQuestAndActivityList(GameObject go)
    {
        var btn = go.GetComponent<MenuBtn01>();
        if(btn == null)return;
		// While the new-hand tutorial is at a step whose group equals 40, a click on a button with
		// an empty counter label is ignored. The same guard opens every handler below, so a button
		// with a pending count still responds.
		if (NewHandWnd.m_Self != null 
			&& NewHandWnd.m_Self.m_Group[(int)NewHandWnd.m_Self.m_uPlayIndex].uGroup == 40
			&& btn.m_CounterLabel.text == string.Empty)
        {
			return;
		}
        OpenCWnd(SubsetType.QUEST_DAY_AND_ACTIVITY);
    }

    /// <summary>
    /// 打開主線任務
    /// </summary>
    /// <param name="go"></param>
    public void OpenMainQuestList(GameObject go)
    {
        var btn = go.GetComponent<MenuBtn01>();
		if(btn == null)return;
		// Same guard as the daily handler, then opens the main quest list.
		if (NewHandWnd.m_Self != null 
			&& NewHandWnd.m_Self.m_Group[(int)NewHandWnd.m_Self.m_uPlayIndex].uGroup == 40
			&& btn.m_CounterLabel.text == string.Empty)
		{
			return;
		}
        OpenCWnd(SubsetType.QUEST_MAIN);
    }

    /// <summary>
    /// 打開副線任務
    /// </summary>
    /// <param name="go"></param>
    public void OpenSubQuestList(GameObject go)
    {
        var btn = go.GetComponent<MenuBtn01>();
		if(btn == null)return;
		// Same guard, then opens the sub quest list.
		if (NewHandWnd.m_Self != null 
			&& NewHandWnd.m_Self.m_Group[(int)NewHandWnd.m_Self.m_uPlayIndex].uGroup == 40
			&& btn.m_CounterLabel.text == string.Empty)
		{
			return;
		}
        OpenCWnd(SubsetType.QUEST_SUB);
    }


    /// <summary>
    /// 打開成就
    /// </summary>
    /// <param name="go"></param>
    public void OpenAchievementWnd(GameObject go)
    {
        var btn = go.GetComponent<MenuBtn01>();
		if(btn == null)return;
		// Same guard as the other handlers, then opens achievements.
		if (NewHandWnd.m_Self != null 
			&& NewHandWnd.m_Self.m_Group[(int)NewHandWnd.m_Self.m_uPlayIndex].uGroup == 40
			&& btn.m_CounterLabel.text == string.Empty)
		{
			return;
		}
        OpenCWnd(SubsetType.ACHIEVEMENT);
    }
    
    /// <summary>
    /// 打開週年記
    /// </summary>
    /// <param name="go"></param>
    public void OpenEventBookWnd(GameObject go)
    {
        var btn = go.GetComponent<MenuBtn01>();
		if(btn == null)return;
		// Same guard as the other handlers, then opens the event book.
		if (NewHandWnd.m_Self != null 
			&& NewHandWnd.m_Self.m_Group[(int)NewHandWnd.m_Self.m_uPlayIndex].uGroup == 40
			&& btn.m_CounterLabel.text == string.Empty)
		{
			return;
		}
        OpenCWnd(SubsetType.EVENTBOOK);
    }


    /// <summary>
    /// 打開事蹟
    /// </summary>
    /// <param name="go"></param>
    public void OpenBackEventList(GameObject go)
    {
        var btn = go.GetComponent<MenuBtn01>();
		if(btn == null)return;
		// Same guard as the other handlers, then opens the background event list.
		if (NewHandWnd.m_Self != null 
			&& NewHandWnd.m_Self.m_Group[(int)NewHandWnd.m_Self.m_uPlayIndex].uGroup == 40
			&& btn.m_CounterLabel.text == string.Empty)
		{
			return;
		}
        OpenCWnd(SubsetType.BKEVENT);
    }

    /// <summary>
    /// 打開Fb任務
    /// </summary>
    /// <param name="go"></param>
    public void OpenFBQuestWnd(GameObject go)
    {
        var btn = go.GetComponent<MenuBtn01>();
        if (btn == null) return;
		// Same guard as the other handlers, then opens the FB quest window.
		if (NewHandWnd.m_Self != null 
			&& NewHandWnd.m_Self.m_Group[(int)NewHandWnd.m_Self.m_uPlayIndex].uGroup == 40
			&& btn.m_CounterLabel.text == string.Empty)
		{
			return;
		}
        OpenCWnd(SubsetType.QUEST_FB);
    }
    
    
    /// <summary>
    /// For each type, pushes a back-key entry from this list to the target window, sets the title
    /// string and background, then animates the menu out. EVENTBOOK and QUEST_FB push their own
    /// window types; the other five all push QUEST_WND.
    /// </summary>
    public void OpenCWnd(SubsetType Type)
    {
        // A single slot that carries the chosen type through ShowMenu to OpenWndCallBack.
        object[] callbackArgs = new object[1];
        switch (Type)
        {
                // 每日 + 活動任務
            case SubsetType.QUEST_DAY_AND_ACTIVITY:
                callbackArgs[0] = SubsetType.QUEST_DAY_AND_ACTIVITY;
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.QUEST_LIST_WND, BackKeys.BackBtnType.QUEST_WND);
                MainScreen.self.ChangeTitleAndBg(5111, "mainscreen_title_purple", "mainscreen_bg", "ui01");
                break;
                // 打開主線任務
            case SubsetType.QUEST_MAIN:
                callbackArgs[0] = SubsetType.QUEST_MAIN;
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.QUEST_LIST_WND, BackKeys.BackBtnType.QUEST_WND);
                MainScreen.self.ChangeTitleAndBg(5112, "mainscreen_title_purple", "mainscreen_bg", "ui01");
                break;
                // 打開副線任務
            case SubsetType.QUEST_SUB:
                callbackArgs[0] = SubsetType.QUEST_SUB;
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.QUEST_LIST_WND, BackKeys.BackBtnType.QUEST_WND);
                MainScreen.self.ChangeTitleAndBg(5113, "mainscreen_title_purple", "mainscreen_bg", "ui01");
                break;
                // 打開成就清單
            case SubsetType.ACHIEVEMENT:
                callbackArgs[0] = SubsetType.ACHIEVEMENT;
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.QUEST_LIST_WND, BackKeys.BackBtnType.QUEST_WND);
                MainScreen.self.ChangeTitleAndBg(5114, "mainscreen_title_purple", "mainscreen_bg", "ui01");
                break;
                // 打開週年記
            case SubsetType.EVENTBOOK:
                callbackArgs[0] = SubsetType.EVENTBOOK;
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.QUEST_LIST_WND, BackKeys.BackBtnType.EVENTBOOKWND);
                MainScreen.self.ChangeTitleAndBg(5115, "mainscreen_title_purple", "mainscreen_bg", "ui01");
                break;
                // 打開背景事蹟
            case SubsetType.BKEVENT:
                callbackArgs[0] = SubsetType.BKEVENT;
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.QUEST_LIST_WND, BackKeys.BackBtnType.QUEST_WND);
                MainScreen.self.ChangeTitleAndBg(5118, "mainscreen_title_purple", "mainscreen_bg", "ui01");
                break;
                // 打開Fb任務
            case SubsetType.QUEST_FB:
                callbackArgs[0] = SubsetType.QUEST_FB;
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.QUEST_LIST_WND, BackKeys.BackBtnType.QUEST_FB_WND);
                MainScreen.self.ChangeTitleAndBg(5142, "mainscreen_title_purple", "mainscreen_bg", "ui01");
                break;
            // An unknown type returns here, so no animation runs and no window opens.
            default:
                return;
        }
        // Slides every menu button to x = -700 before the chosen window is built. OpenWndCallBack
        // then runs with callbackArgs, so the window opens only after the menu animation.
        MainScreen.self.ShowMenu(gameObject, m_DragMenuBtns.ConvertAll(p => p.transform).ToArray(),
            Enumerable.Repeat(new Vector3(-700, 0, 0), m_DragMenuBtns.Count).ToArray(), false, false, OpenWndCallBack,
            callbackArgs);
        // Hidden while a sub-window is shown; Init recomputes it when the list is shown again.
        m_ArrowObj.SetActive(false);
    }

    public void OpenWndCallBack(object[] callObjs)
    {
        // A null or empty argument array opens nothing.
        if (callObjs == null || callObjs.Length == 0) return;
        // The boxed SubsetType is unboxed through its byte underlying type, which the runtime
        // allows for enums.
        OpenWndCallBack((SubsetType)(byte)callObjs[0]);
    }

    public void OpenWndCallBack(SubsetType type)
    {
        // Deactivates the quest and event book windows first, so that a reused window is not left
        // visible under the new one.
        CloseWnd(false);

        switch (type)
        {
                // 每日 + 活動任務
            case SubsetType.QUEST_DAY_AND_ACTIVITY:
                CreateQuestWnd(QuestWnd.WndType.QUEST_DAY_ACTIVITY);
                break;
                // 打開主線任務
            case SubsetType.QUEST_MAIN:
                CreateQuestWnd(QuestWnd.WndType.MAIN);
                break;
                // 打開副線任務
            case SubsetType.QUEST_SUB:
                CreateQuestWnd(QuestWnd.WndType.SUB);
                break;
                // 打開成就清單
            case SubsetType.ACHIEVEMENT:
                CreateQuestWnd(QuestWnd.WndType.ACHIEVEMENT);
                break;
                // 打開週年記
            case SubsetType.EVENTBOOK:
                CreateEventBookWnd();
                break;
                // 打開背景事蹟
            case SubsetType.BKEVENT:
                CreateQuestWnd(QuestWnd.WndType.BK_EVENT);
                break;
                // 打開Fb任務
            case SubsetType.QUEST_FB:
                CreateFBQuestWnd();
                break;
        }
    }

    /// <summary>
    /// Loads the prefab only while m_QuestWnd is null and places it at z = -10 under this object;
    /// every call then sets the type and shows the window.
    /// </summary>
    public void CreateQuestWnd(QuestWnd.WndType Type)
    {
        if (m_QuestWnd == null)
        {
            m_QuestWnd = GData.dataLoadManager.LoadObject("QuestWnd", "ResGUI/QuestWnd/").GetComponent<QuestWnd>();
            m_QuestWnd.transform.parent = transform;
            m_QuestWnd.transform.localPosition = new Vector3(0, 0, -10);
        }
        m_QuestWnd.SetWndType(Type);
        m_QuestWnd.gameObject.SetActive(true);
        m_QuestWnd.ObjShow(true);
    }

    /// <summary>
    /// On first use, loads the window, places it at z = -10 and activates it through NGUITools
    /// before showing it; later calls only call ObjShow(true) on the kept instance.
    /// </summary>
    public void CreateEventBookWnd()
    {
        if (m_EventBookWnd == null)
        {
            m_EventBookWnd = GData.dataLoadManager.LoadObject("EventBookWnd", "ResGUI/EventBookWnd/").GetComponent<EventBookWnd>();
            m_EventBookWnd.transform.parent = transform;
            m_EventBookWnd.transform.localPosition = new Vector3(0, 0, -10);
            NGUITools.SetActive(m_EventBookWnd.gameObject, true);
            m_EventBookWnd.ObjShow(true);
        }
        else
        {
            m_EventBookWnd.ObjShow(true);
        }
    }

    /// <summary>
    /// Creates the window through GeneralWnd on every call and keeps no field for it, then parents
    /// it here at the origin. It is deactivated through NGUITools and then reactivated, so it ends
    /// active.
    /// </summary>
    public void CreateFBQuestWnd()
    {
        GeneralWnd<FBQuestWnd>.Create("FBQuestWnd", "ResGUI/QuestWnd/", false);
        GeneralWnd<FBQuestWnd>.m_Self.transform.parent = transform;
        GeneralWnd<FBQuestWnd>.m_Self.transform.localPosition = new Vector3(0, 0, 0);
        NGUITools.SetActive(GeneralWnd<FBQuestWnd>.m_Self.gameObject, false);
        GeneralWnd<FBQuestWnd>.m_Self.gameObject.SetActive(true);
    }

    /// <summary>
    /// Showing reactivates this object when needed, restores the list title and music, builds or
    /// refreshes the buttons, then animates them to x = 700 with no callback, pairing with the -700
    /// move in OpenCWnd. Hiding only deactivates this object and leaves any sub-window as it is.
    /// </summary>
    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            //標題
            MainScreen.self.ChangeTitleAndBg(5101, "mainscreen_title_purple", "mainscreen_bg", "ui01");
            //任務音樂
            GData.soundManager.PlayBgm("05_lvup_take01", "ResDATA/BGM", false);
            Init();
            MainScreen.self.ShowMenu(gameObject, m_DragMenuBtns.ConvertAll(p => p.transform).ToArray(),
                Enumerable.Repeat(new Vector3(700, 0, 0), m_DragMenuBtns.Count).ToArray(), true, false, null, null);
        }
        else
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }
}

/*
 * Global static state shared by the whole client. GameMainObject.Awake copies its scene references
 * here, and AwakeAfterMounted later creates taskScheduler and PlayerParams; other code reads them
 * through these fields. The task and message methods only forward to taskScheduler, so they throw
 * NullReferenceException if called before AwakeAfterMounted has run. The country and channel
 * checks all read gameMainObject.m_Country and m_Channels, so gameMainObject must be assigned
 * first, which Awake does before its own country check. The NGUI list helpers build, size and tear
 * down a fixed three-level hierarchy and depend on each other's layout.
 */
using UnityEngine;
using Oblefen.Tasks;
using TELRELIN.Tasks.Base;

// 模拟全局数据/模拟单例模式
public static class GData
{
    public static TELRELIN.Tasks.TaskScheduler taskScheduler;
    public static TELRELIN.Data.Database Database { get; set; }
    public static GameMainObject gameMainObject;
    public static DataLoadManager dataLoadManager;
    public static SoundManager soundManager;
    public static WWWResLoader wwwResLoader;
    public static DebugWnd g_Debug;

    /// <summary>
    /// Assigned in GameMainObject.Awake from the inspector field of the same name;
    /// ShowMsgAndOpenMainWnd and the start-up screens parent their objects under its transform.
    /// </summary>
    public static UIPanel m_MainPanel = null;           //主要的NGUI界面
    public static Camera m_MainGUICamera = null;        //主要的NGUI摄影机
    public static TouchEffect m_TouchEffect = null;     //触摸效果

    /// <summary>
    /// Byte channel values divided by 255 to fit Unity's 0–1 colour range, e.g. 93/255 ≈ 0.365.
    /// </summary>
    public static float red = 93.0f / 255.0f;
    public static float green = 1.0f / 255.0f;
    public static float blue = 44.0f / 255.0f;

    public static string debugMsg = string.Empty;

    public static TELRELIN.Data.PlayerParams PlayerParams { get; set; }

    #region 与网页交互的参数
    /// <summary>
    /// Filled by GameMainObject.GetCurrentUserComplete from the first four '&amp;'-separated fields
    /// of the string it receives; they stay empty until then.
    /// </summary>
    public static string webAccount = string.Empty;
    public static string webSetID = string.Empty;
    public static string webTime = string.Empty;
    public static string webTicket = string.Empty;
    #endregion
    public static string gameIP = string.Empty;
    #region 数据同步相关
    /// <summary>
    /// These are written once in GameMainObject.FirstSetup and then in each LateUpdate while the
    /// start state is WayToGo, so they stay zero during start-up. Example: a previous total of
    /// 10.00 and a Time.fixedTime of 10.02 give a delta of 0.02.
    /// </summary>
    public static float gameMainDeltaTime = 0.0f;       // GameMainObject.Update的增量时间
    public static float gameMainTotalTime = 0.0f;       // GameMainObject.Update执行后的总时间
    public static float gameMainUpdateTime = 0.0f;      // GameMainObject.Update的记录时间
    public static float gameMainOverAllTime = 0.0f;     // 一个完整的Update到LateUpdate执行完
    public static float gameMainStartTime = 0.0f;       // 在开始开始任务执行处重置的时间点
    #endregion

    public static bool IsSelfDebugMode
    {
        get
        {
            return false;
        }
    }
    /// <summary>
    /// Created when the class is first used, so this field starts out non-null.
    /// </summary>
    public static TELRELIN.Network.Protocols.GameClient.GameServer.DB_NotifyToken g_NotifyToken = new TELRELIN.Network.Protocols.GameClient.GameServer.DB_NotifyToken();
    public static bool IsFinishGetAtlas = false;

    public static GameObject g_ConfirmWnd = null; 
    public static GameObject g_Tooltip = null; 
    public static bool g_ShopTooltip = false;      //是否点击tooltips以外的地方都关掉tooltips

    //是否弹窗：弹窗、广告、外面mini平台、或小屏幕PC调试用
    public static bool g_bPromotionCamera = false;
    public static bool g_NeedUnload = false;
    
    /// <summary>
    /// Returns the id the scheduler assigns; that id is what the uint overloads of ReleaseTask,
    /// SendMessage and PostMessage take.
    /// </summary>
    public static uint AddTask(TELRELIN.Tasks.Base.Task task)
    {
        return taskScheduler.AddTask(task);
    }
    public static void ReleaseTask(TELRELIN.Tasks.Base.TaskType taskType)
    {
        taskScheduler.ReleaseTask(taskType);
    }

    public static void ReleaseTask(TELRELIN.Tasks.Base.Task task)
    {
        taskScheduler.ReleaseTask(task);
    }

    public static void ReleaseTask(uint taskId)
    {
        taskScheduler.ReleaseTask(taskId);
    }

    public static void ReleaseAllTask()
    {
        taskScheduler.ReleaseAllTask();
    }


    /// <summary>
    /// SendMessage returns nothing, while PostMessage passes back the scheduler's return value.
    /// Both address a task either by its type or by the id from AddTask.
    /// </summary>
    public static void SendMessage(TELRELIN.Tasks.Base.TaskType targetTaskType, int messageID, object param)
    {
        taskScheduler.SendMessage(targetTaskType, messageID, param);
    }

    public static void SendMessage(uint targetTaskId, int messageID, object param)
    {
        taskScheduler.SendMessage(targetTaskId, messageID, param);
    }
    public static object PostMessage(TELRELIN.Tasks.Base.TaskType targetTaskType, int messageID, object param)
    {
        return taskScheduler.PostMessage(targetTaskType, messageID, param);
    }

    public static object PostMessage(uint targetTaskId, int messageID, object param)
    {
        return taskScheduler.PostMessage(targetTaskId, messageID, param);
    }

    public static object PostMessage(TELRELIN.Tasks.Base.Message msg)
    {
        return taskScheduler.PostMessage(msg);
    }

    public static bool TryGetTask(TELRELIN.Tasks.Base.TaskType taskType)
    {
        return taskScheduler.TryGetTask(taskType);
    }

    public static TELRELIN.Tasks.Base.Task GetTask(TELRELIN.Tasks.Base.TaskType taskType)
    {
        return taskScheduler.GetTask(taskType);
    }

    /// <summary>
    /// Shortcut that always targets TaskType.FieldTask; the scheduler's return value is discarded.
    /// </summary>
    public static void PostMessageForFieldTask(int messageID, object param)
    {
        taskScheduler.PostMessage(TaskType.FieldTask, messageID, param);
    }

    public static void SendMessageForFieldTask(int messageID, object param)
    {
        taskScheduler.PostMessage(TaskType.FieldTask, messageID, param);
    }

    /// <summary>
    /// Reads gameMainObject directly, so every Check* method below throws if GameMainObject.Awake
    /// has not run yet.
    /// </summary>
    public static GameMainObject.Country GetCountry()
    {
        return gameMainObject.m_Country;
    }
    public static string GetCountryString()
    {
        return GetCountry().ToString();
    }

    /// <summary>
    /// True for the three variants CH, CHT and CHL; the TW, JP and TI checks each accept the base
    /// value and its T variant.
    /// </summary>
    public static bool CheckCountry_CH()
    {
        return GetCountry() == GameMainObject.Country.CH || GetCountry() == GameMainObject.Country.CHT || GetCountry() == GameMainObject.Country.CHL;
    }
    public static bool CheckCountry_TW()
    {
        return GetCountry() == GameMainObject.Country.TW || GetCountry() == GameMainObject.Country.TWT;
    }

    public static bool CheckCountry_JP()
    {
        return GetCountry() == GameMainObject.Country.JP || GetCountry() == GameMainObject.Country.JPT;
    }

    public static bool CheckCountry_TI()
    {
        return GetCountry() == GameMainObject.Country.TI || GetCountry() == GameMainObject.Country.TIT;
    }

    /// <summary>
    /// Only the CH, JP and TW groups report the configured channel. FY and the TI group always get
    /// Channels.NULL, so both channel checks below return false for them.
    /// </summary>
    public static GameMainObject.Channels GetChannels()
    {
        if (CheckCountry_CH() == true || CheckCountry_JP() == true || CheckCountry_TW() == true)
        {
            return gameMainObject.m_Channels;
        }
        return GameMainObject.Channels.NULL;
    }

    public static bool CheckChannels_BILI()
    {
        return (GetChannels() == GameMainObject.Channels.BILIBILI || GetChannels() == GameMainObject.Channels.SHAREJOY);
    }
    /// <summary>
    /// True for any real channel outside the two accepted by CheckChannels_BILI, e.g. LJ or UO.
    /// NULL is excluded, so this is false whenever GetChannels returns NULL.
    /// </summary>
    public static bool CheckChannels_UO()
    {
        return (GetChannels() != GameMainObject.Channels.BILIBILI && GetChannels() != GameMainObject.Channels.SHAREJOY && GetChannels() != GameMainObject.Channels.NULL);
    }


    #region NguiList
    /// <summary>
    /// Builds List → UIDraggablePanel → UIGrid under parentObj and returns the grid object, to
    /// which the caller adds cells. SetListCellSize and DestroyList rely on this exact parent
    /// chain.
    /// </summary>
    public static GameObject CreateListObject(GameObject parentObj, Vector3 objVector, Vector4 clipRange, UIGrid.Arrangement arrangement, int nMaxPerLine)
    {
        Vector2 clipSoftness;
        Vector3 scale;
        // A horizontal arrangement softens the clip edges only on y and lets the drag panel move
        // only along y; any other arrangement moves both to x.
        if (arrangement == UIGrid.Arrangement.Horizontal)
        {
            clipSoftness = new Vector2(0, 10);
            scale = new Vector3(0, 1, 0);
        }
        else
        {
            clipSoftness = new Vector2(10, 0);
            scale = new Vector3(1, 0, 0);
        }

        GameObject listObj = new GameObject();
        listObj.name = "List";
        listObj.transform.parent = parentObj.transform;
        listObj.transform.localPosition = objVector;

        GameObject UIDraggablePanelObj = new GameObject();
        UIDraggablePanelObj.name = "UIDraggablePanel";
        UIDraggablePanelObj.transform.parent = listObj.transform;
        UIDraggablePanelObj.transform.localPosition = Vector3.zero;

        // The clipping UIPanel sits on the grid's direct parent, which is where SetListCellSize
        // looks for clipRange.
        UIPanel UIdrgPanel = UIDraggablePanelObj.AddComponent<UIPanel>();
        UIdrgPanel.clipping = UIDrawCall.Clipping.SoftClip;
        UIdrgPanel.clipRange = clipRange;
        UIdrgPanel.clipSoftness = clipSoftness;

        UIDraggablePanel UIdrgDragPanel = UIDraggablePanelObj.AddComponent<UIDraggablePanel>();
        UIdrgDragPanel.scale = scale;

        GameObject gridObj = new GameObject();
        gridObj.name = "UIGrid";
        gridObj.transform.parent = UIDraggablePanelObj.transform;

        UIGrid grid = gridObj.AddComponent<UIGrid>();
        grid.arrangement = arrangement;
        grid.maxPerLine = nMaxPerLine;

        return gridObj;

    }

    /// <summary>
    /// Example: cellSize (100, 80) with a clip height (clipRange.w) of 400 places the grid at
    /// (-100, 200, -1). The grid's parent must carry a UIPanel, as CreateListObject sets up.
    /// </summary>
    public static void SetListCellSize(UIGrid grid, Vector2 cellSize)
    {
        grid.cellWidth = cellSize.x;
        grid.cellHeight = cellSize.y;
        grid.transform.localPosition = new Vector3(-cellSize.x, grid.transform.parent.GetComponent<UIPanel>().clipRange.w / 2.0f, -1.0f);
    }

    public static void DestroyList(UIGrid grid)
    {
        // The grid's grandparent is the "List" object from CreateListObject, so destroying it
        // removes the draggable panel and every cell as well.
        GameObject.Destroy(grid.transform.parent.parent.gameObject);

    }
    #endregion

    /// <summary>
    /// MainScreen.self must exist here, because its OpenMainWnd is bound as the alert's callback.
    /// </summary>
    public static void ShowMsgAndOpenMainWnd(string msg)
    {
        AlertWnd.Create(m_MainPanel.transform, new Vector3(0f, 0f, -1500f), msg, new AlertWnd.OnCallBack(MainScreen.self.OpenMainWnd), false); 
    }

    /// <summary>Shop products that a screen buys by a fixed id (their price comes from the shop data).</summary>
    public enum SpecialProductID : uint
    {
        USE_MONEY_BUY_POINTCOLLECTION_AP = 9203,
    }
}

/*
 * Scene entry component that drives start-up as a state machine advanced once per Update, then
 * hands each frame to the task scheduler. Awake publishes scene references into GData and sets the
 * resolution. Update then moves through the connection check and atlas download, the
 * country-specific warning or logo fade, and the XML and preload downloads, and ends by creating
 * the scheduler and the first tasks. Asynchronous steps park in a waiting state (WaitConn,
 * StartPatch, PreLoading), and their loader callbacks pick the next state, so Update does nothing
 * while they are pending. Public methods also receive string callbacks for quitting, in-app
 * purchase queries and native SDK login and payment.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Oblefen.Tasks;
using TELRELIN.Debug.Loggers;
using TELRELIN.Tasks.Base;

using TELRELIN.NetworkTasks;

public class GameMainObject : MonoBehaviour
{
    /// <summary>
    /// Read through GData.GetCountry. The checks there group TW/TWT, CH/CHT/CHL, JP/JPT and TI/TIT;
    /// no check accepts FY.
    /// </summary>
    public enum Country
    {
        FY =0,
        TW,
        TWT,
        CH,
        CHT,
        CHL,
        JP,
        JPT,
        TI,
        TIT,
    }

    public enum Channels
    {
        NULL = 0,
        BILIBILI,
        SHAREJOY,
        LJ,
        UO,
    }

    /// <summary>
    /// Update starts at GetUI and waits in WaitConn until the connection check calls GetAtlas. It
    /// then goes to Logo (TW), to Warning (JP) or straight to Initialize, while CH jumps from GetUI
    /// to Warning without any check. After that come Initialize, StartPatch, PreLoad, PreLoading,
    /// Opening, Openend, FirstSetup and WayToGo. A failed XML load returns to Initialize through
    /// the alert callback.
    /// </summary>
    private enum StartState
    {
        Initialize,
        StartPatch,
        Opening,
        Openend,
        PreLoad,
        PreLoading,
        FirstSetup,
        WayToGo,
        ErrorOccured,
        Logo,
        Warning,
        GetUI,
        WaitConn,
    }

    /// <summary>
    /// Passed to LoadXmlAsset and handed back to LoadedXML, which treats a null param or a false
    /// bSuccess as failure.
    /// </summary>
    public class LoadXMLParam
    {
        public bool bSuccess = false;
    }

    public Country m_Country;
    public Channels m_Channels;

	/// <summary>
	/// Static flag read by ExitGame and ApplicationQuit: true quits the application and false
	/// reloads scene 0.
	/// </summary>
	public static bool m_DoQuitGame = false;

    public UIPanel m_MainPanel;

    public Camera m_MainGUICamera;
    public TouchEffect m_TouchEffect;

    /// <summary>
    /// Inspector value copied into GData.g_bPromotionCamera in Awake; FirstSetup reads the GData
    /// copy, not this field.
    /// </summary>
    public bool g_bPromotionCamera = false;

    /// <summary>
    /// Initial value, so the first Update begins with the connection check.
    /// </summary>
    private StartState m_StartState = StartState.GetUI;

    /// <summary>
    /// Captured in Awake from the current screen resolution before any SetResolution call, so
    /// switching modes always scales from the full size and not from the previous window size.
    /// </summary>
    private int m_FullScreenWidth;
    private int m_FullScreenHeight;


    private CheckConnecting m_CheckConnecting;

    /// <summary>
    /// Holds the warning or logo object while it fades; being non-null keeps Update from creating
    /// it again on later frames.
    /// </summary>
    private GameObject m_Logo = null;

    void Awake()
    {

        TELRELIN.Debug.Loggers.Logger.Instance.Initialize(new LogTargetUnity());
        TELRELIN.Utility.Initialize();

        Application.runInBackground = true;

        // GData.gameMainObject must be set before the TI check at the end of Awake, because every
        // country check reads m_Country through it.
        GData.gameMainObject = this;
        GData.m_MainPanel = m_MainPanel;
        GData.m_MainGUICamera = m_MainGUICamera;
        GData.m_TouchEffect = m_TouchEffect;


        // These components must be on this same GameObject; otherwise GetComponent returns null
        // and later start-up steps that use them fail.
        GData.dataLoadManager = GetComponent <DataLoadManager>();
        GData.soundManager = GetComponent<SoundManager>();
        GData.wwwResLoader = GetComponent<WWWResLoader>();

        GData.g_bPromotionCamera = g_bPromotionCamera;

        Input.multiTouchEnabled = false;

        m_FullScreenWidth = Screen.currentResolution.width;
        m_FullScreenHeight = Screen.currentResolution.height;
        // A stored value of 1 selects low resolution; 0, the default when the key is unset, or any
        // other value selects high.
        SetResolution(PlayerPrefs.GetInt("Resoulution_VALUE", 0) != 1);

        if (GData.CheckCountry_TI() == true)
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
    }

    /// <summary>
    /// Both modes are windowed, and the chosen mode is saved so the next Awake restores it. Low
    /// mode uses integer math, e.g. 1920×1080 becomes 1920*3/4 = 1440 by 1080*3/4 = 810.
    /// </summary>
    public void SetResolution(bool high)
    {
        //设置分辨率，第三个变量为是否全屏
        if (high == true)
        {
            Screen.SetResolution(m_FullScreenWidth, m_FullScreenHeight, false);
            PlayerPrefs.SetInt("Resoulution_VALUE", 0);
        }
        else
        {
            Screen.SetResolution(m_FullScreenWidth * 3 / 4, m_FullScreenHeight * 3 / 4, false);
            PlayerPrefs.SetInt("Resoulution_VALUE", 1);
        }
    }

    // 打开网页
    public void OpenUrl(string url)
    {
        Application.OpenURL(url);
    }

    /// <summary>
    /// Loader callback for the Initialize step. On failure it shows a no-network alert whose
    /// callback is ReInitialize, and the state stays at StartPatch in the meantime. On success it
    /// makes sure the GUI camera has an AudioListener, starts sound, plays the title music and
    /// moves to PreLoad.
    /// </summary>
    void LoadedXML(object obj)
    {
        LoadXMLParam param = obj as LoadXMLParam;

        if (param == null || !param.bSuccess)
        {
            AlertWnd.CreateNoNetworkVer(m_MainPanel.transform, new Vector3(0f, 0f, -1570), new AlertWnd.OnCallBack(ReInitialize));
            return;
        }

        AudioListener audioListener = m_MainGUICamera.gameObject.GetComponent<AudioListener>();
        if (audioListener == null)
        {
            audioListener = m_MainGUICamera.gameObject.AddComponent<AudioListener>();
        }

        GData.soundManager.InitializeSound();
        // The music name comes from string-table entry 21; if that entry is empty, the fixed track
        // name below is used instead.
        string default_bgm = TELRELIN.GameData._STRINGDATA_.GetString(21);
        if (default_bgm == string.Empty)
        {
            default_bgm = "01_title_take01";
        }
        GData.soundManager.PlayBgm(default_bgm, "ResDATA/BGM", false);

        m_StartState = StartState.PreLoad;

    }

    // 连接游戏资源服务失败,给用户重试的选项
    private void ReInitialize()
    {
        // Resets the loader's connection and returns to Initialize, so the next Update requests
        // the XML again.
        GData.wwwResLoader.ReloadConnection();
        m_StartState = StartState.Initialize;
    }
    /// <summary>
    /// Completion callback of the connection check created in Update's GetUI step. It queues the
    /// shared atlases, plus one word atlas for CH or TI only, as a single batch with AfterGetAtlas
    /// as its completion.
    /// </summary>
    void GetAtlas(object obj)
    {
        List<WWWResLoader.WWWRes> wwwResFiles = new List<WWWResLoader.WWWRes>();
        wwwResFiles.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/effectSubAdd", "ResDATA/ATLAS/effectSubAdd"));
        wwwResFiles.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui04", "ResDATA/ATLAS/ui04"));
        wwwResFiles.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui05", "ResDATA/ATLAS/ui05"));
        wwwResFiles.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui06", "ResDATA/ATLAS/ui06"));
        wwwResFiles.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui07", "ResDATA/ATLAS/ui07"));
        wwwResFiles.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui08", "ResDATA/ATLAS/ui08"));
        wwwResFiles.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui09", "ResDATA/ATLAS/ui09"));
        wwwResFiles.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui10", "ResDATA/ATLAS/ui10"));
        wwwResFiles.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui11", "ResDATA/ATLAS/ui11"));
        wwwResFiles.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui12", "ResDATA/ATLAS/ui12"));
        wwwResFiles.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui13", "ResDATA/ATLAS/ui13"));
        wwwResFiles.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui14", "ResDATA/ATLAS/ui14"));
        wwwResFiles.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui15", "ResDATA/ATLAS/ui15"));
        wwwResFiles.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui16", "ResDATA/ATLAS/ui16"));
        wwwResFiles.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui17", "ResDATA/ATLAS/ui17"));
        wwwResFiles.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui18", "ResDATA/ATLAS/ui18"));
        wwwResFiles.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui19", "ResDATA/ATLAS/ui19"));
        wwwResFiles.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui_btnmenu", "ResDATA/ATLAS/ui_btnmenu"));
        wwwResFiles.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/uiHeroBall", "ResDATA/ATLAS/uiHeroBall"));
        wwwResFiles.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/workpic", "ResDATA/ATLAS/workpic"));
        wwwResFiles.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/uiWordForJP", "ResDATA/ATLAS/uiWordForJP"));

        if (GData.CheckCountry_CH() == true)
        {
            wwwResFiles.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/uiWordForCH", "ResDATA/ATLAS/uiWordForCH"));
        }
        else if (GData.CheckCountry_TI() == true)
        {
            wwwResFiles.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/uiWordForTI", "ResDATA/ATLAS/uiWordForTI"));
        }
        GData.wwwResLoader.LoadRes(wwwResFiles.ToArray(), true, new WWWResLoader.LoadResBack(AfterGetAtlas), null);
    }
    /// <summary>
    /// Chooses the state that follows the atlas download: TW shows the logo, JP shows the warning,
    /// and every other country goes straight to Initialize.
    /// </summary>
    void AfterGetAtlas(object obj)
    {

        if (GData.CheckCountry_TW() == true)
        {
            m_StartState = StartState.Logo;
            return;
        }
        if (GData.CheckCountry_JP() == true)
        {
            m_StartState = StartState.Warning;
            return;
        }

        m_StartState = StartState.Initialize;
    }
    /// <summary>
    /// The state moves to Opening before the patch load starts, and Opening is handled on the next
    /// Update without waiting for LoadingPatch.
    /// </summary>
    void AfterPreLoad(object obj)
    {
        m_StartState = StartState.Opening;
        GData.wwwResLoader.LoadingPatch();

    }

    void Start()
    {
        if (GData.CheckCountry_TW() == true)
        {
        }
        else if (GData.CheckCountry_TI() == true)
        {
        }
        else
        {

        }
    }

    /// <summary>
    /// Expects at least four '&amp;'-separated fields, in the order account, set id, time, ticket.
    /// With fewer fields, IndexOutOfRangeException is thrown before the state changes; extra fields
    /// are ignored.
    /// </summary>
    public void GetCurrentUserComplete(string data)
    {
        string[] strData = data.Split('&');
        // 获得当前用户成功
        GData.webAccount = strData[0];
        GData.webSetID = strData[1];
        GData.webTime = strData[2];
        GData.webTicket = strData[3];
        m_StartState = StartState.Openend;
    }

    /// <summary>
    /// Does nothing unless a MainTask exists. The LJ channel first shows a confirmation using
    /// string-table entry 185 and then runs ApplicationQuit; other channels apply the same
    /// m_DoQuitGame rule immediately.
    /// </summary>
    public void ExitGame()
    {
        Oblefen.Tasks.MainTask task = (Oblefen.Tasks.MainTask)GData.GetTask(TELRELIN.Tasks.Base.TaskType.MainTask);
        if (task != null)
        {
            if (Channels.LJ == GData.GetChannels())
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), TELRELIN.GameData._STRINGDATA_.GetString(185), new AlertWnd.OnCallBack(ApplicationQuit), false); 
            }               
            else if (m_DoQuitGame == true)
            {
                Application.Quit();
            }
            else
            {
                // 重新开始游戏
                Application.LoadLevel(0);
            }
        }
    }

    private void ApplicationQuit()
    {
        if (m_DoQuitGame == true)
        {
            Application.Quit();
        }
        else
        {
            // 重新开始游戏
            Application.LoadLevel(0);
        }
    }

    void Update()
    {
        // Every case except WayToGo and ErrorOccured returns, so the scheduler at the end is not
        // updated during start-up.
        switch (m_StartState)
        {
            case StartState.GetUI:
                if (GData.CheckCountry_CH() == true)
                {
                    // 中文，只显示方凳，不连接任何站点
                    m_StartState = StartState.Warning;
                }
                else
                {
                    // Create starts an asynchronous check that calls GetAtlas when it finishes;
                    // WaitConn keeps Update idle until then.
                    m_CheckConnecting = CheckConnecting.Create(CheckConnecting.TestTarget.BAIDU, new WWWResLoader.LoadResBack(GetAtlas), null);
                    m_StartState = StartState.WaitConn;
                }
                return;
            case StartState.WaitConn:
                return;
            case StartState.Warning:
                // Created only once. It fades in over 0.5 s, and then the same tween is
                // reconfigured to wait 1 s and fade out over 0.5 s. After that the state moves to
                // Initialize and the object is destroyed.
                if (m_Logo == null)
                {
                    m_Logo = GData.dataLoadManager.LoadObject("Warning", "ResGUI/TitleWnd/");
                    m_Logo.gameObject.SetActive(true);
                    m_Logo.transform.parent = m_MainPanel.transform;
                    TweenAlpha TA_Obj = m_Logo.gameObject.AddComponent<TweenAlpha>();
                    TA_Obj.duration = 0.5f;
                    TA_Obj.from = 0.0f;
                    TA_Obj.to = 1.0f;

                    // Reuses a single TweenAlpha: Reset and Play restart it with the new values,
                    // and replacing onFinished keeps this handler from running a second time.
                    TA_Obj.onFinished = delegate(UITweener theTweener2)
                    {
                        TA_Obj.delay = 1.0f;
                        TA_Obj.duration = 0.5f;
                        TA_Obj.from = 1.0f;
                        TA_Obj.to = 0.0f;
                        TA_Obj.onFinished = delegate(UITweener theTweener3)
                        {
                            m_StartState = StartState.Initialize;

                            DestroyObject(m_Logo.gameObject);
                        };
                        TA_Obj.Reset();
                        TA_Obj.Play();

                    };
                }
                return;
            case StartState.Logo:
                // Same sequence as Warning but with shorter fades: 0.2 s in, a 1 s hold, then 0.2
                // s out.
                if (m_Logo == null)
                {
                    m_Logo = GData.dataLoadManager.LoadObject("Logo", "ResGUI/TitleWnd/");
                    m_Logo.gameObject.SetActive(true);
                    m_Logo.transform.parent = m_MainPanel.transform;
                    TweenAlpha TA_Obj = m_Logo.gameObject.AddComponent<TweenAlpha>();
                    TA_Obj.duration = 0.2f;
                    TA_Obj.from = 0.0f;
                    TA_Obj.to = 1.0f;

                    TA_Obj.onFinished = delegate(UITweener theTweener2)
                    {
                        TA_Obj.delay = 1.0f;
                        TA_Obj.duration = 0.2f;
                        TA_Obj.from = 1.0f;
                        TA_Obj.to = 0.0f;
                        TA_Obj.onFinished = delegate(UITweener theTweener3)
                        {
                            m_StartState = StartState.Initialize;

                            DestroyObject(m_Logo.gameObject);
                        };
                        TA_Obj.Reset();
                        TA_Obj.Play();
                        
                    };
                }
                return;
            case StartState.Initialize:
                // The state is changed before the request so that later frames wait instead of
                // sending it again; LoadedXML decides what comes next.
                m_StartState = StartState.StartPatch;
                WWWResLoader.LoadResBack loadedxml = new WWWResLoader.LoadResBack(LoadedXML);
                LoadXMLParam param = new LoadXMLParam();
                GData.wwwResLoader.LoadXmlAsset(false, loadedxml, param);
                return;
            case StartState.StartPatch:
                return;
            case StartState.PreLoad:
                // Same pattern as Initialize: moving to PreLoading first keeps PreLoad from
                // running twice, and AfterPreLoad picks the next state.
                m_StartState = StartState.PreLoading;
                GData.wwwResLoader.PreLoad(new WWWResLoader.LoadResBack(AfterPreLoad), null);
                return;
            case StartState.PreLoading:
                return;
            case StartState.Opening:
                SetLoginType();
                return;
            case StartState.Openend:
                AwakeAfterMounted();
                return;
            case StartState.FirstSetup:
                // Checked on every frame; FirstSetup runs only once the connection table has at
                // least one entry.
                if (TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._CONNECTION_>.GetMaxCount() > 0)
                {
                    FirstSetup();
                }
                return;
            case StartState.WayToGo:
                break;
            case StartState.ErrorOccured:
                break;
        }

        // Reached only in the WayToGo and ErrorOccured states.
        if (GData.taskScheduler != null)
        {
            GData.taskScheduler.Update();
        }
    }

    void LateUpdate()
    {
        if (m_StartState == StartState.WayToGo)
        {
            // Time.fixedTime advances only in fixed steps, so the delta can be zero on frames that
            // had no physics step.
            GData.gameMainDeltaTime = Time.fixedTime - GData.gameMainTotalTime;
            GData.gameMainTotalTime = Time.fixedTime;
            GData.gameMainUpdateTime = GData.gameMainTotalTime;

            if (GData.taskScheduler != null)
            {
                GData.taskScheduler.LateUpdate();
            }
        }
    }

    void FixedUpdate()
    {
        if (m_StartState == StartState.WayToGo)
        {
            if (GData.taskScheduler != null)
            {
                GData.taskScheduler.FixedUpdate();
            }
        }
    }

    void SetLoginType()
    {
        m_StartState = StartState.Openend;

    }

    /// <summary>
    /// Creates the scheduler and player parameters that GData's wrappers depend on; no task may be
    /// added or messaged before this runs.
    /// </summary>
    void AwakeAfterMounted()
    {
        GData.taskScheduler = new TELRELIN.Tasks.TaskScheduler(this);
        GData.taskScheduler.Awake();
        GData.PlayerParams = new TELRELIN.Data.PlayerParams();

        // 整个游戏的属性
        GData.PlayerParams.Initialize();

        m_StartState = StartState.FirstSetup;
    }

    /// <summary>
    /// Runs once. It adds platform components, starts the scheduler, seeds the timing fields, adds
    /// the network and title tasks, shows the front background and enters WayToGo, and then
    /// releases unused assets.
    /// </summary>
    void FirstSetup()
    {
        gameObject.AddComponent<FBImplement>();

        // UOCallbackListerner is added only for CH or CHT with the UO channel; CHL never gets it.
        if (GData.CheckCountry_CH() == true && GData.GetCountry() != Country.CHL)
        {
            switch (GData.GetChannels())
            {
                case Channels.UO:
                    gameObject.AddComponent<UOCallbackListerner>();
                    break;
            }
        }

        GData.taskScheduler.Start();
        // Seeding gameMainTotalTime here makes the first LateUpdate delta count from setup instead
        // of from zero.
        GData.gameMainTotalTime = Time.fixedTime;
        GData.gameMainOverAllTime = GData.gameMainTotalTime - GData.gameMainUpdateTime;

        //是否弹窗
        if (GData.g_bPromotionCamera == true)
        {
            m_MainGUICamera.orthographicSize = 320;
            m_MainGUICamera.transform.position = new Vector3(0, 77, 0);
        }
        
        // Both tasks are added after the scheduler's Start, each with the argument 50.
        GData.AddTask(new TELRELIN.NetworkTasks.NetworkTask(50));
        GData.AddTask(new TitleTask(50));

        GameObject frontBg = GData.dataLoadManager.LoadObject("FrontBG", "ResGUI/MainScreen/");
        // Skipped without error if the front background does not load or no main panel is set.
        if( m_MainPanel != null && frontBg != null)
        {
            frontBg.transform.parent = GData.m_MainPanel.transform;
            frontBg.transform.localPosition = new Vector3(0f, 0f, -1599f);
            NGUITools.SetActive(frontBg, true);
        }

        m_StartState = StartState.WayToGo;

        Resources.UnloadUnusedAssets();
        System.GC.Collect();

    }

    void SetCollisionIgnore()
    {
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("GUI"), LayerMask.NameToLayer("Character"));
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("GUI"), LayerMask.NameToLayer("FieldGUI"));
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Character"), LayerMask.NameToLayer("Character"));
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Character"), LayerMask.NameToLayer("FieldGUI"));
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("FadeGUI"), LayerMask.NameToLayer("Character"));
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("FadeGUI"), LayerMask.NameToLayer("FieldGUI"));
    }

    bool m_Unloading = false;
    /// <summary>
    /// The m_Unloading guard stops overlapping calls from starting a second unload, and work
    /// happens only while GData.g_NeedUnload is set. Both flags are cleared after the unload and
    /// garbage collection finish.
    /// </summary>
    protected IEnumerator OnMemoryWarning()
    {
        Debug.Log("OnMemoryWarning");
        if (m_Unloading == true || GData.g_NeedUnload == false)
        {
            yield break;
        }
        m_Unloading = true;
        yield return Resources.UnloadUnusedAssets();
        System.GC.Collect();
        m_Unloading = false;
        GData.g_NeedUnload = false;
    }

    /// <summary>
    /// The input is ';'-separated pairs of purchase JSON and signature, read two at a time. For
    /// example, "a;b;c" yields one pair and drops "c", and fewer than two non-empty entries returns
    /// without sending. Each JSON entry must parse, or JObject.Parse throws; a missing productId or
    /// purchaseToken leaves that field unset.
    /// </summary>
    public void onQueryInventoryFinished(string purchases)
    {
        string[] entries = purchases.Split(new char[]{';'}, System.StringSplitOptions.RemoveEmptyEntries);
        if (entries.Length < 2) return;
        for (int i = 0; i + 1 < entries.Length; i += 2)
        {
            BuyPointWnd.InAppBilling iab = new BuyPointWnd.InAppBilling();
            iab.pJson = entries[i];
            iab.pSignature = entries[i + 1];
            Newtonsoft.Json.Linq.JObject obj = Newtonsoft.Json.Linq.JObject.Parse(entries[i]);
            Newtonsoft.Json.Linq.JToken token = null;
            if (obj.TryGetValue("productId", out token))
            {
                iab.pProduct = token.ToString();
            }
            if (obj.TryGetValue("purchaseToken", out token))
            {
                iab.pToken = token.ToString();
            }
            BuyPointWnd.m_Iabs.Add(iab);
        }
        // Every entry collected in BuyPointWnd.m_Iabs goes out in one request. The connecting
        // object is destroyed only when the buy-point window is open.
        StartCoroutine(NetworkTask.ConnectingPostPacket(BuyPointWnd.GetSendInAppBilling(), null, null));
        if (MainScreen.self.m_BuyPointWnd != null)
            NetworkTask.DestroyConnectingObject();
    }

    /// <summary>
    /// The callback names passed to the native SDK in this class are the names of the public
    /// methods IOS_BLSDKLoginCallback and IOS_BLSDKPayPointCallback, so renaming those methods
    /// means changing the strings too.
    /// </summary>
    public static void IOS_BLSDKInit(string merchantID, string appID, string serverID, string appKey)
    {
        TELRELIN.Native.BLGameSdkInit("GameMainObject", merchantID, appID, serverID, appKey);
    }
    public static void IOS_BLSDKLogin()
    {
        TELRELIN.Native.BLGameSdkLogin("IOS_BLSDKLoginCallback");
    }
    public void IOS_BLSDKLoginCallback(string result)
    {
        // Ignored when no title window exists.
        if(TitleTask.m_TitleWnd != null)
            TitleTask.m_TitleWnd.BLGameSdkLoginIOS(result);
    }
    public static void IOS_BLSDKNotifyZone(string server_id, string server_name, string role_id, string role_name)
    {
        TELRELIN.Native.BLGameSdkNotifyZone(server_id, server_name, role_id, role_name);
    }
    /// <summary>
    /// Returns without calling the SDK when iabSku has no entry in the IAB table. The price is
    /// multiplied by 100 before it is passed, e.g. nPrice 6 gives 600, and the description comes
    /// from string-table entry 102.
    /// </summary>
    public static void IOS_BLSDKPayPoint(string iabSku, string sTradeNo, string sAccessToken)
    {
        TELRELIN.GameData._IAB_ iab = TELRELIN.GameData._GAMEDATA_<string, TELRELIN.GameData._IAB_>.GetData(iabSku);
        if (null == iab) return;
        TELRELIN.Native.BLGameSdkPayPoint("IOS_BLSDKPayPointCallback",
                                    iab.pSku, sTradeNo, iab.nPrice * 100, TELRELIN.GameData._STRINGDATA_.GetString(102),
                                    iab.nPoint, iab.pName, TitleTask.m_uSid.ToString(), sAccessToken);
    }
    public void IOS_BLSDKPayPointCallback(string result)
    {
        // Ignored when the buy-point window is not open.
        if (MainScreen.self.m_BuyPointWnd != null)
            MainScreen.self.m_BuyPointWnd.UCBillingCallback(result);
    }
}

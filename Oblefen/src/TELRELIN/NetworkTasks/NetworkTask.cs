/*
 * Runs the TCP connection as a task. It owns a TcpEndPoint, turns the endpoint's events into a
 * ConnectStatus, and pumps it from LateUpdate once a connect message has switched OnCycle to
 * NormalUpdate. The static PostPacket helpers send outgoing packets as SendPacket messages. They
 * also decide whether to send, rebuild the login TitleTask or ask MainTask to reconnect, and they
 * show a shared Connecting indicator. Each received binary is wrapped in a ProtocolBase and handed
 * to DeliveryPacket, which removes the indicator, routes the packet by ID to MainTask or
 * TitleTask, and then clears the static m_bConnecting flag that the callback coroutines poll. A
 * map login whose version differs from the local one starts ReloadPatch, which reloads XML and
 * atlases on two asynchronous paths and passes the login on through MapLogin once both have
 * finished.
 */
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Tasks.Base;
using Oblefen.Tasks;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TELRELIN.NetworkTasks
{
    using Debug = UnityEngine.Debug;
    /// <summary>
    /// 网络任务  
    /// </summary>
    public class NetworkTask : Task
    {
        /// <summary>
        /// Message IDs handled by HandleMessage on this task; DeliveryPacket and MapLogin also
        /// reuse MessageHandle_Connect as the message ID when they forward packets to TitleTask.
        /// </summary>
        public const int MessageHandle_Connect = 20000;
        public const int MessageHandle_Reconnect = 20001;
        public const int MessageHandle_ResetConnect = 20002;
        public const int MessageHandle_Disconnect = 20003;
        /// <summary>
        /// Current endpoint. Reconnect and ResetConnect replace it with a new instance, so the four
        /// event subscriptions made in the constructor are repeated in both of those branches.
        /// </summary>
        TcpEndPoint net;
        delegate void delegateOnCycle();
        /// <summary>
        /// Per-frame hook run by LateUpdate. It is null until a connect or reconnect message sets
        /// it to NormalUpdate, and nothing in this class sets it back to null. HandleMessage also
        /// uses it as the test for whether a SendPacket message may reach the endpoint.
        /// </summary>
        delegateOnCycle OnCycle;


        /// <summary>
        /// Set by Repatched2 once the XML preload after a reload has finished; AfterGetAtlas reads
        /// it to tell whether the atlas load is the last step before MapLogin. It is a separate
        /// field from the m_Repatch on the battle window that DeliveryPacket tests.
        /// </summary>
        bool m_Repatch = false;

        /// <summary>
        /// Written by the connect branches of HandleMessage and by the endpoint's Connected and
        /// Disconnected events; ConnectingPostPacket polls it. Connected is the success state,
        /// while FailedConnect and DisConnected are the two failure states that end that
        /// coroutine's wait.
        /// </summary>
        public ConnectStatus ConnectStatus { get; private set; }

        /// <summary>
        /// Subscribes to the endpoint's events before any connection exists. The status starts at
        /// IDLE and OnCycle at null, so nothing is ticked until a connect or reconnect message
        /// arrives.
        /// </summary>
        public NetworkTask(int priority) : base(TaskType.NetworkTask, priority)
        {
            net = new TcpEndPoint();
            net.Connected += OnConnect;
            net.BinaryReceived += OnRecvBinary;
            net.Excepted += OnException;
            net.Disconnected += OnDisconnect;
            OnCycle = null;
            ConnectStatus = ConnectStatus.IDLE;
        }

        public static Queue<ProtocolBase> m_C2M_Queue = new Queue<ProtocolBase>();//包队列，防止连续发送包过快
        /// <summary>
        /// DeliveryPacket empties this list whenever a packet arrives whose ID is not map login,
        /// create role or enter game.
        /// </summary>
        public static List<ProtocolBase> m_C2M_BackupList = new List<ProtocolBase>();//多个重复包备份列表，链接成功后发送
        /// <summary>
        /// Shared indicator. ShowConnectingObject creates it only while this is null, and
        /// DestroyConnectingObject destroys it and sets it back to null, so null means no indicator
        /// is up. Its m_nMaxTime also sets how long PoskPacketWithCallbackCo waits.
        /// </summary>
        public static Connecting m_Connecting = null; // 正在链接中...
        /// <summary>
        /// Each PostPacket call sets this to true, and the end of DeliveryPacket sets it to false
        /// for any received packet, whatever its ID. A waiting callback therefore reports success
        /// when any packet arrives after the send, including one unrelated to the request.
        /// </summary>
        static bool m_bConnecting = false;
        /// <summary>
        /// Runs the OnCycle hook every late update; before the first connect message this does
        /// nothing.
        /// </summary>
        public override void LateUpdate()
        {
            if (OnCycle != null)
                OnCycle();
        }

        /// <summary>
        /// Maps the endpoint's connect result onto ConnectStatus. FAIL and FAIL_TIMEOUT both become
        /// FailedConnect, and any other result leaves the status as it was.
        /// </summary>
        public void OnConnect(object sender, ConnectedEventArgs e)
        {
            Debug.Log("OnConnect, result = " + e.result);
            switch (e.result)
            {
                case ConnectedResult.SUCCESS:
                    ConnectStatus = ConnectStatus.Connected;
                    break;
                case ConnectedResult.FAIL:
                case ConnectedResult.FAIL_TIMEOUT:
                    ConnectStatus = ConnectStatus.FailedConnect;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Any disconnect sets DisConnected whatever its reason. OnCycle is left as it is, so
        /// NormalUpdate keeps ticking the closed endpoint.
        /// </summary>
        public void OnDisconnect(object sender, DisconnectedEventArgs e)
        {
            ConnectStatus = ConnectStatus.DisConnected;
        }

        /// <summary>
        /// Only the binary payload is taken from the event arguments and handed to RecvBinary.
        /// </summary>
        public void OnRecvBinary(object sender, BinaryReceivedEventArgs e)
        {
            RecvBinary(e.binary);
        }

        /// <summary>
        /// Public entry for one received message, also reached through OnRecvBinary.
        /// ProtocolBase.UnpackProtocolID reads the ID from the binary, but Data keeps the complete
        /// binary rather than only the part after the ID. Later typed unpacking, through
        /// UnpackPacket or the MainTask handlers, reads from that same full buffer.
        /// </summary>
        public void RecvBinary(byte[] binary)
        {
            ProtocolBase packet = new ProtocolBase();
            packet.ID = ProtocolBase.UnpackProtocolID(binary);
            packet.Data = binary;
            // DeliveryPacket never reassigns its ref parameter, so the packet it dispatches is the
            // object built here.
            DeliveryPacket(ref packet);
        }

        public void OnException(object sender, ExceptionEventArgs e)
        {
        }

        /// <summary>
        /// Ticks the current endpoint. This is the OnCycle hook, and ConnectingPostPacket also
        /// calls it directly each frame while it waits, so Think can run more than once in a frame
        /// during a reconnect.
        /// </summary>
        public void NormalUpdate()
        {
            net.Think();
        }

        /// <summary>
        /// Handles one message addressed to the network task. Only the SendPacket branch can return
        /// a value, namely the result of SendProtocol; every other path, and a SendPacket before
        /// the first connect, returns null.
        /// </summary>
        public override object HandleMessage(Message msg)
        {
            // MessageType.SendPacket and the four MessageHandle_ constants share this switch, so
            // their values must all differ.
            switch (msg.ID)
            {
                case MessageType.SendPacket: //send packet
                    ProtocolBase packet = (ProtocolBase)msg.Param;
                    // Delegate equality compares both the target and the method, so this is true
                    // only once a connect or reconnect message has set OnCycle to this instance's
                    // NormalUpdate. Before that the packet is not sent and control falls through
                    // to return null.
                    if (OnCycle == new delegateOnCycle(NormalUpdate))
                        return net.SendProtocol(packet);
                    break;
                case MessageHandle_Connect :
                    {
                        var ipmessage = (MessageObject_ConnectServer)msg.Param;
                        // The status is set before StartConnect, so a result the endpoint reports
                        // through OnConnect, even one raised during the call, is not then
                        // overwritten by Connecting.
                        ConnectStatus = ConnectStatus.Connecting;
                        // The timeout is multiplied by 1000 and truncated to int, so 3f becomes
                        // 3000 and 2.5f becomes 2500.
                        net.StartConnect(ipmessage.ipaddress, ipmessage.port, (int)(ipmessage.timeout * 1000f));
                        // From this point LateUpdate ticks the endpoint, and SendPacket messages
                        // are let through to it.
                        OnCycle = NormalUpdate;
                    }
                    break;
                case MessageHandle_Reconnect:
                    {
                        // The old endpoint is closed and ticked once before the reference is
                        // replaced, because after the swap NormalUpdate only ticks the new one.
                        net.CloseConnect();
                        net.Think();
                        // The replacement gets the same four subscriptions as in the constructor;
                        // any handler left out here would stop firing after the first reconnect.
                        net = new TcpEndPoint();
                        net.Connected += OnConnect;
                        net.BinaryReceived += OnRecvBinary;
                        net.Excepted += OnException;
                        net.Disconnected += OnDisconnect;

                        // Same connect sequence as MessageHandle_Connect, now run against the
                        // fresh endpoint.
                        var ipmessage = (MessageObject_ConnectServer)msg.Param;
                        ConnectStatus = ConnectStatus.Connecting;
                        net.StartConnect(ipmessage.ipaddress, ipmessage.port, (int)(ipmessage.timeout * 1000f));
                        OnCycle = NormalUpdate;
                    }
                    break;
                case MessageHandle_ResetConnect:
                    {
                        // Replaces the endpoint without starting a connection and leaves
                        // ConnectStatus and OnCycle unchanged. PostPacket posts this before it
                        // builds a new TitleTask, and that TitleTask then makes its own connect
                        // request.
                        Debug.Log("MessageHandle_ResetConnect");
                        net.CloseConnect();
                        net.Think();
                        net = new TcpEndPoint();
                        net.Connected += OnConnect;
                        net.BinaryReceived += OnRecvBinary;
                        net.Excepted += OnException;
                        net.Disconnected += OnDisconnect;
                    }
                    break;
                case MessageHandle_Disconnect:
                    // Closes and ticks the endpoint but keeps both the instance and OnCycle, so
                    // later SendPacket messages still reach SendProtocol on the closed endpoint.
                    net.CloseConnect();
                    net.Think();
                    break;
                default:
                    break;
            }
            return null;
        }

        //发送包
        public static void PostPacket(ProtocolBase protocolBase)
        {
            // Set before any path is chosen and cleared only when DeliveryPacket finishes a
            // received packet. A path below that sends nothing still leaves the flag set until
            // something arrives.
            m_bConnecting = true;

            // Both tasks are looked up here, but titleTask matters only in the branch where
            // mainTask is null.
            TitleTask titleTask = (TitleTask)GData.GetTask(TaskType.TitleTask);
            MainTask mainTask = (MainTask)GData.GetTask(TaskType.MainTask);
            if (mainTask == null) // 说明还没有开始游戏，还是在登录界面，那么可以再次构造登录包并发送
            {
                // With no MainTask the indicator is shown even when a TitleTask already exists; in
                // that case nothing else happens and protocolBase is not sent.
                ShowConnectingObject();
                if (titleTask == null)
                {
                    // In this branch protocolBase is dropped. The login is rebuilt from the static
                    // TitleTask fields instead, and the endpoint reset is posted before the new
                    // TitleTask asks to connect.
                    GData.PostMessage(TaskType.NetworkTask, MessageHandle_ResetConnect, null);

                    // Priority 50 matches the TitleTask that ReloadPatch creates; the second
                    // argument is true here and false there.
                    TitleTask task = new TitleTask(50, true);
                    GData.AddTask(task);
                    // The last argument is string.Empty, and the other values are the static
                    // fields kept on TitleTask from the previous login.
                    task.C2A_RequestConnect(TitleTask.m_uSid, TitleTask.m_pAccount, TitleTask.m_pTime, TitleTask.m_pTicket, TitleTask.m_cSubSet, string.Empty);
                }
            }
            else if (mainTask.bConnected)
            {
                // Any open RePostPacketWnd is closed before the indicator appears and the send is
                // tried.
                GeneralWnd<RePostPacketWnd>.DestroyWnd();
                ShowConnectingObject();
                // The object returned for the SendPacket message is unboxed as int and read as a
                // NetworkError.
                NetworkError error = (NetworkError)(int)GData.PostMessage(TaskType.NetworkTask, MessageType.SendPacket, protocolBase);
                // Any result other than SUCCESS hands recovery to MainTask.Reconnect; the packet
                // is not queued or retried here.
                if (error != NetworkError.SUCCESS)
                {
                    mainTask.Reconnect();
                }
            }
            else if (!mainTask.bConnected)
            {
                // This condition is always true when reached, so it acts as a plain else. No
                // indicator is shown and the packet is not sent; only Reconnect is called.
                mainTask.Reconnect();
            }
        }

        /// <summary>
        /// bState is true when m_bConnecting had been cleared by the time the callback runs, and
        /// false when the wait timed out or the flag was set again; param is handed back unchanged.
        /// </summary>
        public delegate void PostPacketCallBack(bool bState, object param);
        /// <summary>
        /// 发包 回调
        /// </summary>
        /// <param name="protocolBase"></param>
        /// <param name="callBack">回调</param>
        public static void PostPacket(ProtocolBase protocolBase, PostPacketCallBack callBack, object param)
        {
            // Sends first, then starts the wait on MainScreen.self, which must exist. The
            // coroutine always yields before it invokes callBack, so the callback never runs
            // within this call.
            PostPacket(protocolBase);
            MainScreen.self.StartCoroutine(PoskPacketWithCallbackCo(callBack, param));
        }

        static IEnumerator PoskPacketWithCallbackCo(PostPacketCallBack callBack, object param)
        {
            // Times the wait with Time.time, in seconds since the game started.
            float fSTartTime = Time.time;
            // The limit comes from the live indicator and falls back to 3. After PostPacket
            // creates the indicator with the default 5f the limit is 5, while the
            // unconnected-MainTask path shows no indicator and gets 3 unless an indicator is
            // already up.
            float fMaxTime = m_Connecting != null ? m_Connecting.m_nMaxTime : 3;
            // Example: with fSTartTime 10.0 and fMaxTime 5 the loop keeps going while Time.time is
            // below 15.0, and ends at the first frame at or past 15.0, or earlier if a packet
            // clears m_bConnecting.
            while (m_bConnecting && fSTartTime + fMaxTime > Time.time)
            {
                yield return new WaitForEndOfFrame();
            }
            // One more end-of-frame wait runs even when the loop body never ran, so the callback
            // comes at least one end of frame after the coroutine starts.
            yield return new WaitForEndOfFrame();
            if (callBack != null)
                callBack(!m_bConnecting, param);
        }

        /// <summary>
        /// Coroutine that reconnects to the IP and port stored on TitleTask with a 3f timeout,
        /// ticks the endpoint itself until the status settles, and only then sends through
        /// PostPacket and starts the callback wait. On FailedConnect or DisConnected it removes the
        /// indicator and ends without calling callBack at all.
        /// </summary>
        public static IEnumerator ConnectingPostPacket(ProtocolBase protocolBase, PostPacketCallBack callBack, object param)
        {
            ShowConnectingObject();

            // Reconnect builds a fresh endpoint, so any connection held before is closed first.
            GData.PostMessage(TaskType.NetworkTask, NetworkTask.MessageHandle_Reconnect, new MessageObject_ConnectServer(TitleTask.m_pIP, TitleTask.m_wPort, 3f));
            // The task is cast without a check, so a NetworkTask must be registered before this
            // coroutine runs.
            NetworkTask nettask = (NetworkTask)GData.GetTask(TaskType.NetworkTask);
            // IDLE and Connecting keep the loop going. Calling NormalUpdate here ticks the
            // endpoint each frame even if this task's LateUpdate has not run yet.
            while (nettask.ConnectStatus != ConnectStatus.Connected && nettask.ConnectStatus != ConnectStatus.FailedConnect && nettask.ConnectStatus != ConnectStatus.DisConnected)
            {
                nettask.NormalUpdate();
                yield return null;
            }
            if (nettask.ConnectStatus == ConnectStatus.FailedConnect || nettask.ConnectStatus == ConnectStatus.DisConnected)
            {
                DestroyConnectingObject();
                yield break;
            }
            // The NetworkTask is Connected here, but PostPacket decides by MainTask's own
            // bConnected, so with an unconnected MainTask the packet still goes to Reconnect and
            // is not sent.
            PostPacket(protocolBase);

            // The callback wait starts only after a successful connect; its time limit follows the
            // indicator shown at the top of this coroutine.
            MainScreen.self.StartCoroutine(PoskPacketWithCallbackCo(callBack, param));
        }

        /// <summary>
        /// Creates the indicator only when none exists. maxTime and the m_Coroutine name are
        /// applied only at creation, so a later call with another maxTime leaves the running
        /// indicator's limit unchanged.
        /// </summary>
        public static void ShowConnectingObject(float maxTime = 5f)
        {
            if (m_Connecting == null)
            {
                // Loaded by name from ResGUI/Connecting/ through GData.dataLoadManager; the loaded
                // object must carry a Connecting component.
                m_Connecting = GData.dataLoadManager.LoadObject("Connecting", "ResGUI/Connecting/").GetComponent<Connecting>();
                // Without a main panel the object is neither reparented nor activated here, but
                // m_Connecting is still set, so later calls do not try again while it exists.
                if (GData.m_MainPanel != null)
                {
                    m_Connecting.transform.parent = GData.m_MainPanel.transform;
                    NGUITools.SetActive(m_Connecting.gameObject, true);
                }
                m_Connecting.m_nMaxTime = maxTime;
                m_Connecting.m_Coroutine = "D_Disconnected";
            }
        }

        /// <summary>
        /// Does nothing when no indicator exists. Otherwise it destroys the indicator's GameObject
        /// and clears the field, so the next ShowConnectingObject builds a new one.
        /// </summary>
        public static void DestroyConnectingObject()
        {
            if (m_Connecting != null)
            {
                GameObject.Destroy(m_Connecting.gameObject);
                m_Connecting = null;
            }
        }


        /// <summary>
        /// Central dispatch for received packets. Every packet, known or not, first removes the
        /// connecting indicator and finally clears m_bConnecting; in between, its ID selects at
        /// most one handler.
        /// </summary>
        void DeliveryPacket(ref ProtocolBase protocolBase)
        {
            DestroyConnectingObject();

            // Map login, create role and enter game keep the backup list; every other ID empties
            // it. For example, an M2C_AccRes arriving clears the list, while a net_prt_map_login
            // leaves it as it was.
            if (protocolBase.ID != ProtocolID.net_prt_map_login && protocolBase.ID != ProtocolID.net_prt_create_role && protocolBase.ID != ProtocolID.net_prt_enter_game)
            {
                m_C2M_BackupList.Clear();//收到不是重连的包时就直接清空队列   
            }

            // Both tasks are fetched once per packet. Either may be null, and most cases below
            // check mainTask before calling into it.
            MainTask mainTask = (MainTask)GData.GetTask(TaskType.MainTask);
            TitleTask titleTask = (TitleTask)GData.GetTask(TaskType.TitleTask);
            switch (protocolBase.ID)
            {
                #region 通用
                // The server time reply is unpacked into a local ResponseServerTime and not used
                // further here, so any effect comes from its Unpack.
                case ProtocolID.net_prt_cs_request_time:
                    {
                        ResponseServerTime responsetime = new ResponseServerTime();
                        responsetime.Unpack(protocolBase.Data);
                    }
                    break;
                // Pattern for most cases below: when a MainTask exists, the matching handler gets
                // either the raw packet or a typed object from UnpackPacket; when it does not, the
                // packet is dropped with no log.
                case ProtocolID.M2C_AccRes://刷新资源
                    {
                        if (null != mainTask)
                            mainTask.M2C_AccResData(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_LockHeroResult://锁定武将
                    {
                        if (null != mainTask)
                            mainTask.M2C_LockHeroResultFunc(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_UpdateHero://刷新英雄数据
                    {
                        // Cases that call UnpackPacket hand MainTask an already typed packet; the
                        // others pass the raw ProtocolBase and leave the unpacking to MainTask.
                        if (null != mainTask)
                            mainTask.M2C_UpdateHeroFunc(UnpackPacket<M2C_UpdateHero>(protocolBase));
                    }
                    break;
                case ProtocolID.M2C_Points:
                    {
                        if (null != mainTask)
                            mainTask.M2C_PointsData(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_ClearFavorabilityQuest:
                    {
                        if (null != mainTask)
                            mainTask.M2C_ClearFavorabilityQuest(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_BuyInteractiveTimes:
                    {
                        if (null != mainTask)
                            mainTask.M2C_BuyInteractiveTimes(protocolBase);
                    }
                    break;
                #endregion

                #region titleTask
                // These login-stage IDs go to TitleTask with MessageHandle_Connect as the message
                // ID and the raw packet as its payload. titleTask is not checked for null before
                // forwarding.
                case ProtocolID.net_prt_random_name:
                case ProtocolID.net_prt_create_role:
                case ProtocolID.net_prt_login:
                case ProtocolID.net_prt_check_account:
                case ProtocolID.net_prt_server_list:
                case ProtocolID.net_prt_select_server:
                case ProtocolID.net_prt_role_list:
                case ProtocolID.net_prt_delete_role:
                    {
                        GData.SendMessage(TaskType.TitleTask, MessageHandle_Connect, protocolBase);
                    }
                    break;
                // Unlike net_prt_random_name and net_prt_create_role above, these M2C IDs go to
                // MainTask.
                case ProtocolID.M2C_RandomName:
                    {
                        if (null != mainTask)
                            mainTask.M2C_RandomName(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_CreateRole:
                    {
                        if (null != mainTask)
                            mainTask.M2C_CreateRole(protocolBase);
                    }
                    break;
                case ProtocolID.net_prt_map_login:
                    {
                        // The packet is unpacked once, before the branches run, because the
                        // version test and the MainTask handler both use the typed form.
                        var mapLogin = UnpackPacket<M2C_MapLogin>(protocolBase);
                        // The branches are tested in order. When a MainTask and a battle window
                        // exist and the window's m_Repatch is still false, only that flag is set
                        // and the login goes no further.
                        if (mainTask != null && MainScreen.self != null && MainScreen.self.m_BattleWnd != null && !MainScreen.self.m_BattleWnd.m_Repatch)
                        {
                            MainScreen.self.m_BattleWnd.m_Repatch = true;
                        }
                        else if (GameData._VERSION_.g_Version != string.Empty && GameData._VERSION_.g_Version != mapLogin.version)
                        {
                            ReloadPatch(mapLogin);
                        }
                        else if (mainTask != null)
                        {
                            // Reached only when no reload is needed; the running MainTask handles
                            // the typed login directly.
                            mainTask.M2C_MapLogin(mapLogin);
                        }
                        else
                        {
                            // With no MainTask the raw packet goes to TitleTask, whereas MapLogin
                            // after a reload forwards the typed M2C_MapLogin under the same
                            // message ID.
                            GData.SendMessage(TaskType.TitleTask, MessageHandle_Connect, protocolBase);
                        }
                    }
                    break;
                case ProtocolID.M2C_LoadServerSet:
                    {
                        if (null != mainTask)
                            mainTask.M2C_LoadServerSet(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_DeleteHero:
                    {
                        if (null != mainTask)
                            mainTask.M2C_DeleteHero(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_UseAppointHeroBox:
                    {
                        if (null != mainTask)
                            mainTask.M2C_UseAppointHeroBox(protocolBase);
                    }
                    break;
                case ProtocolID.net_prt_eat_hero:
                    {
                        if (null != mainTask)
                            mainTask.M2C_EatHero(protocolBase);
                    }
                    break;
                case ProtocolID.net_prt_save_party:
                    {
                        if (null != mainTask)
                            mainTask.M2C_SaveParty(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_StartAdvantureFunc:
                    {
                        if (null != mainTask)
                            mainTask.M2C_StartAdvantureFunc(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_FinishAdvantureFunc:
                    {
                        if (null != mainTask)
                            mainTask.M2C_FinishAdvantureFunc(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_FinishEventBook:
                    {
                        if (null != mainTask)
                            mainTask.M2C_FinishEventBookFunc(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_FinishQuest:
                    {
                        if (null != mainTask)
                            mainTask.M2C_FinishQuestFunc(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_UpdateQuest:
                    {
                        if (null != mainTask)
                            mainTask.M2C_UpdateQuestFunc(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_FinishAchievement:
                    {
                        if (null != mainTask)
                            mainTask.M2C_FinishAchievementFunc(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_FinishKnockAchievement:
                    {
                        if (null != mainTask)
                            mainTask.M2C_FinishKnockAchievementFunc(UnpackPacket<M2C_FinishKnockAchievement>(protocolBase));
                    }
                    break;
                case ProtocolID.net_prt_tech_research:
                    {
                        if (mainTask != null)
                            mainTask.M2C_TechResearch(protocolBase);
                    }
                    break;
                // Releases whichever of TitleTask and MainTask exist, then calls the static
                // TitleTask.DisConnectAct. The NetworkTask itself and its endpoint are left as
                // they are.
                case ProtocolID.net_prt_disconnect:
                    {
                        Debug.Log("net_prt_disconnect");
                        if (titleTask != null)
                            GData.ReleaseTask(titleTask);
                        if (mainTask != null)
                            GData.ReleaseTask(mainTask);
                        TitleTask.DisConnectAct();
                    }
                    break;
                case ProtocolID.M2C_UseAppointItemBox:
                    {
                        if (null != mainTask)
                            mainTask.M2C_UseAppointItemBox(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_CreateBattle:
                    {
                        if (null != mainTask)
                            mainTask.M2C_CreateBattle(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_BattleRebirth:
                    {
                        if (mainTask != null)
                            mainTask.M2C_BattleRebirth(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_LoadSPArea:
                    {
                        if (mainTask != null)
                            mainTask.M2C_LoadSPArea(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_AdvantureAddSpeed:
                    {
                        if (mainTask != null)
                            mainTask.M2C_AdvantureAddSpeed(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_LoadMainWndData:
                    {
                        if (null != mainTask)
                            mainTask.M2C_LoadMainWndData(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_RemoveAdvantureFunc:
                    {
                        if (null != mainTask)
                            mainTask.M2C_RemoveAdvantureFunc(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_LoadMailList:
                    {
                        if (null != mainTask)
                            mainTask.M2C_LoadMailList(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_LoadMailData:
                    {
                        if (null != mainTask)
                            mainTask.M2C_LoadMailData(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_SendMail:
                    {
                        if (null != mainTask)
                            mainTask.M2C_SendMail(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_DeleteMail:
                    {
                        if (null != mainTask)
                            mainTask.M2C_DeleteMail(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GetInviteBattleFriend:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetInviteBattleFriend(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_NoAgreeFriend:
                    {
                        if (null != mainTask)
                            mainTask.M2C_NoAgreeFriendFunc(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_AgreeFriend:
                    {
                        if (null != mainTask)
                            mainTask.M2C_AgreeFriendFunc(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_AddNewFriend:
                    {
                        if (null != mainTask)
                            mainTask.M2C_AddNewFriendFunc(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_CancelInviteFriend:
                    {
                        if (null != mainTask)
                            mainTask.M2C_CancelInviteFriendFunc(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_DeleteFriend:
                    {
                        if (null != mainTask)
                            mainTask.M2C_DeleteFriendFunc(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_BSGameBilling:
                    {
                        if (null != mainTask)
                            mainTask.M2C_BSGameBilling(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_BSGameCheckConnect:
                    {
                        if (null != mainTask)
                            mainTask.M2C_BSGameCheckConnect(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_PushFriend:
                    {
                        if (null != mainTask)
                            mainTask.M2C_PushFriendFunc(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_FriendTicket:
                    {
                        if (null != mainTask)
                            mainTask.M2C_FriendTicketFunc(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_ChangeMainHero:
                    {
                        if (null != mainTask)
                            mainTask.M2C_ChangeMainHeroFunc(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_SelfData:
                    {
                        if (null != mainTask)
                            mainTask.M2C_SelfData(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_ChangeMessage:
                    {
                        if (null != mainTask)
                            mainTask.M2C_ChangeMessage(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GetFriendDatas:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetFriendDatasFunc(UnpackPacket<M2C_GetFriendDatas>(protocolBase));
                    }
                    break;
                case ProtocolID.M2C_GetRandomFriend:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetRandomFriend(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_InAppBilling:
                    {
                        if (null != mainTask)
                            mainTask.M2C_InAppBilling(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_SNSwitch:
                    {
                        if (null != mainTask)
                            mainTask.M2C_SNSwitchFunc(UnpackPacket<M2C_SNSwitch>(protocolBase));
                    }
                    break;
                case ProtocolID.M2C_UpdataLevelUp:
                    {
                        if (null != mainTask)
                            mainTask.M2C_UpdataLevelUp(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_UpdateLogHeros:
                    {
                        if (null != mainTask)
                            mainTask.M2C_UpdateLogHeros(protocolBase);
                    }
                    break;
                case ProtocolID.net_prt_guild_ask:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GuildAsk(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GuildVerifyBattle:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GuildVerifyBattle(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_CreateGuild:
                    {
                        if (null != mainTask)
                            mainTask.M2C_CreateGuild(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_EnterGuild:
                    {
                        if (null != mainTask)
                            mainTask.M2C_EnterGuild(protocolBase);
                    }
                    break;
                case ProtocolID.net_prt_rename:
                    {
                        if (null != mainTask)
                            mainTask.M2C_Rename(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_RenameGuild:
                    {
                        if (null != mainTask)
                            mainTask._M2C_RenameGuild(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GetGuildList:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetGuildList(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GetMemberList:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetMemberList(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_ChangeMemberType:
                    {
                        if (null != mainTask)
                            mainTask.M2C_ChangeMemberType(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_ReplyGuildRecruit:
                    {
                        if (null != mainTask)
                            mainTask.M2C_ReplyGuildRecruit(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_DropGuild:
                    {
                        if (null != mainTask)
                            mainTask.M2C_DropGuild(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_DoUsurpTheThrone:
                    {
                        if (null != mainTask)
                            mainTask.M2C_DoUsurpTheThrone(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_SetReserveLeader:
                    {
                        if (null != mainTask)
                            mainTask.M2C_SetReserveLeader(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_RecallReserveLeader:
                    {
                        if (null != mainTask)
                            mainTask.M2C_RecallReserveLeader(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_ResetLeader:
                    {
                        if (null != mainTask)
                            mainTask.M2C_ResetLeader(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_SetRecruitBoard:
                    {
                        if (null != mainTask)
                            mainTask.M2C_SetRecruitBoard(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_SetBulletinBoard:
                    {
                        if (null != mainTask)
                            mainTask.M2C_SetBulletinBoard(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_AddGuildBattleCount:
                    {
                        if (null != mainTask)
                            mainTask.M2C_AddGuildBattleCount(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GuildCreateBattle:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GuildCreateBattle(protocolBase);
                    }
                    break;
                case ProtocolID.net_prt_eat_item:
                    {
                        if (null != mainTask)
                            mainTask.M2C_UseItemFunc(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_EquipItem:
                    {
                        if (null != mainTask)
                            mainTask.M2C_EquipItemFunc(UnpackPacket<M2C_EquipItem>(protocolBase));
                    }
                    break;
                case ProtocolID.M2C_InjectionItem:
                    {
                        if (null != mainTask)
                            mainTask.M2C_InjectionItemFunc(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_ChangeSpecialName:
                    {
                        if (null != mainTask)
                            mainTask.M2C_ChangeSpecialName(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GetCountByBtnMenuWnd:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetCountByBtnMenuWnd(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_SellItem:
                    {
                        if (null != mainTask)
                            mainTask.M2C_SellItemFunc(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_BuyShopItem:
                    {
                        if (null != mainTask)
                            mainTask.M2C_BuyShopItem(protocolBase);
                    }
                    break;
                case ProtocolID.net_prt_send_message:
                    {
                        if (null != mainTask)
                            mainTask.M2C_SendGuildMsg(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GetOldGuildMsg:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetOldGuildMsg(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GetMailGift:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetMailGift(protocolBase);
                    }
                    break;
                case ProtocolID.net_prt_combine_item:
                    {
                        if (null != mainTask)
                            mainTask.M2C_CombineItem(protocolBase);
                    }
                    break;
                case ProtocolID.net_prt_deal_tree:
                    {
                        if (null != mainTask)
                            mainTask.M2C_PlayMoneyTree(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_JPBillingCheckConnect:
                    {
                        if (null != mainTask)
                            mainTask.M2C_JPBillingCheckConnect(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_EnablePlayMoneyTree:
                    {
                        if (null != mainTask)
                            mainTask.M2C_EnablePlayMoneyTree(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_AwakeningRankUp:
                    {
                        if (null != mainTask)
                            mainTask.M2C_AwakeningRankUp(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_ModifyFlag:
                    {
                        if (null != mainTask)
                            mainTask.M2C_ModifyFlag(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GetLinkBox:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetLinkBox(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_DrawCard:
                    {
                        if (null != mainTask)
                            mainTask.M2C_DrawCardFunc(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GetExplodeData:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetExplodeDataFunc(UnpackPacket<M2C_GetExplodeData>(protocolBase));
                    }
                    break;
                #endregion
                #region princessMaker
                case ProtocolID.M2C_PrincessMaker:
                    {
                        // Routing here follows the same rule as the cases above: MainTask gets the
                        // raw packet only when it exists.
                        if (null != mainTask)
                            mainTask.M2C_PrincessMaker(protocolBase);
                    }
                    break;
                #endregion
                #region techTask
                case ProtocolID.M2C_GetTechData:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetTechDataFunc(UnpackPacket<M2C_GetTechData>(protocolBase));
                    }
                    break;
                case ProtocolID.M2C_TechReset:
                    {
                        if (null != mainTask)
                            mainTask.M2C_TechReset(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GetGuildTechDBData:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetGuildTechDBData(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GuildTechResearch:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GuildTechResearch(protocolBase);
                    }
                    break;
                #endregion
                #region BattleTask
                case ProtocolID.M2C_VerifyBattle:
                    {
                        if (null != mainTask)
                            mainTask.M2C_VerifyBattle(protocolBase);
                    }
                    break;
                #endregion
                #region PvP
                case ProtocolID.M2C_GetPvPReward:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetPvPReward(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GetPvPBattleData:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetPvPBattleData(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_SetPvPTeam:
                    {
                        if (null != mainTask)
                            mainTask.M2C_SetPvPTeam(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GetPvPAndPvEData:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetPvPAndPvEData(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_BuyPvPBattleCount:
                    {
                        if (null != mainTask)
                            mainTask.M2C_BuyPvPBattleCount(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_StartPvPBattle:
                    {
                        if (mainTask != null)
                            mainTask.M2C_StartPvPBattle(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GetPvPReview:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetPvPReview(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_SelectPvPReview:
                    {
                        if (null != mainTask)
                            mainTask.M2C_SelectPvPReview(protocolBase);
                    }
                    break;
                #endregion
                #region Event
                case ProtocolID.M2C_GetActivityData:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetActivityData(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_PointCollectionCreateBattle:
                    {
                        if (null != mainTask)
                            mainTask.M2C_PointCollectionCreateBattle(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_LoadActivityMap:
                    {
                        if (null != mainTask)
                            mainTask.M2C_LoadActivityMap(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GetPointCollectionAccItem:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetPointCollectionAccItem(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_PointCollectionVerifyBattle:
                    {
                        if (null != mainTask)
                            mainTask.M2C_PointCollectionVerifyBattle(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GetPointCollectionDef:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetPointCollectionDef(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GetPointCollection:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetPointCollection(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_BuyPointCollectionAP:
                    {
                        if (null != mainTask)
                            mainTask.M2C_BuyPointCollectionAP(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GetActivityPointBox:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetActivityPointBox(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GetActivityAccItem:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetActivityAccItem(protocolBase);
                    }
                    break;
                #endregion
                #region PvE
                // These two PvE cases use the reversed null test, which behaves the same as the
                // null != mainTask form.
                case ProtocolID.M2C_PvEData:
                    {
                        if (mainTask != null)
                            mainTask.M2C_PvEData(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_PvEReset:
                    {
                        if (mainTask != null)
                            mainTask.M2C_PvEReset(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_PvEEmploymentFriend:
                    {
                        if (null != mainTask)
                            mainTask.M2C_PvEEmploymentFriend(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_PvELoadGuildMember:
                    {
                        if (null != mainTask)
                            mainTask.M2C_PvELoadGuildMember(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_PvECreateBattle:
                    {
                        if (null != mainTask)
                            mainTask.M2C_PvECreateBattle(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_PvERebirth:
                    {
                        if (null != mainTask)
                            mainTask.M2C_PvERebirth(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_PvEVerifyBattle:
                    {
                        if (null != mainTask)
                            mainTask.M2C_PvEVerifyBattle(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_PvEChangeDef:
                    {
                        if (null != mainTask)
                            mainTask.M2C_PvEChangeDef(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_PvEGetChest:
                    {
                        if (null != mainTask)
                            mainTask.M2C_PvEGetChest(protocolBase);
                    }
                    break;
                #endregion
                #region 邀请码台湾版活动
                case ProtocolID.M2C_EnterInviteRewardCode:
                    {
                        if (null != mainTask)
                            mainTask.M2C_EnterInviteRewardCode(protocolBase);
                    }
                    break;
                #endregion
                #region 泰国序号隐藏
                case ProtocolID.M2C_ProduceContinueCode:
                    {
                        if (null != mainTask)
                            mainTask.M2C_ProduceContinueCode(protocolBase);
                    }
                    break;
                #endregion

                #region T20
                case ProtocolID.M2C_Account_Lock:
                    {
                        if (mainTask != null)
                            mainTask.M2C_AccountLock(protocolBase);
                    }
                    break;
                // From here several cases put break inside the braces; this behaves the same as a
                // break placed after the block.
                case ProtocolID.M2C_BattleError:
                    {
                        if (null != mainTask)
                            mainTask.M2C_BattleErrorFunc(protocolBase);
                        break;
                    }
                case ProtocolID.M2C_GetDrawCardLog:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetDrawCardLogFunc(protocolBase);
                        break;
                    }
                case ProtocolID.M2C_GetFirstChargeBonus:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetFirstChargeBonus(protocolBase);
                        break;
                    }
                case ProtocolID.M2C_GetAccChargeGift:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetAccChargeGiftFunc(protocolBase);
                        break;
                    }
                case ProtocolID.M2C_GetShoppingChargeGift:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetShoppingChargeGiftFunc(protocolBase);
                        break;
                    }

                #endregion

                #region T25

                case ProtocolID.M2C_MARQUEE_DATA:
                    {
                        if (mainTask != null)
                            mainTask.M2C_MARQUEE_DATAFunc(UnpackPacket<M2C_MARQUEE_DATA>(protocolBase));
                        break;
                    }

                #endregion

                #region CH

                // Cases in this region have no braces around their body, which does not change
                // their behavior; each unpacks the typed packet only when a MainTask exists.
                case ProtocolID.M2C_FBShare:
                    if (mainTask != null)
                        mainTask.M2C_FBShareFunc(UnpackPacket<M2C_FBShare>(protocolBase));
                    break;

                #endregion

                #region TH

                case ProtocolID.M2C_SmithEquip2:
                    if (mainTask != null)
                        mainTask.M2C_SmithEquip2Func(UnpackPacket<M2C_SmithEquip2>(protocolBase));
                    break;

                case ProtocolID.M2C_FireHero:
                    if (mainTask != null)
                        mainTask.M2C_FireHeroFunc(UnpackPacket<M2C_FireHero>(protocolBase));
                    break;
                case ProtocolID.M2C_LoadAnnounces:
                    if (mainTask != null)
                        mainTask.M2C_LoadAnnouncesFunc(UnpackPacket<M2C_LoadAnnounces>(protocolBase));
                    break;
                case ProtocolID.M2C_Raids:
                    if (mainTask != null)
                        mainTask.M2C_RaidsFunc(UnpackPacket<M2C_Raids>(protocolBase));
                    break;
                case ProtocolID.M2C_GetCHVIPBounsData:
                    if (mainTask != null)
                        mainTask.M2C_GetCHVIPBounsDataFunc(UnpackPacket<M2C_GetCHVIPBounsData>(protocolBase));
                    break;

                case ProtocolID.M2C_GetShopFlag:
                    if (mainTask != null)
                        mainTask.M2C_GetShopFlagFunc(UnpackPacket<M2C_GetShopFlag>(protocolBase));
                    break;

                case ProtocolID.M2C_GetDrawCardList:
                    if (mainTask != null)
                        mainTask.M2C_GetDrawCardListFunc(UnpackPacket<M2C_GetDrawCardList>(protocolBase));
                    break;
                case ProtocolID.M2C_SaveBirthDayTicks:
                    if (mainTask != null)
                        mainTask.M2C_SaveBirthDayTicksFunc(UnpackPacket<M2C_SaveBirthDayTicks>(protocolBase));
                    break;
                case ProtocolID.M2C_BuyPvEArticle:
                    if (mainTask != null)
                        mainTask.M2C_BuyPvEArticleFunc(UnpackPacket<M2C_BuyPvEArticle>(protocolBase));
                    break;

                case ProtocolID.M2C_GetVariousInfo:
                    if (mainTask != null)
                        mainTask.M2C_GetVariousInfoFunc(UnpackPacket<M2C_GetVariousInfo>(protocolBase));
                    break;

                case ProtocolID.M2C_GetShopProduct:
                    if (mainTask != null)
                        mainTask.M2C_GetShopProductFunc(UnpackPacket<M2C_GetShopProduct>(protocolBase));
                    break;

                case ProtocolID.M2C_Explode:
                    if (mainTask != null)
                        mainTask.M2C_ExplodeFunc(UnpackPacket<M2C_Explode>(protocolBase));
                    break;

                case ProtocolID.M2C_GetPayingList:
                    if (mainTask != null)
                        mainTask.M2C_GetPayingListFunc(UnpackPacket<M2C_GetPayingList>(protocolBase));
                    break;
                #endregion

                #region T28
                case ProtocolID.M2C_LoadQuestData:
                    {
                        if (null != mainTask)
                            mainTask.M2C_LoadQuestDataFunc(UnpackPacket<M2C_LoadQuestData>(protocolBase));
                        break;
                    }
                #endregion
                #region T28_1
                // The case ID is M2C_CheckDropRateMap while the packet is unpacked as
                // M2C_CheckDropRate, and the handler receives that typed object.
                case ProtocolID.M2C_CheckDropRateMap:
                    {
                        if (null != mainTask)
                            mainTask.M2C_CheckDropRateFunc(UnpackPacket<M2C_CheckDropRate>(protocolBase));
                    }
                    break;
                #endregion
                #region T28_2
                case ProtocolID.M2C_RankUp:
                    {
                        if (null != mainTask)
                            mainTask.M2C_RankUp(protocolBase);
                    }
                    break;
                #endregion

                #region T34
                case ProtocolID.M2C_BuyPvPArticle:
                    {
                        if (null != mainTask)
                            mainTask.M2C_BuyPvPArticleFunc(UnpackPacket<M2C_BuyPvPArticle>(protocolBase));
                    }
                    break;
                #endregion

                #region T37
                case ProtocolID.M2C_GetDailyGift:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetDailyGift(protocolBase);
                    }
                    break;
                #endregion

                #region T41/T51
                case ProtocolID.M2C_GivePresentToHero:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GivePresentToHero(protocolBase);
                    }
                    break;
                #endregion

                #region T52
                case ProtocolID.M2C_GetVitem://抽道具完成后，刷新用户接口
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetVitem(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_ReloadItemData://刷新道具界面
                    {
                        if (null != mainTask)
                            mainTask.M2C_ReloadItemData(protocolBase);
                    }
                    break;
                #endregion

                #region T53
                case ProtocolID.M2C_GetRanking:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetRanking(protocolBase);
                    }
                    break;
                #endregion

                #region T54
                case ProtocolID.M2C_GetGuildCommission:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetGuildCommission(protocolBase);
                    }
                    break;
                #endregion

                #region T57
                case ProtocolID.M2C_GetEventVitem:
                    {
                        if (null != mainTask)
                            mainTask.M2C_GetEventVitem(protocolBase);
                    }
                    break;
                #endregion
                // Unknown IDs end up here. The indicator has already been removed and the backup
                // list cleared above, and m_bConnecting is still cleared below.
                default:
                    break;
            }
            // Cleared only after the handler returns, so a handler that itself calls PostPacket
            // sets the flag and then has it cleared again right here.
            m_bConnecting = false;
        }

        /// <summary>
        /// Builds a V and lets it read packet.Data, which holds the complete received binary. V
        /// must derive from ProtocolBase and have a public parameterless constructor.
        /// </summary>
        public static V UnpackPacket<V>(ProtocolBase packet) where V : ProtocolBase, new()
        {
            V protocol = new V();
            protocol.Unpack(packet.Data);
            return protocol;
        }

        /// <summary>
        /// 退出游戏，或重新载入首个场景
        /// </summary>
        void Exitgame()
        {
            if (GameMainObject.m_DoQuitGame)
            {
                Application.Quit();
            }
            else
            {
                Application.LoadLevel( 0 );
            }
        }

        /// <summary>
        /// Tears down the running game state and starts two asynchronous loads that both end in
        /// MapLogin. Resources are released, MainTask is removed and the main panel disabled; a
        /// TitleTask is created, or an existing one is reused with is_reconnect false, and shows
        /// its background before the XML and atlas reloads begin.
        /// </summary>
        void ReloadPatch(M2C_MapLogin protocol)
        {
            WWWResLoader.ReleaseAllRes();
            GData.ReleaseTask(TaskType.MainTask);
            // The panel stays disabled until Repatched1 turns it back on after the XML reload.
            GData.m_MainPanel.enabled = false;
            TitleTask titleTask = GData.GetTask(TaskType.TitleTask) as TitleTask;
            if (titleTask == null)
                GData.AddTask(titleTask = new TitleTask(50, false));
            else
                titleTask.is_reconnect = false;
            titleTask.ShowBG();
            // Both XML load flags are set to false before LoadXmlAsset starts.
            GameData._GAMEDATA_.m_bLoadPreXmlEnd = false;
            GameData._GAMEDATA_.m_bLoadXmlEnd = false;
            // g_AssetVersion is unloaded with true and set to null only when present, so a second
            // reload in a row skips this step.
            if (GameData._GAMEDATA_.g_AssetVersion != null)
            {
                GameData._GAMEDATA_.g_AssetVersion.Unload(true);
                GameData._GAMEDATA_.g_AssetVersion = null;
            }
            // The login packet travels as the callback object through Repatched1 and Repatched2 to
            // MapLogin. The atlas load, started right after only when CheckCountry_CH is false,
            // carries the same object to AfterGetAtlas.
            GData.wwwResLoader.LoadXmlAsset(false, Repatched1, protocol);
            //====加载新的图集
            if (!GData.CheckCountry_CH())
                GetAtlas(protocol);
        }

        void GetAtlas(object obj)
        {
            // The flag is lowered before anything is queued, so Repatched2 cannot treat the
            // atlases as done until AfterGetAtlas raises it again.
            GData.IsFinishGetAtlas = false;
            // The fixed list has 21 entries, each passing the same path twice. When reached from
            // ReloadPatch, CheckCountry_CH is false, so the first test below can pass only through
            // CheckCountry_TI, and a TI build then loads 23 entries.
            List<WWWResLoader.WWWRes> list = new List<WWWResLoader.WWWRes>();
            list.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/effectSubAdd", "ResDATA/ATLAS/effectSubAdd"));
            list.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui04", "ResDATA/ATLAS/ui04"));
            list.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui05", "ResDATA/ATLAS/ui05"));
            list.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui06", "ResDATA/ATLAS/ui06"));
            list.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui07", "ResDATA/ATLAS/ui07"));
            list.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui08", "ResDATA/ATLAS/ui08"));
            list.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui09", "ResDATA/ATLAS/ui09"));
            list.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui10", "ResDATA/ATLAS/ui10"));
            list.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui11", "ResDATA/ATLAS/ui11"));
            list.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui12", "ResDATA/ATLAS/ui12"));
            list.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui13", "ResDATA/ATLAS/ui13"));
            list.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui14", "ResDATA/ATLAS/ui14"));
            list.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui15", "ResDATA/ATLAS/ui15"));
            list.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui16", "ResDATA/ATLAS/ui16"));
            list.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui17", "ResDATA/ATLAS/ui17"));
            list.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui18", "ResDATA/ATLAS/ui18"));
            list.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui19", "ResDATA/ATLAS/ui19"));
            list.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/ui_btnmenu", "ResDATA/ATLAS/ui_btnmenu"));
            list.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/uiHeroBall", "ResDATA/ATLAS/uiHeroBall"));
            list.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/workpic", "ResDATA/ATLAS/workpic"));
            list.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/uiWordForJP", "ResDATA/ATLAS/uiWordForJP"));
            // TI uses the CH word art too (EditPvPTeamObj's HP and SP labels) beside its own.
            if (GData.CheckCountry_CH() || GData.CheckCountry_TI())
            {
                list.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/uiWordForCH", "ResDATA/ATLAS/uiWordForCH"));
            }
            if (GData.CheckCountry_TI())
            {
                list.Add(new WWWResLoader.WWWRes("ResDATA/ATLAS/uiWordForTI", "ResDATA/ATLAS/uiWordForTI"));
            }
            // Every entry goes through one LoadRes call with true as the second argument; obj is
            // handed along with AfterGetAtlas so the login packet can reach MapLogin.
            GData.wwwResLoader.LoadRes(list.ToArray(), true, AfterGetAtlas, obj);
        }

        /// <summary>
        /// One half of the hand-off with Repatched2; whichever of the two runs later calls
        /// MapLogin. If the atlases finish while m_Repatch is false, nothing more happens here, and
        /// Repatched2 later finds IsFinishGetAtlas true and calls MapLogin itself.
        /// </summary>
        void AfterGetAtlas(object obj)
        {
            GData.IsFinishGetAtlas = true;
            if (m_Repatch)
                MapLogin(obj);
        }

        /// <summary>
        /// Called when the XML reload ends. The main panel disabled in ReloadPatch is enabled
        /// again, then PreLoad runs with Repatched2 as its callback and the same login object.
        /// </summary>
        void Repatched1(object obj)
        {
            GData.m_MainPanel.enabled = true;
            GData.wwwResLoader.PreLoad(Repatched2, obj);
        }

        /// <summary>
        /// Marks the preload as finished and calls MapLogin when the atlas side is done or not
        /// used. The test reduces to CheckCountry_CH() || IsFinishGetAtlas: a CH build, which
        /// skipped GetAtlas, goes on at once, while any other build whose atlases are still loading
        /// leaves the call to AfterGetAtlas.
        /// </summary>
        void Repatched2(object obj)
        {
            m_Repatch = true;
            //=====修复战斗界面图集被修复的BUG
            if (GData.CheckCountry_CH() || (!GData.CheckCountry_CH() && GData.IsFinishGetAtlas))
                MapLogin(obj);
        }

        /// <summary>
        /// Final hand-off of a reloaded login. The object is cast back with as, so anything other
        /// than an M2C_MapLogin arrives as null.
        /// </summary>
        void MapLogin(object obj)
        {
            M2C_MapLogin protocol = obj as M2C_MapLogin;
            // ReloadPatch released MainTask, so the TitleTask branch is taken unless a MainTask
            // has been added again by the time the loads finish.
            MainTask mainTask = (MainTask)GData.GetTask(TaskType.MainTask);
            if (mainTask != null)
                mainTask.M2C_MapLogin(protocol);
            else
                GData.SendMessage(TaskType.TitleTask, MessageHandle_Connect, protocol);
        }
    }
}

using TELRELIN.Tasks.Base;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using UnityEngine;

namespace Oblefen.Tasks
{
    /// <summary>
    /// The title screen and the log-in. Each net_prt_* reply that NetworkTask forwards sends the
    /// next request: check account, log in, server list, select server (then the game server's
    /// address), role list (a random-named role is created when there is none), enter game and
    /// map log-in. The map log-in reply adds MainTask and releases this task.
    /// </summary>
    public class TitleTask : Task
    {
        public static TitleWnd m_TitleWnd = null;

        public static uint m_uSid = 0;
        public static string m_pAccount = string.Empty;
        public static string m_pTime = string.Empty;
        public static string m_pTicket = string.Empty;
        public static byte m_cSubSet = 0;
        public static long m_lLoginID = 0;
        public static string m_pIP = string.Empty;
        public static ushort m_wPort = 0;

        /// <summary>A silent log-in again after a lost connection: no title screen.</summary>
        public bool is_reconnect = false;

        /// <summary>Sent as soon as the connection being made is up.</summary>
        ProtocolBase m_AfterConnect = null;

        public TitleTask(int priority)
            : this(priority, false)
        {
        }

        public TitleTask(int priority, bool is_reconnect)
            : base(TaskType.TitleTask, priority)
        {
            this.is_reconnect = is_reconnect;
        }

        public override void OnAddTask()
        {
            if (!is_reconnect)
                ShowBG();
        }

        public override void OnRelease()
        {
            if (m_TitleWnd != null)
                GameObject.Destroy(m_TitleWnd.gameObject);
            m_TitleWnd = null;
        }

        public override void Update()
        {
            if (m_AfterConnect == null)
                return;
            NetworkTask nettask = (NetworkTask)GData.GetTask(TaskType.NetworkTask);
            switch (nettask.ConnectStatus)
            {
                case ConnectStatus.Connected:
                    ProtocolBase packet = m_AfterConnect;
                    m_AfterConnect = null;
                    Send(packet);
                    break;
                case ConnectStatus.FailedConnect:
                case ConnectStatus.DisConnected:
                    m_AfterConnect = null;
                    LoginFailed();
                    break;
            }
        }

        /// <summary>Shows the title screen (its start button stays hidden while a log-in runs).</summary>
        public void ShowBG()
        {
            if (m_TitleWnd == null)
            {
                m_TitleWnd = GData.dataLoadManager.LoadObject("TitleWnd", "ResGUI/TitleWnd/").GetComponent<TitleWnd>();
                m_TitleWnd.transform.parent = GData.m_MainPanel.transform;
                m_TitleWnd.transform.localPosition = new Vector3(0f, 0f, -10f);
            }
            NGUITools.SetActive(m_TitleWnd.gameObject, true);
        }

        /// <summary>The title screen with its start button, for another try.</summary>
        void ShowStart()
        {
            ShowBG();
            m_TitleWnd.StartBtn.SetActive(true);
        }

        /// <summary>
        /// Keeps the log-in values (a reconnect logs in again with them) and connects to the
        /// server's _CONNECTION_ row; the account check is sent once connected.
        /// </summary>
        public void C2A_RequestConnect(uint uSid, string pAccount, string pTime, string pTicket, byte cSubSet, string pAccessToken)
        {
            m_uSid = uSid;
            m_pAccount = pAccount;
            m_pTime = pTime;
            m_pTicket = pTicket;
            m_cSubSet = cSubSet;

            _CONNECTION_ conn = _GAMEDATA_<uint, _CONNECTION_>.GetData(uSid);
            C2A_CheckAccount packet = new C2A_CheckAccount();
            packet.pAccount = pAccount;
            packet.pTime = pTime;
            packet.pTicket = pTicket;
            packet.uSid = uSid;
            packet.cSubSet = cSubSet;
            packet.pAccessToken = pAccessToken;
            m_pIP = conn.pIP;
            m_wPort = conn.wPort;
            Connect(NetworkTask.MessageHandle_Connect, packet);
        }

        /// <summary>Connects to m_pIP:m_wPort (a reconnect drops the connection held now).</summary>
        void Connect(int messageID, ProtocolBase afterConnect)
        {
            NetworkTask.ShowConnectingObject();
            m_AfterConnect = afterConnect;
            GData.PostMessage(TaskType.NetworkTask, messageID, new MessageObject_ConnectServer(m_pIP, m_wPort, 3f));
        }

        /// <summary>On the title screen NetworkTask.PostPacket does not send, so the task sends itself.</summary>
        void Send(ProtocolBase packet)
        {
            NetworkTask.ShowConnectingObject();
            GData.PostMessage(TaskType.NetworkTask, MessageType.SendPacket, packet);
        }

        /// <summary>
        /// A connection or log-in that failed: a reconnect hands over to the main screen's resend
        /// window; the title screen offers its start button again.
        /// </summary>
        void LoginFailed()
        {
            NetworkTask.DestroyConnectingObject();
            GData.PostMessage(TaskType.NetworkTask, NetworkTask.MessageHandle_Disconnect, null);
            if (is_reconnect && MainScreen.self != null)
            {
                GData.ReleaseTask(this);
                MainScreen.self.OpenRePostPacketWnd(null);
                return;
            }
            is_reconnect = false;
            AlertWnd.CreateNoNetworkVer(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1570f), ShowStart);
        }

        /// <summary>The server closed the session: the log-in starts over from the start scene.</summary>
        public static void DisConnectAct()
        {
            NetworkTask.DestroyConnectingObject();
            GData.PostMessage(TaskType.NetworkTask, NetworkTask.MessageHandle_Disconnect, null);
            AlertWnd.CreateNoNetworkVer(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1570f), Restart);
        }

        static void Restart()
        {
            Application.LoadLevel(0);
        }

        public override object HandleMessage(Message msg)
        {
            if (msg.ID != NetworkTask.MessageHandle_Connect)
                return null;
            ProtocolBase protocol = (ProtocolBase)msg.Param;
            switch (protocol.ID)
            {
                case ProtocolID.net_prt_check_account:
                    {
                        A2C_CheckAccount recv = NetworkTask.UnpackPacket<A2C_CheckAccount>(protocol);
                        if (recv.cResult != 0)
                        {
                            LoginFailed();
                            break;
                        }
                        m_lLoginID = recv.lLoginID;
                        C2A_Login packet = new C2A_Login();
                        packet.lLoginID = m_lLoginID;
                        packet.pTicket = m_pTicket;
                        Send(packet);
                    }
                    break;
                case ProtocolID.net_prt_login:
                    {
                        A2C_Login recv = NetworkTask.UnpackPacket<A2C_Login>(protocol);
                        if (recv.cResult != 0)
                        {
                            LoginFailed();
                            break;
                        }
                        Send(new C2A_ServerList());
                    }
                    break;
                case ProtocolID.net_prt_server_list:
                    {
                        // The server asked for keeps its place when listed; otherwise the first one.
                        A2C_ServerList recv = NetworkTask.UnpackPacket<A2C_ServerList>(protocol);
                        if (recv.uSids.Length == 0)
                        {
                            LoginFailed();
                            break;
                        }
                        if (System.Array.IndexOf(recv.uSids, m_uSid) < 0)
                            m_uSid = recv.uSids[0];
                        C2A_SelectServer packet = new C2A_SelectServer();
                        packet.lLoginID = m_lLoginID;
                        packet.uSid = m_uSid;
                        Send(packet);
                    }
                    break;
                case ProtocolID.net_prt_select_server:
                    {
                        // The game server's address; the rest of the log-in goes there.
                        A2C_SelectServer recv = NetworkTask.UnpackPacket<A2C_SelectServer>(protocol);
                        if (recv.cResult != 0)
                        {
                            LoginFailed();
                            break;
                        }
                        m_pIP = recv.pIP;
                        m_wPort = recv.wPort;
                        m_cSubSet = recv.cSubSet;
                        Connect(NetworkTask.MessageHandle_Reconnect, NewRoleList());
                    }
                    break;
                case ProtocolID.net_prt_role_list:
                    {
                        A2C_RoleList recv = NetworkTask.UnpackPacket<A2C_RoleList>(protocol);
                        if (recv.Roles.Length == 0)
                        {
                            Send(new C2A_RandomName());
                            break;
                        }
                        // The first role is the one that enters.
                        M2C_SelfData self = new M2C_SelfData();
                        self.SelfData = recv.Roles[0];
                        GData.PlayerParams.LoadSelfData(self);

                        C2A_EnterGame enter = new C2A_EnterGame();
                        enter.lLoginID = m_lLoginID;
                        enter.uSid = m_uSid;
                        Send(enter);

                        C2M_MapLogin login = new C2M_MapLogin();
                        login.lLoginID = m_lLoginID;
                        login.uSid = m_uSid;
                        login.cSubSet = m_cSubSet;
                        login.pTicket = m_pTicket;
                        login.version = _VERSION_.g_Version;
                        Send(login);
                    }
                    break;
                case ProtocolID.net_prt_random_name:
                    {
                        A2C_RandomName recv = NetworkTask.UnpackPacket<A2C_RandomName>(protocol);
                        C2A_CreateRole packet = new C2A_CreateRole();
                        packet.lLoginID = m_lLoginID;
                        packet.pName = recv.pName;
                        Send(packet);
                    }
                    break;
                case ProtocolID.net_prt_create_role:
                    {
                        // A refused name (taken or filtered) is followed by another random one.
                        A2C_CreateRole recv = NetworkTask.UnpackPacket<A2C_CreateRole>(protocol);
                        if (recv.cResult == 0)
                            Send(NewRoleList());
                        else
                            Send(new C2A_RandomName());
                    }
                    break;
                case ProtocolID.net_prt_delete_role:
                    Send(NewRoleList());
                    break;
                case ProtocolID.net_prt_map_login:
                    NetworkTask.DestroyConnectingObject();
                    GData.AddTask(new MainTask(50, is_reconnect));
                    GData.ReleaseTask(this);
                    break;
            }
            return null;
        }

        C2A_RoleList NewRoleList()
        {
            C2A_RoleList packet = new C2A_RoleList();
            packet.lLoginID = m_lLoginID;
            packet.uSid = m_uSid;
            return packet;
        }
    }
}

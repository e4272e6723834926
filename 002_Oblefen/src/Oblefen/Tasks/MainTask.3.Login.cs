using TELRELIN;
using TELRELIN.Tasks.Base;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network.Protocols.GameClient.ChatServer;
using TELRELIN.Network.Protocols.GameClient.ManageServer;
using TELRELIN.Network.Protocols.GameClient.BillingServer;
using TELRELIN.NetworkTasks;
using UnityEngine;

namespace Oblefen.Tasks
{
	public partial class MainTask
	{
		/// <summary>Loads the main screen; its Start asks for the main window data (or a new role).</summary>
		void ShowMainScreen()
		{
			GameObject obj = GData.dataLoadManager.LoadObject("MainScreen", "ResGUI/MainScreen/");
			obj.transform.parent = GData.m_MainPanel.transform;
			obj.transform.localPosition = Vector3.zero;
			NGUITools.SetActive(obj, true);
		}

		/// <summary>Shows the player's changed values on the main screen.</summary>
		public void ReFreshUIData()
		{
			if (MainScreen.self != null)
				MainScreen.self.RefreshPlayerInfo();
		}

		#region Note
		public void SendNote(uint uStringID, AlertWnd.OnCallBack callback = null)
		{
			SendNote(uStringID, null, callback);
		}

		/// <summary>The string's text, formatted with objs when there are any. An unknown id shows nothing.</summary>
		public void SendNote(uint uStringID, object[] objs, AlertWnd.OnCallBack callback)
		{
			_STRINGDATA_ pData = _GAMEDATA_<uint, _STRINGDATA_>.GetData(uStringID);
			if (pData == null)
				return;
			if (objs == null || objs.Length <= 0)
				SendNote(pData.pString, callback);
			else
				SendNote(string.Format(pData.pString, objs), callback);
		}

		public void SendNote(string pMsg, AlertWnd.OnCallBack callback = null)
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), pMsg, callback, false);
		}
		#endregion

		#region Connection
		/// <summary>
		/// The connection is lost: the stored log-in is done again by a title task without a
		/// title screen, whose map log-in reply comes back to M2C_MapLogin.
		/// </summary>
		public void Reconnect()
		{
			bConnected = false;
			if (GData.GetTask(TaskType.TitleTask) != null)
				return;
			GData.PostMessage(TaskType.NetworkTask, NetworkTask.MessageHandle_ResetConnect, null);
			TitleTask task = new TitleTask(50, true);
			GData.AddTask(task);
			task.C2A_RequestConnect(TitleTask.m_uSid, TitleTask.m_pAccount, TitleTask.m_pTime, TitleTask.m_pTicket, TitleTask.m_cSubSet, string.Empty);
		}

		/// <summary>
		/// The reconnect's log-in is done: a new main task takes over (with a new main screen that
		/// loads its data again) and the packets kept for the reconnect are sent after it.
		/// </summary>
		public void M2C_MapLogin(M2C_MapLogin protocol)
		{
			GData.ReleaseTask(TaskType.TitleTask);
			GeneralWnd<RePostPacketWnd>.DestroyWnd();
			GData.AddTask(new MainTask(50, true));
			foreach (ProtocolBase packet in NetworkTask.m_C2M_BackupList)
				NetworkTask.m_C2M_Queue.Enqueue(packet);
			NetworkTask.m_C2M_BackupList.Clear();
		}

		/// <summary>The account is locked: the session ends as on a server disconnect.</summary>
		public void M2C_AccountLock(ProtocolBase protocol)
		{
			ReleaseTask();
			TitleTask.DisConnectAct();
		}
		#endregion

		public void M2C_RandomName(ProtocolBase protocol)
		{
			M2C_RandomName recvparam = new M2C_RandomName();
			recvparam.Unpack(protocol.Data);
			if (MainScreen.self.m_CreateRoleWnd != null)
				MainScreen.self.m_CreateRoleWnd.SetName(recvparam.pName);
		}

		public void M2C_SNSwitchFunc(M2C_SNSwitch protocol)
		{
			GData.PlayerParams.m_SystemSwitchFlag = (ulong)protocol.lSwitchFlag;
		}

	}
}

/*
 * Handles the server replies for the main game task. Most handlers unpack the reply, or receive it
 * already unpacked, and show a note and stop when its result is nonzero. Otherwise they store the
 * new data in GData.PlayerParams and then redraw the windows that are open. Shared helpers keep
 * the order of that work in one place: LoadRewardData, TakeBoughtGoods and LoadBattleResult store
 * data before ReFreshUIData redraws the player info, while ReFreshItemWnds, UpdateQuestWnd and
 * UpdateAdvantureWnd redraw their own areas. Windows are reached through MainScreen.self fields or
 * GeneralWnd<T>.m_Self, and most are checked for null before use. Reconnect and M2C_MapLogin bring
 * in a new title task and then a new main task, and the packets kept while offline are sent again.
 */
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
using LitJson;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.Battle;

namespace Oblefen.Tasks
{
	/// <summary>
	/// The replies that NetworkTask hands to the main task and MainTask.cs and MainTask.Social.cs do not hold, by
	/// area: log-in, main screen, heroes, items, shops, map and battle, quests, PvP and guild.
	/// </summary>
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
			// MainScreen.self is null while no main screen is loaded; the refresh is then skipped
			// instead of failing.
			if (MainScreen.self != null)
				MainScreen.self.RefreshPlayerInfo();
		}

		#region Note
		public void SendNote(uint uStringID, AlertWnd.OnCallBack callback = null)
		{
			// No format arguments are passed, so the string is shown exactly as stored.
			SendNote(uStringID, null, callback);
		}

		/// <summary>The string's text, formatted with objs when there are any. An unknown id shows nothing.</summary>
		public void SendNote(uint uStringID, object[] objs, AlertWnd.OnCallBack callback)
		{
			// When the lookup yields null, the method returns here: no popup appears and the
			// callback is never called.
			_STRINGDATA_ pData = _GAMEDATA_<uint, _STRINGDATA_>.GetData(uStringID);
			if (pData == null)
				return;
			// With arguments, pString is used as a composite format. A string "{0} left" with objs
			// {3} reads "3 left".
			if (objs == null || objs.Length <= 0)
				SendNote(pData.pString, callback);
			else
				SendNote(string.Format(pData.pString, objs), callback);
		}

		public void SendNote(string pMsg, AlertWnd.OnCallBack callback = null)
		{
			// Each call creates a new AlertWnd on the main panel at z -1500. Nothing here checks
			// whether an alert is already showing, so two failures give two popups.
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
			// The flag is cleared first, so it is false even when a title task already exists and
			// the method returns early.
			bConnected = false;
			// An existing title task is taken as a reconnect already under way, so repeated losses
			// do not add more tasks.
			if (GData.GetTask(TaskType.TitleTask) != null)
				return;
			// The connection reset is posted before the new title task is created and sends its
			// connect request.
			GData.PostMessage(TaskType.NetworkTask, NetworkTask.MessageHandle_ResetConnect, null);
			TitleTask task = new TitleTask(50, true);
			GData.AddTask(task);
			// The log-in uses the values held in TitleTask's static fields. The last argument is
			// passed as an empty string.
			task.C2A_RequestConnect(TitleTask.m_uSid, TitleTask.m_pAccount, TitleTask.m_pTime, TitleTask.m_pTicket, TitleTask.m_cSubSet, string.Empty);
		}

		/// <summary>
		/// The reconnect's log-in is done: a new main task takes over (with a new main screen that
		/// loads its data again) and the packets kept for the reconnect are sent after it.
		/// </summary>
		public void M2C_MapLogin(M2C_MapLogin protocol)
		{
			// The title task is released before the new main task is added, so the two never run
			// together past this point.
			GData.ReleaseTask(TaskType.TitleTask);
			// The RePostPacketWnd singleton is removed before the kept packets are queued below.
			GeneralWnd<RePostPacketWnd>.DestroyWnd();
			GData.AddTask(new MainTask(50, true));
			// Each kept packet is moved, in its kept order, into the send queue. Clearing the
			// backup list afterwards stops a later reconnect from sending them a second time.
			foreach (ProtocolBase packet in NetworkTask.m_C2M_BackupList)
				NetworkTask.m_C2M_Queue.Enqueue(packet);
			NetworkTask.m_C2M_BackupList.Clear();
		}

		/// <summary>The account is locked: the session ends as on a server disconnect.</summary>
		public void M2C_AccountLock(ProtocolBase protocol)
		{
			// This task is released first; the shared disconnect handling runs after it.
			ReleaseTask();
			TitleTask.DisConnectAct();
		}
		#endregion

		public void M2C_RandomName(ProtocolBase protocol)
		{
			// Unlike the handlers that receive a typed message, this one unpacks the raw data
			// itself.
			M2C_RandomName recvparam = new M2C_RandomName();
			recvparam.Unpack(protocol.Data);
			// The name reaches the role creation window only while it exists; otherwise the reply
			// is dropped.
			if (MainScreen.self.m_CreateRoleWnd != null)
				MainScreen.self.m_CreateRoleWnd.SetName(recvparam.pName);
		}

		public void M2C_SNSwitchFunc(M2C_SNSwitch protocol)
		{
			// The signed wire value is cast bit for bit to the unsigned switch flags.
			GData.PlayerParams.m_SystemSwitchFlag = (ulong)protocol.lSwitchFlag;
		}

        #region Main screen
        /// <summary>The new-mail and guild counts go to the main window's badges.</summary>
        public void M2C_GetCountByBtnMenuWnd(ProtocolBase protocol)
        {
            M2C_GetCountByBtnMenuWnd msg = new M2C_GetCountByBtnMenuWnd();
            msg.Unpack(protocol.Data);
            // Without a main screen the counts are dropped; they are not stored anywhere else
            // here.
            if (MainScreen.self != null)
                MainScreen.self.UpdateCount(msg);
        }

        /// <summary>The announcements are kept for the announcement window, and an open one shows them.</summary>
        public void M2C_LoadAnnouncesFunc(M2C_LoadAnnounces msg)
        {
            // The announcements are kept in a static field even when no window is open, so a
            // window opened later reads the latest list.
            AnnounceWnd.m_Announces = msg.Announces;
            if (MainScreen.self != null && MainScreen.self.m_AnnounceWnd != null)
                MainScreen.self.m_AnnounceWnd.UpdateData();
        }

        public void M2C_MARQUEE_DATAFunc(M2C_MARQUEE_DATA msg)
        {
            // Empty messages never enter the queue. Without a marquee instance, the message is
            // lost instead of queued.
            if (MarqueeWnd.m_Self != null && msg.pMessage != string.Empty)
                MarqueeWnd.m_Self.AddMessage(msg.pMessage);
        }

        public void M2C_GetVariousInfoFunc(M2C_GetVariousInfo msg)
        {
            // The reply's contents are not read here; UpdateData is called with no arguments.
            if (VariousInfoWnd.m_Self != null)
                VariousInfoWnd.m_Self.UpdateData();
        }
        #endregion

        #region Mail
        /// <summary>Result 0: the mail is gone, so its row leaves the open mailbox.</summary>
        public void M2C_DeleteMail(ProtocolBase protocol)
        {
            M2C_DeleteMail msg = new M2C_DeleteMail();
            msg.Unpack(protocol.Data);
            // A nonzero result shows nothing, and the row stays in the list.
            if (msg.result == 0 && MainScreen.self.m_MailWnd != null)
                MainScreen.self.m_MailWnd.RemoveMail(msg.lID);
        }
        #endregion

        #region Social network, codes
        /// <summary>The share's outcome goes to the callback FBShareMessage was given.</summary>
        public void M2C_FBShareFunc(M2C_FBShare msg)
        {
            // The callback gets true only for result 0. With no share callback set, the reply is
            // dropped.
            if (FBImplement.m_self != null && FBImplement.m_self.m_ShareDelegate != null)
                FBImplement.m_self.m_ShareDelegate(msg.result == 0);
        }

        /// <summary>An accepted invite code brings its reward by mail: the mail badge is asked for again.</summary>
        public void M2C_EnterInviteRewardCode(ProtocolBase protocol)
        {
            M2C_EnterInviteRewardCode msg = new M2C_EnterInviteRewardCode();
            msg.Unpack(protocol.Data);
            if (msg.result == 0)
            {
                // The read time is kept as text in PlayerPrefs. An empty value, which is also what
                // GetString returns for a missing key, is sent as 0; anything else is parsed as a
                // 64-bit integer.
                string pReadTime = PlayerPrefs.GetString("GuildIsReadTime");
                // Asking for the badge counts again makes the answer pass through
                // M2C_GetCountByBtnMenuWnd to the main screen's badges.
                NetworkTask.PostPacket(new C2M_GetCountByBtnMenuWnd
                {
                    lIsReadTime = pReadTime != string.Empty ? System.Convert.ToInt64(pReadTime) : 0
                });
            }
        }

        /// <summary>The new continue (account transfer) code is shown to the player.</summary>
        public void M2C_ProduceContinueCode(ProtocolBase protocol)
        {
            M2C_ProduceContinueCode msg = new M2C_ProduceContinueCode();
            msg.Unpack(protocol.Data);
            // A failed code request shows nothing at all.
            if (msg.result == 0)
                MainScreen.SendNote(msg.pCode);
        }
        #endregion

		#region Hero Function
		/// <summary>String shown for a hero reply whose result is not success (the general failure note).</summary>
		const uint HERO_RESULT_FAILED_NOTE = 5216u;

		//锁定武将
		public void M2C_LockHeroResultFunc(ProtocolBase protocol)
		{
			M2C_LockHeroResult recvparam = new M2C_LockHeroResult();
			recvparam.Unpack(protocol.Data);
			// On a nonzero result nothing is stored, so the local hero keeps its previous lock
			// state.
			if (recvparam.result != 0)
			{
				SendNote(HERO_RESULT_FAILED_NOTE, null);
				return;
			}
			GData.PlayerParams.UpdateHeroData(recvparam.HeroDatas);
			// The detail window redraws its lock icon from the new record.
			if (GeneralWnd<HeroDetailWnd>.m_Self != null)
			{
				// UpdateHero is called once for each record returned, even when several heroes
				// come back.
				foreach (DB_HERO_DATA hero in recvparam.HeroDatas)
				{
					GeneralWnd<HeroDetailWnd>.m_Self.UpdateHero(hero);
				}
			}
		}

		//卖出武将
		public void M2C_FireHeroFunc(M2C_FireHero recvparam)
		{
			if (recvparam.result != 0)
			{
				SendNote(HERO_RESULT_FAILED_NOTE, null);
				return;
			}
			// Sold heroes leave the player's data before any window redraws, so lists built after
			// this point no longer hold them.
			GData.PlayerParams.DeleteHeroData(recvparam.HerolUniqIDs);
			if (GeneralWnd<HeroMenuWnd>.m_Self != null)
			{
				// The hero menu is rebuilt in its SELL subset from data that no longer has the
				// sold heroes.
				GeneralWnd<HeroMenuWnd>.m_Self.OpenWndCallBack(HeroMenuWnd.SubsetType.SELL);
			}
			// The hero list is rebuilt, so the sold heroes' balls go.
			if (MainScreen.self.m_HeroWnd != null && MainScreen.self.m_HeroWnd.m_HeroSelectWnd != null && MainScreen.self.m_HeroWnd.gameObject.activeInHierarchy)
			{
				HeroSelectWnd heroSelectWnd = MainScreen.self.m_HeroWnd.m_HeroSelectWnd;
				// UpdateWnd is a coroutine, so it is started on the select window instead of being
				// called. Unity cannot start a coroutine on an inactive object, which is why only
				// an active hero window gets here.
				heroSelectWnd.StartCoroutine(heroSelectWnd.UpdateWnd());
			}
			// The player info redraws last, after the hero count has changed.
			ReFreshUIData();
		}

		//更换主将
		public void M2C_ChangeMainHeroFunc(ProtocolBase protocol)
		{
			M2C_ChangeMainHero recvparam = new M2C_ChangeMainHero();
			recvparam.Unpack(protocol.Data);
			if (recvparam.result != 0)
			{
				SendNote(HERO_RESULT_FAILED_NOTE, null);
				return;
			}
			// The returned records are stored before either window redraws.
			GData.PlayerParams.UpdateHeroData(recvparam.HeroDatas);
			// UpdateDate shows the new main hero and steps back out of the hero picker.
			if (MainScreen.self.m_ChangeMainHeroWnd != null)
			{
				MainScreen.self.m_ChangeMainHeroWnd.UpdateDate();
			}
			// RefreshPlayerInfo runs whether or not the change window is open.
			MainScreen.self.RefreshPlayerInfo();
		}

		//觉醒
		public void M2C_AwakeningRankUp(ProtocolBase protocol)
		{
			M2C_AwakeningRankUp recvparam = new M2C_AwakeningRankUp();
			recvparam.Unpack(protocol.Data);
			if (recvparam.result != 0)
			{
				SendNote(HERO_RESULT_FAILED_NOTE, null);
				return;
			}
			// The single hero record is wrapped in an array because UpdateHeroData takes a list of
			// records. The items are loaded after it.
			GData.PlayerParams.UpdateHeroData(new DB_HERO_DATA[] { recvparam.heroData });
			GData.PlayerParams.LoadItemData(recvparam.ItemDatas);
			if (GeneralWnd<HeroRankUpAwakeningWnd>.m_Self != null)
			{
				// The animation receives the returned record, which is the same data just stored.
				GeneralWnd<HeroRankUpAwakeningWnd>.m_Self.ShowSuccessAnim(recvparam.heroData);
			}
		}

		//升阶
		public void M2C_RankUp(ProtocolBase protocol)
		{
			M2C_RankUp recvparam = new M2C_RankUp();
			recvparam.Unpack(protocol.Data);
			if (recvparam.result != 0)
			{
				SendNote(HERO_RESULT_FAILED_NOTE, null);
				return;
			}
			// The heroes used up as material are dropped before the ranked-up hero is stored.
			GData.PlayerParams.DeleteHeroData(recvparam.HerolUniqIDs);
			GData.PlayerParams.UpdateHeroData(new DB_HERO_DATA[] { recvparam.heroData });
			GData.PlayerParams.LoadItemData(recvparam.ItemDatas);
			// The window receives the ranked-up record only after the material heroes are gone and
			// the items are loaded.
			if (GeneralWnd<HeroRankUpWnd>.m_Self != null)
			{
				GeneralWnd<HeroRankUpWnd>.m_Self.SetRankUpHero(recvparam.heroData);
			}
		}

		//玩家升级
		public void M2C_UpdataLevelUp(ProtocolBase protocol)
		{
			M2C_UpdataLevelUp recvparam = new M2C_UpdataLevelUp();
			recvparam.Unpack(protocol.Data);
			// There is no result to check here: the self data is replaced whole, then the player
			// info redraws.
			GData.PlayerParams.LoadSelfData(recvparam.SelfData);
			ReFreshUIData();
		}

		//刷新英雄数据
		public void M2C_UpdateHeroFunc(M2C_UpdateHero recvparam)
		{
			// This reply has no result field; the hero records it pushes are always stored.
			GData.PlayerParams.UpdateHeroData(recvparam.HeroDatas);
			if (GeneralWnd<HeroLevelUpWnd>.m_Self != null)
			{
				GeneralWnd<HeroLevelUpWnd>.m_Self.UpdateValue();
			}
			// The menu redraws only while it is active and holds a hero. It is given the record
			// looked up again by unique id, not the reply's copy, so it also updates when the
			// shown hero is not in this reply.
			if (GeneralWnd<HeroMenuWnd>.m_Self != null && GeneralWnd<HeroMenuWnd>.m_Self.gameObject.activeSelf && HeroMenuWnd.m_HeroDBData != null)
			{
				GeneralWnd<HeroMenuWnd>.m_Self.UpdateData(GData.PlayerParams.GetHeroDataBylUniqID(HeroMenuWnd.m_HeroDBData.lUniqID));
			}
		}

		//熔炉吃卡
		public void M2C_EatHero(ProtocolBase protocol)
		{
			M2C_EatHero recvparam = new M2C_EatHero();
			recvparam.Unpack(protocol.Data);
			if (recvparam.result != 0)
			{
				SendNote(HERO_RESULT_FAILED_NOTE, null);
				return;
			}
			GData.PlayerParams.DeleteHeroData(recvparam.HerolUniqIDs);
			// The pot's experience is set from the reply, not added to, so receiving the same
			// reply again gives the same value.
			GData.PlayerParams.m_SelfData.nMeltingPotExp = recvparam.nMeltingPotExp;
			if (MainScreen.self.m_MeltingPotWnd != null)
			{
				// This also removes the eaten heroes from the window's chosen list, because
				// UpdateValue prunes heroes the player no longer owns.
				MainScreen.self.m_MeltingPotWnd.UpdateValue();
			}
			ReFreshUIData();
		}

		//分解武将
		public void M2C_ExplodeFunc(M2C_Explode recvparam)
		{
			if (recvparam.result != 0)
			{
				SendNote(HERO_RESULT_FAILED_NOTE, null);
				return;
			}
			GData.PlayerParams.DeleteHeroData(recvparam.HerolUniqIDs);
			GData.PlayerParams.LoadItemData(recvparam.ItemDatas);
			if (GeneralWnd<ExplodeWnd>.m_Self != null)
			{
				// Passing null clears the chosen hero, since that hero no longer exists.
				GeneralWnd<ExplodeWnd>.m_Self.SetExplodeHero(null);
			}
		}

		//分解可得的道具
		public void M2C_GetExplodeDataFunc(M2C_GetExplodeData recvparam)
		{
			if (recvparam.result != 0)
			{
				SendNote(HERO_RESULT_FAILED_NOTE, null);
				return;
			}
			if (GeneralWnd<ExplodeWnd>.m_Self != null)
			{
				// Only shows the items a break-down would give; nothing is stored here.
				GeneralWnd<ExplodeWnd>.m_Self.SetExplodeItems(recvparam.ItemDatas);
			}
		}

		//使用指定武将箱
		public void M2C_UseAppointHeroBox(ProtocolBase protocol)
		{
			M2C_UseAppointHeroBox recvparam = new M2C_UseAppointHeroBox();
			recvparam.Unpack(protocol.Data);
			if (recvparam.result != 0)
			{
				SendNote(HERO_RESULT_FAILED_NOTE, null);
				return;
			}
			GData.PlayerParams.UpdateHeroData(recvparam.HeroDatas);
			GData.PlayerParams.LoadItemData(recvparam.ItemDatas);
			// The box is used up: its hero choice and its detail popup close.
			GeneralWnd<AppointHeroBoxData>.DestroyWnd();
			// The hero choice closes through the back keys, so its entry goes too.
			if (BackKeys.self.GetChildType() == BackKeys.BackBtnType.HERO_APPOINT_WND)
				BackKeys.self.PlayBack();
			// When the top back entry is not HERO_APPOINT_WND, no back step runs, and this call
			// still removes the window.
			GeneralWnd<HeroAppointWnd>.DestroyWnd();
			ReFreshUIData();
			// The item lists redraw after the player info, once the items from the reply are
			// loaded.
			ReFreshItemWnds();
		}

		//保存生日
		public void M2C_SaveBirthDayTicksFunc(M2C_SaveBirthDayTicks recvparam)
		{
			if (recvparam.result != 0)
			{
				// A success changes nothing on the client; only a failure is reported.
				SendNote(HERO_RESULT_FAILED_NOTE, null);
			}
		}

		//账号标记
		public void M2C_ModifyFlag(ProtocolBase protocol)
		{
			M2C_ModifyFlag recvparam = new M2C_ModifyFlag();
			recvparam.Unpack(protocol.Data);
			// The flag field is replaced whole, not merged with the old bits.
			GData.PlayerParams.m_SelfData.lFlag = recvparam.lFlag;
			MainScreen.self.RefreshPlayerInfo();
		}

		/// <summary>A yes to "heroes full" from the mail gift: the mail steps aside for the melting pot, and the back key returns to it.</summary>
		private void OpenMeltingPotWnd()
		{
			if (MainScreen.self.m_MailWnd != null)
			{
				// The mail window is hidden, not destroyed, so it still exists when the back key
				// returns to it.
				MainScreen.self.m_MailWnd.gameObject.SetActive(false);
			}
			// The back entry pairs MAIL_WND with the melting pot, which is what lets the back key
			// lead back to the mail.
			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIL_WND, BackKeys.BackBtnType.HERO_MELTING_POT_WND);
			MainScreen.self.OpenMeltingPotWnd(false, false);
		}
		#endregion

		/// <summary>Note for an item request the server refused.</summary>
		const uint NOTE_ITEM_ERROR = 5216u;

#region Items
		//合成
		public void M2C_CombineItem(ProtocolBase protocol)
		{
			M2C_CombineItem recvparam = new M2C_CombineItem();
			recvparam.Unpack(protocol.Data);
			if (recvparam.result != 0)
			{
				SendNote(NOTE_ITEM_ERROR, null);
				return;
			}
			// Resources and items are stored before the redraw, so the counts shown already
			// include what the combine used and gave.
			GData.PlayerParams.SetAccResData(recvparam.AccResData);
			GData.PlayerParams.LoadItemData(recvparam.ItemDatas);
			ReFreshUIData();
			// The materials are counted again; the tiles only ever clear the two flags, so they
			// are set first.
			if (GeneralWnd<CombineWnd>.m_Self != null && GeneralWnd<AfterChoice>.m_Self != null && GeneralWnd<AfterChoice>.m_Self.gameObject.activeInHierarchy)
			{
				GeneralWnd<CombineWnd>.m_Self.m_CanDoOne = true;
				GeneralWnd<CombineWnd>.m_Self.m_CanDoTen = true;
				GeneralWnd<AfterChoice>.m_Self.UpdateItemData();
			}
		}

		//逆鳞升级
		public void M2C_SmithEquip2Func(M2C_SmithEquip2 recvparam)
		{
			if (recvparam.result != 0)
			{
				SendNote(NOTE_ITEM_ERROR, null);
				return;
			}
			GData.PlayerParams.UpdateHeroData(new DB_HERO_DATA[] { recvparam.heroData });
			GData.PlayerParams.LoadItemData(recvparam.ItemDatas);
			GData.PlayerParams.SetAccResData(recvparam.AccResData);
			ReFreshUIData();
			if (GeneralWnd<EquipUpgradeWnd2>.m_Self != null)
			{
				// The window gets the new hero record together with the equipment type carried by
				// the reply.
				GeneralWnd<EquipUpgradeWnd2>.m_Self.UpdateData(recvparam.heroData, recvparam.cEquipType);
				GeneralWnd<EquipUpgradeWnd2>.m_Self.CloseTheEight();
			}
		}

		//换装备
		public void M2C_EquipItemFunc(M2C_EquipItem recvparam)
		{
			if (recvparam.result != 0)
			{
				SendNote(NOTE_ITEM_ERROR, null);
				return;
			}
			GData.PlayerParams.UpdateHeroData(new DB_HERO_DATA[] { recvparam.heroData });
			GData.PlayerParams.LoadItemData(recvparam.ItemDatas);
			if (GeneralWnd<EquipChangeWnd>.m_Self != null)
			{
				// The window keeps the slot type it already shows; only the hero record is new.
				GeneralWnd<EquipChangeWnd>.m_Self.Init(recvparam.heroData, GeneralWnd<EquipChangeWnd>.m_Self.m_cEquipType);
			}
			if (GeneralWnd<EquipWnd>.m_Self != null && GeneralWnd<EquipWnd>.m_Self.gameObject.activeSelf)
			{
				// The equip window is re-initialised only while activeSelf is true.
				GeneralWnd<EquipWnd>.m_Self.Init(recvparam.heroData);
			}
		}

		//卖道具
		public void M2C_SellItemFunc(ProtocolBase protocol)
		{
			M2C_SellItem recvparam = new M2C_SellItem();
			recvparam.Unpack(protocol.Data);
			if (recvparam.result != 0)
			{
				SendNote(NOTE_ITEM_ERROR, null);
				return;
			}
			GData.PlayerParams.LoadItemData(recvparam.ItemDatas);
			GData.PlayerParams.SetAccResData(recvparam.AccResData);
			ReFreshUIData();
			// ReFreshItemWnds runs after the stored data and the player info are updated, so the
			// bag and popup read the new counts.
			ReFreshItemWnds();
		}

		//使用道具
		public void M2C_UseItemFunc(ProtocolBase protocol)
		{
			M2C_UseItem recvparam = new M2C_UseItem();
			recvparam.Unpack(protocol.Data);
			if (recvparam.result != 0)
			{
				SendNote(NOTE_ITEM_ERROR, null);
				return;
			}
			// Using an item can change the self data, resources, heroes and items, so all four are
			// stored before any redraw.
			GData.PlayerParams.LoadSelfData(recvparam.mySelfData);
			GData.PlayerParams.SetAccResData(recvparam.AccResData);
			GData.PlayerParams.UpdateHeroData(recvparam.HeroDatas);
			GData.PlayerParams.LoadItemData(recvparam.ItemDatas);
			ReFreshUIData();
			ReFreshItemWnds();
		}

		//注入经验
		public void M2C_InjectionItemFunc(ProtocolBase protocol)
		{
			M2C_InjectionItem recvparam = new M2C_InjectionItem();
			recvparam.Unpack(protocol.Data);
			if (recvparam.result != 0)
			{
				SendNote(NOTE_ITEM_ERROR, null);
				return;
			}
			// Injection returns only self data and items; resources and heroes are left as they
			// are.
			GData.PlayerParams.LoadSelfData(recvparam.mySelfData);
			GData.PlayerParams.LoadItemData(recvparam.ItemDatas);
			ReFreshUIData();
			ReFreshItemWnds();
		}

		//刷新道具: the reply holds every item the player owns
		public void M2C_ReloadItemData(ProtocolBase protocol)
		{
			M2C_ReloadItemData recvparam = new M2C_ReloadItemData();
			recvparam.Unpack(protocol.Data);
			// Clearing first makes the stored items exactly the reply's full list, whatever
			// LoadItemData does with records already held.
			GData.PlayerParams.m_ItemDatas.Clear();
			GData.PlayerParams.LoadItemData(recvparam.ItemDatas);
			if (MainScreen.self.m_ItemMenu != null)
			{
				// The bag is rebuilt even while hidden, unlike in ReFreshItemWnds, which checks
				// activeSelf.
				MainScreen.self.m_ItemMenu.UpdateItemList();
			}
		}

		//自选宝箱
		public void M2C_UseAppointItemBox(ProtocolBase protocol)
		{
			M2C_UseAppointItemBox recvparam = new M2C_UseAppointItemBox();
			recvparam.Unpack(protocol.Data);
			if (recvparam.result != 0)
			{
				SendNote(NOTE_ITEM_ERROR, null);
				return;
			}
			// Only items are stored for a chosen box; resources and heroes are not touched.
			GData.PlayerParams.LoadItemData(recvparam.ItemDatas);
			ReFreshUIData();
			// The choice is made: the back key closes the selection box before the box's own
			// popup is refreshed.
			if (GeneralWnd<ItemAppointWnd>.m_Self != null)
			{
				MainScreen.self.m_BackKeys.PlayBack(null);
			}
			ReFreshItemWnds();
		}

		//扫荡
		public void M2C_RaidsFunc(M2C_Raids recvparam)
		{
			if (recvparam.result != 0)
			{
				SendNote(NOTE_ITEM_ERROR, null);
				return;
			}
			// A raid returns self data, heroes, items and resources, and all are stored before the
			// two redraws.
			GData.PlayerParams.LoadSelfData(recvparam.mySelfData);
			GData.PlayerParams.UpdateHeroData(recvparam.HeroDatas);
			GData.PlayerParams.LoadItemData(recvparam.ItemDatas);
			GData.PlayerParams.SetAccResData(recvparam.AccResData);
			ReFreshUIData();
			ReFreshItemWnds();
		}

		//掉率加成: no window shows the bonuses
		public void M2C_CheckDropRateFunc(M2C_CheckDropRate recvparam)
		{
			// The loop stops at the shorter array, so with 3 map ids and 2 bonuses only two lines
			// are logged.
			for (int i = 0; i < recvparam.uMapIDs.Length && i < recvparam.fDropRateBonus.Length; i++)
			{
				Debug.Log("M2C_CheckDropRate map " + recvparam.uMapIDs[i] + " bonus " + recvparam.fDropRateBonus[i]);
			}
		}

		/// <summary>
		/// The bag lists the new counts, and an open item popup shows its stack again or closes when
		/// the stack is gone.
		/// </summary>
		void ReFreshItemWnds()
		{
			// The bag redraws only while active; a hidden bag keeps its old list.
			if (MainScreen.self.m_ItemMenu != null && MainScreen.self.m_ItemMenu.gameObject.activeSelf)
			{
				MainScreen.self.m_ItemMenu.UpdateItemList();
			}
			// The popup refreshes only while it holds a stack, that is, while m_ItemDBData is set.
			if (GeneralWnd<ItemDataWnd>.m_Self != null && GeneralWnd<ItemDataWnd>.m_Self.m_ItemDBData != null)
			{
				GeneralWnd<ItemDataWnd>.m_Self.SellOrUseItemUpdateData();
			}
		}
#endregion

		/// <summary>Product types of C2M_GetShopProduct (MainScreen.GetProductData).</summary>
		const byte PRODUCT_POINT = 1, PRODUCT_CHARM = 2, PRODUCT_PVP = 3, PRODUCT_RANDOM = 4, PRODUCT_PVE = 6;
		/// <summary>Note for a purchase or billing the server refused.</summary>
		const uint NOTE_SHOP_ERROR = 4312u;

#region Shops
		//商品列表: opens or refreshes the shop of the product type
		public void M2C_GetShopProductFunc(M2C_GetShopProduct recvparam)
		{
			DB_SHOP_ITEM_DATA[] products = recvparam.aProductDatas;
			ShopStreetWnd street = MainScreen.self.m_ShopStreetWnd;
			// Each product type goes to the first of its windows that exists. A case with no
			// match, or a type not listed here, drops the products.
			switch (recvparam.ProductType)
			{
			// Point products try, in order: the open point shop, the shop street, the main
			// screen's shop field, and finally a newly created shop. This is the only case that
			// creates a window.
			case PRODUCT_POINT:
				if (GeneralWnd<BuyShopWnd>.m_Self != null)
					GeneralWnd<BuyShopWnd>.m_Self.ObjShow(true, products);
				else if (street != null)
					street.OpenBuyShopWnd(products);
				else if (MainScreen.self.m_BuyShopWnd != null)
					MainScreen.self.m_BuyShopWnd.ObjShow(true, products);
				else
					MainScreen.self.CreateBuyShopWnd(products);
				break;
			// Charm products are dropped when neither the charm shop nor the street exists.
			case PRODUCT_CHARM:
				if (GeneralWnd<CharmShopWnd>.m_Self != null)
					GeneralWnd<CharmShopWnd>.m_Self.ObjShow(true, products);
				else if (street != null)
					street.OpenCharmShopWnd(products);
				break;
			// PvP products have a third target: the arena window's own shop area.
			case PRODUCT_PVP:
				if (GeneralWnd<PvPShopWnd>.m_Self != null)
					GeneralWnd<PvPShopWnd>.m_Self.ObjShow(true, products);
				else if (street != null)
					street.OpenPVPShopWnd(products);
				else if (GeneralWnd<PvPWnd>.m_Self != null)
					GeneralWnd<PvPWnd>.m_Self.OnGetBonus(products); // in the arena's shop area, until the back key
				break;
			// PvE products, like charm products, need either their shop or the street.
			case PRODUCT_PVE:
				if (GeneralWnd<PvEShopWnd>.m_Self != null)
					GeneralWnd<PvEShopWnd>.m_Self.ObjShow(true, products);
				else if (street != null)
					street.OpenPVEShopWnd(products);
				break;
			case PRODUCT_RANDOM:
				// Both openers rebuild the random shop, so a reply also refreshes its slots.
				if (street != null)
					street.OpenRandomShopWnd(products);
				else
					MainScreen.self.OpenRandomShopWnd(products);
				break;
			}
		}

		//随机商店的状态
		public void M2C_GetShopFlagFunc(M2C_GetShopFlag recvparam)
		{
			// The flag is stored before the windows read it: RandomShopWnd.Init and the street
			// button both use the new value.
			GData.PlayerParams.m_DBShopFlag = recvparam.ShopFlag;

			if (GeneralWnd<RandomShopWnd>.m_Self != null)
				GeneralWnd<RandomShopWnd>.m_Self.Init();
			// The button shows while the close time is at or after the server's current ticks. A
			// close time one tick past now keeps it visible, and one tick before hides it.
			if (MainScreen.self.m_ShopStreetWnd != null)
				MainScreen.self.m_ShopStreetWnd.m_RandomShopBtn.SetActive(recvparam.ShopFlag.lCloseTime >= GData.PlayerParams.GetServerTimeTicks());
		}

		//购买商品
		public void M2C_BuyShopItem(ProtocolBase protocol)
		{
			M2C_BuyShopItem recvparam = new M2C_BuyShopItem();
			recvparam.Unpack(protocol.Data);
			if (recvparam.result != 0)
			{
				SendNote(NOTE_SHOP_ERROR, null);
				return;
			}
			// Only the point shop reply carries points; the PvP and PvE purchase handlers skip
			// this step.
			GData.PlayerParams.SetPointsData(recvparam.PointsData);
			// All three purchase handlers share the storing and refreshing done in
			// TakeBoughtGoods.
			TakeBoughtGoods(recvparam.AccResData, recvparam.ItemDatas, recvparam.HeroDatas);
		}

		public void M2C_BuyPvPArticleFunc(M2C_BuyPvPArticle recvparam)
		{
			if (recvparam.result != 0)
			{
				SendNote(NOTE_SHOP_ERROR, null);
				return;
			}
			TakeBoughtGoods(recvparam.AccResData, recvparam.ItemDatas, recvparam.HeroDatas);
		}

		public void M2C_BuyPvEArticleFunc(M2C_BuyPvEArticle recvparam)
		{
			if (recvparam.result != 0)
			{
				SendNote(NOTE_SHOP_ERROR, null);
				return;
			}
			TakeBoughtGoods(recvparam.AccResData, recvparam.ItemDatas, recvparam.HeroDatas);
		}

		/// <summary>
		/// Takes what a purchase gave. Heroes are shown by the draw animation of the open shop,
		/// which refreshes the shops when it ends; otherwise the shops are refreshed at once.
		/// </summary>
		void TakeBoughtGoods(M2C_AccResData accResData, DB_ITEM_DATA[] itemDatas, DB_HERO_DATA[] heroDatas)
		{
			// Resources, items and heroes are stored, and the player info redraws, before any shop
			// is chosen.
			GData.PlayerParams.SetAccResData(accResData);
			GData.PlayerParams.LoadItemData(itemDatas);
			GData.PlayerParams.UpdateHeroData(heroDatas);
			ReFreshUIData();

			// The heroes go to only one shop: the first in this fixed order that is active in the
			// hierarchy. The return then skips RefreshAllBuyItemWnd.
			if (heroDatas.Length > 0)
			{
				if (IsShopShown(GeneralWnd<BuyShopWnd>.m_Self)) { GeneralWnd<BuyShopWnd>.m_Self.M2C_DrawCard(heroDatas); return; }
				if (IsShopShown(MainScreen.self.m_BuyShopWnd)) { MainScreen.self.m_BuyShopWnd.M2C_DrawCard(heroDatas); return; }
				if (IsShopShown(GeneralWnd<RandomShopWnd>.m_Self)) { GeneralWnd<RandomShopWnd>.m_Self.M2C_DrawCard(heroDatas); return; }
				if (IsShopShown(GeneralWnd<PvPShopWnd>.m_Self)) { GeneralWnd<PvPShopWnd>.m_Self.M2C_DrawCard(heroDatas); return; }
				if (IsShopShown(GeneralWnd<PvEShopWnd>.m_Self)) { GeneralWnd<PvEShopWnd>.m_Self.M2C_DrawCard(heroDatas); return; }
			}
			// This is reached when no heroes came back, or when none of the listed shops is shown.
			RefreshAllBuyItemWnd();
		}

		static bool IsShopShown(MonoBehaviour wnd)
		{
			// activeInHierarchy is false while any parent is hidden, so a shop inside a hidden
			// street counts as not shown.
			return wnd != null && wnd.gameObject.activeInHierarchy;
		}

		/// <summary>Shows the open shops again with the player's new holdings and counts.</summary>
		public void RefreshAllBuyItemWnd()
		{
			MainScreen.self.RefreshPlayerInfo();

			// Only one point shop refreshes: the singleton if it is shown, else the main screen's
			// field. Products are passed as null.
			if (IsShopShown(GeneralWnd<BuyShopWnd>.m_Self))
				GeneralWnd<BuyShopWnd>.m_Self.ObjShow(true, null);
			else if (IsShopShown(MainScreen.self.m_BuyShopWnd))
				MainScreen.self.m_BuyShopWnd.ObjShow(true, null);
			// The charm, PvP and PvE shops are checked independently, so each one that is shown is
			// refreshed.
			if (IsShopShown(GeneralWnd<CharmShopWnd>.m_Self))
				GeneralWnd<CharmShopWnd>.m_Self.ObjShow(true, null);
			if (IsShopShown(GeneralWnd<PvPShopWnd>.m_Self))
				GeneralWnd<PvPShopWnd>.m_Self.ObjShow(true, null);
			if (IsShopShown(GeneralWnd<PvEShopWnd>.m_Self))
				GeneralWnd<PvEShopWnd>.m_Self.ObjShow(true, null);
			// The random shop builds its slots once, so it is asked for again and rebuilt.
			if (IsShopShown(GeneralWnd<RandomShopWnd>.m_Self) || IsShopShown(MainScreen.self.m_ShopStreetWnd != null ? MainScreen.self.m_ShopStreetWnd.m_RandomShopWnd : null))
				MainScreen.self.GetRandomShopData(null);
		}

		/// <summary>Points are short: opens the charge screen over the current one.</summary>
		public void GoToChargePoint()
		{
			// If the charge window already exists, the method returns, so a second shortage adds
			// neither a window nor a back entry.
			if (MainScreen.self.m_BuyPointWnd != null)
				return;
			MainScreen.self.CreateAndOpenBuyPointWnd();
			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.BUY_POINT_WND);
		}
#endregion

#region DrawCard
		//抽卡名单: the heroes a draw type can give and the odds of each rank
		public void M2C_GetDrawCardListFunc(M2C_GetDrawCardList recvparam)
		{
			// An existing draw menu is reused. Otherwise one is created on the main screen at z
			// -300 with the reply's draw type.
			DrawHeroMenuWnd wnd = DrawHeroMenuWnd.m_Self != null ? DrawHeroMenuWnd.m_Self :
				DrawHeroMenuWnd.Create(MainScreen.self.transform, new Vector3(0, 0, -300), recvparam.drawCardType);
			wnd.CreateHeroBall(recvparam.drawCardList, recvparam.drawCardType, recvparam.probs);
		}

		public void M2C_GetDrawCardLogFunc(ProtocolBase protocol)
		{
			M2C_GetDrawCardLog recvparam = new M2C_GetDrawCardLog();
			recvparam.Unpack(protocol.Data);

			// The draw log is stored only; no window is redrawn here.
			GData.PlayerParams.LoadLogHero(recvparam.LogHeros);
			GData.PlayerParams.LoadLogHeroPicID(recvparam.uHeroPicIDs);
		}
#endregion

#region Billing
		//储值: the server credited store purchases
		public void M2C_InAppBilling(ProtocolBase protocol)
		{
			M2C_InAppBilling recvparam = new M2C_InAppBilling();
			recvparam.Unpack(protocol.Data);
			// Both billing replies pass their result and points to TakeBilledPoints.
			TakeBilledPoints(recvparam.result, recvparam.PointsData);
		}

		public void M2C_BSGameBilling(ProtocolBase protocol)
		{
			M2C_BSGameBilling recvparam = new M2C_BSGameBilling();
			recvparam.Unpack(protocol.Data);
			TakeBilledPoints(recvparam.result, recvparam.PointsData);
		}

		void TakeBilledPoints(byte result, M2C_PointsData pointsData)
		{
			// On a failure, the not-paid note shows and nothing is stored.
			if (result != 0)
			{
				SendNote(BuyPointWnd.NOTE_NOT_PAID, null);
				return;
			}
			GData.PlayerParams.SetPointsData(pointsData);
			ReFreshUIData();
			// The charge window redraws only while it is shown.
			if (IsShopShown(MainScreen.self.m_BuyPointWnd))
				MainScreen.self.m_BuyPointWnd.ObjShow(true, true);
		}

		/// <summary>A billing server that cannot be reached is reported; no purchase can go through.</summary>
		public void M2C_BSGameCheckConnect(ProtocolBase protocol)
		{
			M2C_BSGameCheckConnect recvparam = new M2C_BSGameCheckConnect();
			recvparam.Unpack(protocol.Data);
			if (recvparam.result != 0)
				SendNote(NOTE_SHOP_ERROR, null);
		}

		public void M2C_JPBillingCheckConnect(ProtocolBase protocol)
		{
			M2C_JPBillingCheckConnect recvparam = new M2C_JPBillingCheckConnect();
			recvparam.Unpack(protocol.Data);
			if (recvparam.result != 0)
				SendNote(NOTE_SHOP_ERROR, null);
		}

		/// <summary>
		/// Store products whose payment the server still waits for: the store is asked for its
		/// purchases, which GameMainObject.onQueryInventoryFinished sends on for crediting.
		/// </summary>
		public void M2C_GetPayingListFunc(M2C_GetPayingList recvparam)
		{
			// Any pending product makes the store query run once. The ids themselves are not
			// passed on from here.
			if (recvparam.pProductIDs.Length > 0)
				Native.RequestProduct("GameMainObject", "onQueryInventoryFinished");
		}
#endregion

#region ChargeGift
		//累计充值礼包
		public void M2C_GetAccChargeGiftFunc(ProtocolBase protocol)
		{
			M2C_GetAccChargeGift recvparam = new M2C_GetAccChargeGift();
			recvparam.Unpack(protocol.Data);
			if (recvparam.result != 0)
			{
				SendNote(NOTE_SHOP_ERROR, null);
				return;
			}
			// The gift's state is stored before its rewards; each charge gift handler loads its
			// own kind of charge data.
			GData.PlayerParams.LoadAccChargeData(recvparam.AccChargeDatas);
			LoadRewardData(recvparam.AccResData, recvparam.PointsData, recvparam.ItemDatas, recvparam.HeroDatas);
		}

		public void M2C_GetShoppingChargeGiftFunc(ProtocolBase protocol)
		{
			M2C_GetShoppingChargeGift recvparam = new M2C_GetShoppingChargeGift();
			recvparam.Unpack(protocol.Data);
			if (recvparam.result != 0)
			{
				SendNote(NOTE_SHOP_ERROR, null);
				return;
			}
			GData.PlayerParams.LoadShoppingChargeData(recvparam.ShoppingChargeDatas);
			LoadRewardData(recvparam.AccResData, recvparam.PointsData, recvparam.ItemDatas, recvparam.HeroDatas);
		}

		public void M2C_GetFirstChargeBonus(ProtocolBase protocol)
		{
			M2C_GetFirstChargeBonus recvparam = new M2C_GetFirstChargeBonus();
			recvparam.Unpack(protocol.Data);
			if (recvparam.result != 0)
			{
				SendNote(NOTE_SHOP_ERROR, null);
				return;
			}
			// The first charge bonus has no state of its own to store here, only rewards.
			LoadRewardData(recvparam.AccResData, recvparam.PointsData, recvparam.ItemDatas, recvparam.HeroDatas);
		}

		public void M2C_GetCHVIPBounsDataFunc(M2C_GetCHVIPBounsData recvparam)
		{
			if (recvparam.result != 0)
			{
				SendNote(NOTE_SHOP_ERROR, null);
				return;
			}
			LoadRewardData(recvparam.AccResData, recvparam.PointsData, recvparam.ItemDatas, recvparam.HeroDatas);
		}
#endregion

        #region Map and battle
        /// <summary>
        /// The stage battle starts: the player's four slots go in as positions 0 to 3 in the order
        /// 0, 2, 1, 3 (as in the guild battle), empty slots (lUniqID 0) left out.
        /// </summary>
        public void M2C_CreateBattle(ProtocolBase protocol)
        {
            M2C_CreateBattle msg = new M2C_CreateBattle();
            msg.Unpack(protocol.Data);
            if (msg.iResult != 0)
            {
                SendNote(5216u, null);
                return;
            }
            // With four slots filled, slot 2's hero becomes position 1 and slot 1's hero position
            // 2. The loop stops at the first slot index the array lacks, so a two-hero array gives
            // only position 0.
            int[] slots = { 0, 2, 1, 3 };
            List<CHeroData> heros = new List<CHeroData>();
            for (int pos = 0; pos < slots.Length && slots[pos] < msg.cPlayerHeros.Length; ++pos)
            {
                DB_HERO_DATA hero = msg.cPlayerHeros[slots[pos]];
                // Positions are kept even when a slot is skipped. If slot 2 is empty, position 1
                // stays empty and slot 1's hero still goes in as position 2.
                if (hero != null && hero.lUniqID != 0)
                    heros.Add(new CHeroData(hero, pos));
            }
            // The gift item check runs before the battle window opens.
            MainScreen.self.BeforeBattleCheckGiftItem();
            MainScreen.self.BeforeOpenBattleWnd(heros.ToArray(), msg.uMapID, msg.fDropRateBonus, msg.uPlayerTechDataIDs,
                msg.cGetWaveDataItems, msg.nSeed, msg.lBattleStartTime);
        }

        /// <summary>The battle's result is in: the player's data, heroes, items and resources are updated and the battle closes to the map.</summary>
        public void M2C_VerifyBattle(ProtocolBase protocol)
        {
            M2C_VerifyBattle msg = new M2C_VerifyBattle();
            msg.Unpack(protocol.Data);
            if (msg.result != 0)
            {
                SendNote(5216u, null);
                return;
            }
            // The stage result goes through the same storing and closing as the other verified
            // battles.
            LoadBattleResult(msg.mySelfData, msg.HeroDatas, msg.ItemDatas, msg.AccResData);
        }

        /// <summary>The server refused the battle going on: it counts as lost.</summary>
        public void M2C_BattleErrorFunc(ProtocolBase protocol)
        {
            M2C_BattleError msg = new M2C_BattleError();
            msg.Unpack(protocol.Data);
            // With a battle window open, the error ends the battle as a loss; without one, only
            // the note shows.
            if (MainScreen.self.m_BattleWnd != null)
                MainScreen.self.m_BattleWnd.BattleLose();
            else
                SendNote(5216u, null);
        }

        /// <summary>Reviving in battle is paid with points.</summary>
        public void M2C_BattleRebirth(ProtocolBase protocol)
        {
            M2C_BattleRebirth msg = new M2C_BattleRebirth();
            msg.Unpack(protocol.Data);
            if (msg.result != 0)
            {
                SendNote(5216u, null);
                return;
            }
            GData.PlayerParams.SetPointsData(msg.PointsData);
            ReFreshUIData();
        }

        public void M2C_SaveParty(ProtocolBase protocol)
        {
            M2C_SaveParty msg = new M2C_SaveParty();
            msg.Unpack(protocol.Data);
            if (msg.result != 0)
            {
                SendNote(5216u, null);
                return;
            }
            // A party number out of range is ignored after a successful save, leaving the local
            // parties unchanged.
            if (msg.cPartyNum < GData.PlayerParams.m_Party.Count)
                GData.PlayerParams.m_Party[msg.cPartyNum] = msg.Party;
        }

        /// <summary>
        /// The friends' heroes to invite. A reply with the stamp already held carries nothing new,
        /// so the list is kept; either way the open invite window is shown.
        /// </summary>
        public void M2C_GetInviteBattleFriend(ProtocolBase protocol)
        {
            M2C_GetInviteBattleFriend msg = new M2C_GetInviteBattleFriend();
            msg.Unpack(protocol.Data);
            if (msg.stamp != InviteFriendBattleWnd.g_stamp)
            {
                InviteFriendBattleWnd.g_stamp = msg.stamp;
                InviteFriendBattleWnd.g_FriendDatas.Clear();
                foreach (CLIENT_FRIEND_DATA data in msg.FriendDatas)
                    InviteFriendBattleWnd.g_FriendDatas[data.friendDbHeroData.lAccID] = data;
            }
            // The window is shown even when the stamp matched and the list was kept.
            if (InviteFriendBattleWnd.m_Self != null)
                InviteFriendBattleWnd.m_Self.ObjShow(true);
        }

        public void M2C_LoadSPArea(ProtocolBase protocol)
        {
            M2C_LoadSPArea msg = new M2C_LoadSPArea();
            msg.Unpack(protocol.Data);
            GData.PlayerParams.m_SpecialMapData = msg.aSPMapDatas;
            if (MapWnd2.m_Self != null)
                MapWnd2.m_Self.OnM2C_LoadSPArea(msg);
        }

        public void M2C_LoadServerSet(ProtocolBase protocol)
        {
            M2C_LoadServerSet msg = new M2C_LoadServerSet();
            msg.Unpack(protocol.Data);
            MainScreen.self.m_ServerSet = msg.ServerSets;
        }
        #endregion

        #region Friends
        void RefreshFriendWnd()
        {
            if (MainScreen.self.m_FriendWnd != null && MainScreen.self.m_FriendWnd.gameObject.activeInHierarchy)
                MainScreen.self.m_FriendWnd.UpdateFriendList();
        }

        public void M2C_GetFriendDatasFunc(M2C_GetFriendDatas msg)
        {
            // The dictionary is cleared in place and refilled by account id; a duplicate id keeps
            // the last record.
            FriendWnd.g_FriendDatas.Clear();
            foreach (CLIENT_FRIEND_DATA data in msg.FriendDatas)
                FriendWnd.g_FriendDatas[data.friendDbHeroData.lAccID] = data;
            RefreshFriendWnd();
        }

        /// <summary>A player the server offers at random: the list replaces the last one.</summary>
        public void M2C_GetRandomFriend(ProtocolBase protocol)
        {
            M2C_GetRandomFriend msg = new M2C_GetRandomFriend();
            msg.Unpack(protocol.Data);
            // The reply's array is copied into a new list, which replaces the old one.
            FriendWnd.g_RandomFriends = new List<CLIENT_FRIEND_DATA>(msg.FriendDatas);
            RefreshFriendWnd();
        }

        /// <summary>A friend (or a player asking to be one) whose data changed or who is new.</summary>
        public void M2C_PushFriendFunc(ProtocolBase protocol)
        {
            M2C_PushFriend msg = new M2C_PushFriend();
            msg.Unpack(protocol.Data);
            // The record is added if its account id is new, or overwrites the one held.
            FriendWnd.g_FriendDatas[msg.FriendData.friendDbHeroData.lAccID] = msg.FriendData;
            RefreshFriendWnd();
        }

        public void M2C_AgreeFriendFunc(ProtocolBase protocol)
        {
            M2C_AgreeFriend msg = new M2C_AgreeFriend();
            msg.Unpack(protocol.Data);
            if (msg.result != 0)
            {
                SendNote(5216u, null);
                return;
            }
            FriendWnd.g_FriendDatas[msg.FriendData.friendDbHeroData.lAccID] = msg.FriendData;
            RefreshFriendWnd();
        }

        public void M2C_AddNewFriendFunc(ProtocolBase protocol)
        {
            M2C_AddNewFriend msg = new M2C_AddNewFriend();
            msg.Unpack(protocol.Data);
            // A success changes nothing here; only a failure is reported.
            if (msg.result != 0)
                SendNote(5216u, null);
        }

        public void M2C_NoAgreeFriendFunc(ProtocolBase protocol)
        {
            M2C_NoAgreeFriend msg = new M2C_NoAgreeFriend();
            msg.Unpack(protocol.Data);
            // Refusal, cancel and delete share RemoveFriend, since each ends with the account
            // leaving the list.
            RemoveFriend(msg.result, msg.lAccID);
        }

        public void M2C_CancelInviteFriendFunc(ProtocolBase protocol)
        {
            M2C_CancelInviteFriend msg = new M2C_CancelInviteFriend();
            msg.Unpack(protocol.Data);
            RemoveFriend(msg.result, msg.lAccID);
        }

        public void M2C_DeleteFriendFunc(ProtocolBase protocol)
        {
            M2C_DeleteFriend msg = new M2C_DeleteFriend();
            msg.Unpack(protocol.Data);
            RemoveFriend(msg.result, msg.lAccID);
        }

        /// <summary>A refused or withdrawn request, or a deleted friend, leaves the list; a failed one shows a note.</summary>
        void RemoveFriend(byte result, long lAccID)
        {
            if (result != 0)
            {
                SendNote(5216u, null);
                return;
            }
            // Dictionary.Remove does nothing for an id that is not held, so removing an unknown
            // account is harmless.
            FriendWnd.g_FriendDatas.Remove(lAccID);
            RefreshFriendWnd();
        }

        /// <summary>Friend points (link) were given out.</summary>
        public void M2C_FriendTicketFunc(ProtocolBase protocol)
        {
            M2C_FriendTicket msg = new M2C_FriendTicket();
            msg.Unpack(protocol.Data);
            if (msg.result != 0)
            {
                SendNote(5216u, null);
                return;
            }
            // Only resources change; the redraw shows the new friend points.
            GData.PlayerParams.SetAccResData(msg.AccResData);
            ReFreshUIData();
        }
        #endregion

		#region Advanture
		//开始冒险
		public void M2C_StartAdvantureFunc(ProtocolBase protocol)
		{
			M2C_StartAdvantureFunc recvparam = new M2C_StartAdvantureFunc();
			recvparam.Unpack(protocol.Data);

			if (recvparam.result == 0)
			{
				// The reply holds every running adventure, the heroes now out on them and what
				// the start cost.
				GData.PlayerParams.LoadAdvantureData(recvparam.AdvantureDatas);
				GData.PlayerParams.UpdateHeroData(recvparam.HeroDatas);
				GData.PlayerParams.LoadItemData(recvparam.ItemDatas);
				GData.PlayerParams.SetAccResData(recvparam.AccResData);
				GData.PlayerParams.SetPointsData(recvparam.PointsData);
				ReFreshUIData();
				// Passing null clears no slot; the window just shows the new records.
				UpdateAdvantureWnd(null);
			}
			else
			{
				SendNote(5216u, null);
			}
		}

		//领取冒险奖励
		public void M2C_FinishAdvantureFunc(ProtocolBase protocol)
		{
			M2C_FinishAdvantureFunc recvparam = new M2C_FinishAdvantureFunc();
			recvparam.Unpack(protocol.Data);

			if (recvparam.result == 0)
			{
				// AdvantureDatas holds the adventures still running; the collected slots in
				// cIndexs are emptied in the window.
				GData.PlayerParams.LoadAdvantureData(recvparam.AdvantureDatas);
				GData.PlayerParams.UpdateHeroData(recvparam.HeroDatas);
				GData.PlayerParams.LoadItemData(recvparam.ItemDatas);
				GData.PlayerParams.SetAccResData(recvparam.AccResData);
				ReFreshUIData();
				// The collected slots are passed on so that they also lose their hero and stage.
				UpdateAdvantureWnd(recvparam.cIndexs);
			}
			else
			{
				SendNote(5216u, null);
			}
		}

		//取消冒险
		public void M2C_RemoveAdvantureFunc(ProtocolBase protocol)
		{
			M2C_RemoveAdvantureFunc recvparam = new M2C_RemoveAdvantureFunc();
			recvparam.Unpack(protocol.Data);

			if (recvparam.result == 0)
			{
				// A cancelled slot keeps its hero and stage, so it can be started again.
				GData.PlayerParams.LoadAdvantureData(recvparam.AdvantureDatas);
				GData.PlayerParams.UpdateHeroData(recvparam.HeroDatas);
				// Passing null clears no slot, and no resources or items are stored for a cancel.
				UpdateAdvantureWnd(null);
			}
			else
			{
				SendNote(5216u, null);
			}
		}

		//冒险加速
		public void M2C_AdvantureAddSpeed(ProtocolBase protocol)
		{
			M2C_AdvantureAddSpeed recvparam = new M2C_AdvantureAddSpeed();
			recvparam.Unpack(protocol.Data);

			if (recvparam.result == 0)
			{
				// The slot's record comes back with its finish time brought forward; the cost is
				// paid in points or with the speed-up item.
				GData.PlayerParams.m_AdvantureDatas[recvparam.AdvantureData.cIndex] = recvparam.AdvantureData;
				GData.PlayerParams.SetPointsData(recvparam.PointsData);
				GData.PlayerParams.LoadItemData(recvparam.ItemDatas);
				ReFreshUIData();
				UpdateAdvantureWnd(null);
			}
			else
			{
				SendNote(5216u, null);
			}
		}

		/// <summary>
		/// Brings the open adventure window in line with the player's adventures: a slot with a
		/// record shows it, and a slot whose record is gone shows as not running. The slots in
		/// clearIndexs also drop their hero and stage.
		/// </summary>
		void UpdateAdvantureWnd(byte[] clearIndexs)
		{
			// The badge is counted first, so it updates even when the adventure window is not
			// open.
			CountObj.ShowCountObj(CountObj.CountType.MAINWND_ADVENTURE, GData.PlayerParams.GetAdvantureFinishCount());

			AdvantureWnd wnd = MainScreen.self.m_AdvantureWnd;
			if (wnd == null)
				return;

			// Slots are walked by the window's keys, so a record for a slot the window does not
			// have is not shown.
			foreach (KeyValuePair<byte, AdvantureObj> slot in wnd.AdvantureList)
			{
				DB_ADVANTURE_DATA advantureData;
				GData.PlayerParams.m_AdvantureDatas.TryGetValue(slot.Key, out advantureData);
				AdvantureObj obj = slot.Value;
				// A slot that was empty and still has no record is skipped.
				if (advantureData == null && obj.m_AdvantureDBData == null)
					continue;

				// Clearing happens only for a listed slot whose record is gone. With clearIndexs
				// {1}, slot 1 without a record resets its hero and stage, while slot 2 without a
				// record keeps them.
				if (advantureData == null && clearIndexs != null && System.Array.IndexOf(clearIndexs, slot.Key) >= 0)
				{
					obj.m_HeroDBData = null;
					obj.m_AdvantureData = null;
					obj.m_nGroupID = 0;
				}
				// The record is set even when null, which is how a finished or cancelled slot
				// shows as not running.
				obj.m_AdvantureDBData = advantureData;
				obj.SetData();
			}
			// The running count is shown again after every slot is updated.
			wnd.UpdateAdvantureNum();
		}
		#endregion

		#region Quest
		//完成任务
		public void M2C_FinishQuestFunc(ProtocolBase protocol)
		{
			M2C_FinishQuest recvparam = new M2C_FinishQuest();
			recvparam.Unpack(protocol.Data);

			if (recvparam.result == 0)
			{
				// The single quest is wrapped in an array for LoadQuestData; the rewards redraw
				// the player info before the quest windows redraw.
				GData.PlayerParams.LoadQuestData(new DB_QUEST_DATA[] { recvparam.QuestData });
				LoadRewardData(recvparam.AccResData, recvparam.PointsData, recvparam.ItemDatas, recvparam.HeroDatas);
				UpdateQuestWnd();
			}
			else
			{
				SendNote(5216u, null);
			}
		}

		//更新任务
		public void M2C_UpdateQuestFunc(ProtocolBase protocol)
		{
			M2C_UpdateQuest recvparam = new M2C_UpdateQuest();
			recvparam.Unpack(protocol.Data);

			GData.PlayerParams.LoadQuestData(recvparam.QuestDatas);
			// The pending refresh asked for by m_bUpdateQuestData is done by this reply.
			MainScreen.self.m_bUpdateQuestData = false;
			// The windows are redrawn after the flag clears, so the new quest data is already
			// stored.
			UpdateQuestWnd();
		}

		public void M2C_LoadQuestDataFunc(M2C_LoadQuestData recvparam)
		{
			GData.PlayerParams.LoadQuestData(recvparam.QuestDatas);
			UpdateQuestWnd();
		}

		//完成周年册
		public void M2C_FinishEventBookFunc(ProtocolBase protocol)
		{
			M2C_FinishEventBook recvparam = new M2C_FinishEventBook();
			recvparam.Unpack(protocol.Data);

			if (recvparam.result == 0)
			{
				// Event book and achievement entries are kept in plain lists, so they are replaced
				// by quest id here instead of going through LoadQuestData.
				UpdateQuestList(GData.PlayerParams.m_EventBookDatas, recvparam.QuestData);
				LoadRewardData(recvparam.AccResData, recvparam.PointsData, recvparam.ItemDatas, recvparam.HeroDatas);
				UpdateQuestWnd();
			}
			else
			{
				SendNote(5216u, null);
			}
		}

		//完成成就
		public void M2C_FinishAchievementFunc(ProtocolBase protocol)
		{
			M2C_FinishAchievement recvparam = new M2C_FinishAchievement();
			recvparam.Unpack(protocol.Data);

			if (recvparam.result == 0)
			{
				UpdateQuestList(GData.PlayerParams.m_AchievementDatas, recvparam.QuestData);
				LoadRewardData(recvparam.AccResData, recvparam.PointsData, recvparam.ItemDatas, recvparam.HeroDatas);
				UpdateQuestWnd();
			}
			else
			{
				SendNote(5216u, null);
			}
		}

		public void M2C_FinishKnockAchievementFunc(M2C_FinishKnockAchievement recvparam)
		{
			if (recvparam.result == 0)
			{
				// Unlike M2C_FinishAchievementFunc, this handler does not redraw the quest
				// windows.
				UpdateQuestList(GData.PlayerParams.m_AchievementDatas, recvparam.QuestData);
				LoadRewardData(recvparam.AccResData, recvparam.PointsData, recvparam.ItemDatas, recvparam.HeroDatas);
			}
			else
			{
				SendNote(5216u, null);
			}
		}

		/// <summary>Replaces the entry with the same quest id, or adds it.</summary>
		static void UpdateQuestList(List<DB_QUEST_DATA> questDatas, DB_QUEST_DATA questData)
		{
			// Entries are matched on uQuestID, and only the first match is replaced.
			int nIndex = questDatas.FindIndex(q => q.uQuestID == questData.uQuestID);
			if (nIndex >= 0)
				questDatas[nIndex] = questData;
			else
				questDatas.Add(questData);
		}

		void LoadRewardData(M2C_AccResData accResData, M2C_PointsData pointsData, DB_ITEM_DATA[] itemDatas, DB_HERO_DATA[] heroDatas)
		{
			// Order: resources, points, items, heroes, then one redraw of the player info.
			GData.PlayerParams.SetAccResData(accResData);
			GData.PlayerParams.SetPointsData(pointsData);
			GData.PlayerParams.LoadItemData(itemDatas);
			GData.PlayerParams.UpdateHeroData(heroDatas);
			ReFreshUIData();
		}

		/// <summary>Refreshes the quest badges and the open event, daily stamina, quest and event book windows.</summary>
		void UpdateQuestWnd()
		{
			// The quest badge and the event window update first, even when no quest list is open.
			MainScreen.self.UpdateCounter(true, MainWndListObj.TYPE.QUEST);
			MainScreen.self.UpdateEventWnd();
			if (DailyAPWnd.m_Self != null)
				DailyAPWnd.m_Self.UpdateData();
			QuestWndList questWndList = MainScreen.self.m_QuestWndList;
			if (questWndList == null)
				return;
			// Each button recounts the counter type it was given before, so its badge follows the
			// new quest data.
			foreach (MenuBtn01 btn in questWndList.m_DragMenuBtns)
				btn.OpenCounterObj();
			// The quest and event book windows redraw only while active.
			if (questWndList.m_QuestWnd != null && questWndList.m_QuestWnd.gameObject.activeInHierarchy)
				questWndList.m_QuestWnd.UpdateData();
			if (questWndList.m_EventBookWnd != null && questWndList.m_EventBookWnd.gameObject.activeInHierarchy)
				questWndList.m_EventBookWnd.UpdateData();
		}
		#endregion

		#region Activity
		//活动数据
		public void M2C_GetActivityData(ProtocolBase protocol)
		{
			M2C_GetActivityData recvparam = new M2C_GetActivityData();
			recvparam.Unpack(protocol.Data);

			if (recvparam.result == 0)
			{
				// The record is stored under its act_id, replacing any earlier one, before the
				// activity map opens for that id.
				GData.PlayerParams.m_MyActivityData[recvparam.ActivityData.act_id] = recvparam.ActivityData;
				MainScreen.self.OpenActivityMapWnd(recvparam.ActivityData.act_id);
			}
			else
			{
				SendNote(5216u, null);
			}
		}

		//领取活动积分礼包
		public void M2C_GetActivityAccItem(ProtocolBase protocol)
		{
			M2C_GetActivityAccItem recvparam = new M2C_GetActivityAccItem();
			recvparam.Unpack(protocol.Data);

			if (recvparam.result == 0)
			{
				GData.PlayerParams.m_MyActivityData[recvparam.ActivityData.act_id] = recvparam.ActivityData;
				LoadRewardData(recvparam.AccResData, recvparam.PointsData, recvparam.ItemDatas, recvparam.HeroDatas);
				// The activity window is told which act and item changed so it can redraw its
				// bonus view.
				if (ActivityMapWnd.m_Self != null)
					ActivityMapWnd.m_Self.ReSetChangeBonusTypeWnd(recvparam.ActivityData.act_id, recvparam.uItemID);
			}
			else
			{
				SendNote(5216u, null);
			}
		}

		//领取活动积分宝箱
		public void M2C_GetActivityPointBox(ProtocolBase protocol)
		{
			M2C_GetActivityPointBox recvparam = new M2C_GetActivityPointBox();
			recvparam.Unpack(protocol.Data);

			if (recvparam.result == 0)
			{
				GData.PlayerParams.m_MyActivityData[recvparam.ActivityData.act_id] = recvparam.ActivityData;
				LoadRewardData(recvparam.AccResData, recvparam.PointsData, recvparam.ItemDatas, recvparam.HeroDatas);
				if (ActivityMapWnd.m_Self != null)
					ActivityMapWnd.m_Self.ReSetChangeBonusTypeWnd(recvparam.ActivityData.act_id, recvparam.uItemID);
			}
			else
			{
				SendNote(5216u, null);
			}
		}

		//活动公告
		public void M2C_LoadActivityMap(ProtocolBase protocol)
		{
			M2C_LoadActivityMap recvparam = new M2C_LoadActivityMap();
			recvparam.Unpack(protocol.Data);

			// The array is copied into a new list that replaces the old one, and then an open map
			// redraws.
			GData.PlayerParams.m_ActivityDatas = new List<DB_ACTIVITYSWITCH_DATA>(recvparam.ActivityDatas);
			if (MapWnd.m_Self != null)
				MapWnd.m_Self.SetActivityMap();
		}
		#endregion

		#region Gift
		//每日礼包
		public void M2C_GetDailyGift(ProtocolBase protocol)
		{
			M2C_GetDailyGift recvparam = new M2C_GetDailyGift();
			recvparam.Unpack(protocol.Data);

			if (recvparam.result == 0)
			{
				// A failed daily gift shows no note; only a success stores rewards.
				LoadRewardData(recvparam.AccResData, recvparam.PointsData, recvparam.ItemDatas, recvparam.HeroDatas);
				// The main window opens the daily gift window the next time it is shown.
				MainWnd.m_bShowDailyGiftWnd = true;
			}
		}

		//友情宝箱
		public void M2C_GetLinkBox(ProtocolBase protocol)
		{
			M2C_GetLinkBox recvparam = new M2C_GetLinkBox();
			recvparam.Unpack(protocol.Data);

			if (recvparam.result == 0)
			{
				// The link box stores resources, items and heroes but not points.
				GData.PlayerParams.SetAccResData(recvparam.AccResData);
				GData.PlayerParams.LoadItemData(recvparam.ItemDatas);
				GData.PlayerParams.UpdateHeroData(recvparam.HeroDatas);
				ReFreshUIData();
			}
			else
			{
				SendNote(5216u, null);
			}
		}

		//抽道具
		public void M2C_GetVitem(ProtocolBase protocol)
		{
			M2C_GetVitem recvparam = new M2C_GetVitem();
			recvparam.Unpack(protocol.Data);

			if (recvparam.result == 0)
			{
				GData.PlayerParams.SetAccResData(recvparam.AccResData);
				GData.PlayerParams.SetPointsData(recvparam.PointsData);
				GData.PlayerParams.LoadItemData(recvparam.ItemDatas);
				ReFreshUIData();
			}
			else
			{
				SendNote(5216u, null);
			}
		}

		//活动道具
		public void M2C_GetEventVitem(ProtocolBase protocol)
		{
			M2C_GetEventVitem recvparam = new M2C_GetEventVitem();
			recvparam.Unpack(protocol.Data);

			if (recvparam.result == 0)
			{
				GData.PlayerParams.SetAccResData(recvparam.AccResData);
				GData.PlayerParams.SetPointsData(recvparam.PointsData);
				GData.PlayerParams.LoadItemData(recvparam.ItemDatas);
				ReFreshUIData();
			}
			else
			{
				SendNote(5216u, null);
			}
		}
		#endregion

        #region PvP
        public void M2C_GetPvPBattleData(ProtocolBase protocol)
        {
            M2C_GetPvPBattleData msg = new M2C_GetPvPBattleData();
            msg.Unpack(protocol.Data);
            // Defenders and the player's PvP data are stored even while the PvP window is closed.
            GData.PlayerParams.m_PvPBattleDefenders = msg.cDefenders;
            GData.PlayerParams.m_MyPvPBattleData = msg.playerPvPData;
            if (GeneralWnd<PvPWnd>.m_Self != null)
            {
                GeneralWnd<PvPWnd>.m_Self.SetDefenders(msg.playerPvPData);
            }
        }

        public void M2C_SetPvPTeam(ProtocolBase protocol)
        {
            M2C_SetPvPTeam msg = new M2C_SetPvPTeam();
            msg.Unpack(protocol.Data);
            if (msg.result != 0)
            {
                SendNote(5216, null);
                return;
            }
            // The team is stored before the window closes its team view.
            GData.PlayerParams.m_MyPvPBattleData = msg.playerPvPData;
            if (GeneralWnd<PvPWnd>.m_Self != null)
            {
                GeneralWnd<PvPWnd>.m_Self.CloseBattleTeam();
            }
        }

        public void M2C_StartPvPBattle(ProtocolBase protocol)
        {
            M2C_StartPvPBattle msg = new M2C_StartPvPBattle();
            msg.Unpack(protocol.Data);
            if (msg.result != 0)
            {
                SendNote(5216, null);
                return;
            }
            // Both sides go through PvPHeroDatas. The empty dictionary and the final false are
            // passed on as given; M2C_SelectPvPReview passes true instead.
            MainScreen.self.BeforeOpenPvPBattleWnd(PvPHeroDatas(msg.cPlayerHeros), PvPHeroDatas(msg.cDefenderHeros),
                msg.uPlayerTechDataIDs, msg.uDefenderTechDataIDs, msg.nSeed, msg.bWinOrLose, msg.iRank, new Dictionary<byte, List<uint>>(), false);
        }

        /// <summary>
        /// A PvP team goes into battle by its slot bits: POS1 first, then POS1_1, POS1_2, POS1_3
        /// (the same order the guild battle gives slots 0, 2, 1, 3).
        /// </summary>
        static CHeroData[] PvPHeroDatas(DB_HERO_DATA[] heroDatas)
        {
            uint[] posFlags = { MyDefine._BATTLE_POS1_, MyDefine._BATTLE_POS1_1_, MyDefine._BATTLE_POS1_2_, MyDefine._BATTLE_POS1_3_ };
            List<CHeroData> heros = new List<CHeroData>();
            for (int pos = 0; pos < posFlags.Length; pos++)
            {
                // Each position takes the first hero with that bit set, and a bit no hero has
                // leaves its position empty. Heroes flagged POS1 and POS1_2 go in as positions 0
                // and 2.
                DB_HERO_DATA hero = heroDatas.FirstOrDefault(h => (h.uFlag & posFlags[pos]) != 0);
                if (hero != null)
                    heros.Add(new CHeroData(hero, pos));
            }
            return heros.ToArray();
        }

        public void M2C_BuyPvPBattleCount(ProtocolBase protocol)
        {
            M2C_BuyPvPBattleCount msg = new M2C_BuyPvPBattleCount();
            msg.Unpack(protocol.Data);
            if (msg.result != 0)
            {
                SendNote(5216, null);
                return;
            }
            GData.PlayerParams.SetPointsData(msg.PointsData);
            // Points and PvP data are both replaced before the redraw.
            GData.PlayerParams.m_MyPvPBattleData = msg.playerPvPData;
            ReFreshUIData();
            if (GeneralWnd<PvPWnd>.m_Self != null)
            {
                GeneralWnd<PvPWnd>.m_Self.BuyBattleCount();
            }
        }

        public void M2C_GetPvPReward(ProtocolBase protocol)
        {
            M2C_GetPvPReward msg = new M2C_GetPvPReward();
            msg.Unpack(protocol.Data);
            if (msg.result != 0)
            {
                // A refused reward uses its own string id, not the one shared by the other PvP
                // failures.
                SendNote(8240, null);
                return;
            }
            GData.PlayerParams.m_MyPvPBattleData = msg.playerPvPData;
            GData.PlayerParams.SetAccResData(msg.AccResData);
            ReFreshUIData();
            if (GeneralWnd<PvPWnd>.m_Self != null)
            {
                GeneralWnd<PvPWnd>.m_Self.GetRewardRefresh();
            }
        }

        public void M2C_GetPvPReview(ProtocolBase protocol)
        {
            M2C_GetPvPReview msg = new M2C_GetPvPReview();
            msg.Unpack(protocol.Data);
            // The review list shows only when there is a battle to list.
            if (GeneralWnd<PvPWnd>.m_Self != null && msg.cPvPReviewDatas.Count > 0)
            {
                // The review list's Count is checked, so an empty list leaves the window as it
                // was.
                GeneralWnd<PvPWnd>.m_Self.ShowBattleReveiw(msg.cPvPReviewDatas);
            }
        }

        public void M2C_SelectPvPReview(ProtocolBase protocol)
        {
            M2C_SelectPvPReview msg = new M2C_SelectPvPReview();
            msg.Unpack(protocol.Data);
            if (msg.result != 0)
            {
                SendNote(5216, null);
                return;
            }
            MainScreen.self.BeforeOpenPvPBattleWnd(PvPHeroDatas(msg.cPlayerHeros), PvPHeroDatas(msg.cDefenderHeros),
                msg.uPlayerTechDataIDs, msg.uDefenderTechDataIDs, msg.nSeed, msg.bWinOrLose, msg.iRank, new Dictionary<byte, List<uint>>(), true);
        }

        public void M2C_GetPvPAndPvEData(ProtocolBase protocol)
        {
            M2C_GetPvPAndPvEData msg = new M2C_GetPvPAndPvEData();
            msg.Unpack(protocol.Data);
            GData.PlayerParams.m_MyPvPBattleData = msg.playerPvPData;
            // These are stored only; no window is told.
            GData.PlayerParams.m_MyPvEBattleData = msg.playerPvEData;
        }
        #endregion

        #region Point collection
        public void M2C_GetPointCollection(ProtocolBase protocol)
        {
            M2C_GetPointCollection msg = new M2C_GetPointCollection();
            msg.Unpack(protocol.Data);
            GData.PlayerParams.m_MyPointCollectionData = msg.PointCollectionData;
            // The point collection data is stored before the window opens with the champion data
            // from the reply.
            MainScreen.self.OpenPointCollectionWnd(msg.type, msg.cChampionData, msg.sChampionTalk);
        }

        public void M2C_GetPointCollectionDef(ProtocolBase protocol)
        {
            M2C_GetPointCollectionDef msg = new M2C_GetPointCollectionDef();
            msg.Unpack(protocol.Data);
            // A reply with fewer than three defenders is handled like a failure.
            if (msg.result != 0 || msg.defHero.Length < 3)
            {
                SendNote(5216, null);
                return;
            }
            if (GeneralWnd<PointCollectionWnd>.m_Self != null)
            {
                GeneralWnd<PointCollectionWnd>.m_Self.SetReadyWnd(msg.defHero);
            }
        }

        public void M2C_PointCollectionCreateBattle(ProtocolBase protocol)
        {
            M2C_PointCollectionCreateBattle msg = new M2C_PointCollectionCreateBattle();
            msg.Unpack(protocol.Data);
            if (msg.iResult != 0)
            {
                SendNote(5216, null);
                return;
            }
            // Only the player's side gets tech bonuses; the defenders pass null tech ids.
            MainScreen.self.BeforeOpenPointCollectionBattleWnd(BattleHeros(msg.cPlayerHeros, msg.uPlayerTechDataIDs, false),
                BattleHeros(msg.cDefenderHeros, null, true), msg.uPlayerTechDataIDs, msg.nSeed);
        }

        /// <summary>The side's heroes in line-up order; empty slots (no hero id) are left out.</summary>
        static CHero[] BattleHeros(DB_HERO_DATA[] heroDatas, uint[] techDataIDs, bool bEnemy)
        {
            // One bonus array, worked out from the tech ids, is shared by every hero on that side.
            float[] techBonus = _WORKSHOPDATA_.GetTechBonus(techDataIDs);
            List<CHero> heros = new List<CHero>();
            for (int pos = 0; pos < heroDatas.Length; pos++)
            {
                // A slot with uXID 0 is skipped but keeps its index, so heroes at indexes 0 and 2
                // stay positions 0 and 2.
                if (heroDatas[pos].uXID != 0)
                    heros.Add(new CHero(heroDatas[pos], techBonus, pos, BattleCalc.TeamIndex(bEnemy)));
            }
            return heros.ToArray();
        }

        public void M2C_PointCollectionVerifyBattle(ProtocolBase protocol)
        {
            M2C_PointCollectionVerifyBattle msg = new M2C_PointCollectionVerifyBattle();
            msg.Unpack(protocol.Data);
            if (msg.result != 0)
            {
                SendNote(5216, null);
                return;
            }
            // The point collection data is stored before the shared battle result.
            GData.PlayerParams.m_MyPointCollectionData = msg.PointCollectionData;
            LoadBattleResult(msg.mySelfData, msg.HeroDatas, msg.ItemDatas, msg.AccResData);
        }

        /// <summary>What a verified battle gives: own data, heroes, items and account resources; the battle then closes to the map.</summary>
        void LoadBattleResult(M2C_SelfData selfData, DB_HERO_DATA[] heroDatas, DB_ITEM_DATA[] itemDatas, M2C_AccResData accResData)
        {
            GData.PlayerParams.LoadSelfData(selfData);
            GData.PlayerParams.UpdateHeroData(heroDatas);
            GData.PlayerParams.LoadItemData(itemDatas);
            GData.PlayerParams.SetAccResData(accResData);
            ReFreshUIData();
            // CloseBattle(true) runs only after all four parts are stored and the player info is
            // redrawn.
            if (MainScreen.self.m_BattleWnd != null)
                MainScreen.self.m_BattleWnd.CloseBattle(true);
        }

        public void M2C_BuyPointCollectionAP(ProtocolBase protocol)
        {
            M2C_BuyPointCollectionAP msg = new M2C_BuyPointCollectionAP();
            msg.Unpack(protocol.Data);
            if (msg.result != 0)
            {
                // A refused action-point purchase shows the not-enough-money string.
                SendNote((uint)STRING_INDEX.MONEY_ISNOTENOUGH, null);
                return;
            }
            GData.PlayerParams.SetPointsData(msg.PointsData);
            GData.PlayerParams.LoadItemData(msg.ItemDatas);
            GData.PlayerParams.m_MyPointCollectionData = msg.PointCollectionData;
            ReFreshUIData();
        }

        public void M2C_GetPointCollectionAccItem(ProtocolBase protocol)
        {
            M2C_GetPointCollectionAccItem msg = new M2C_GetPointCollectionAccItem();
            msg.Unpack(protocol.Data);
            if (msg.result != 0)
            {
                // A refused bonus shows the not-enough-points string.
                SendNote((uint)STRING_INDEX.POINTCOLLECTION_NOWPINT_NOTENOUGH, null);
                return;
            }
            GData.PlayerParams.SetAccResData(msg.AccResData);
            GData.PlayerParams.SetPointsData(msg.PointsData);
            GData.PlayerParams.LoadItemData(msg.ItemDatas);
            GData.PlayerParams.UpdateHeroData(msg.HeroDatas);
            GData.PlayerParams.m_MyPointCollectionData = msg.PointCollectionData;
            ReFreshUIData();
            if (GeneralWnd<PointCollectionWnd>.m_Self != null)
            {
                // The window is told the item id so it can redraw its bonus view.
                GeneralWnd<PointCollectionWnd>.m_Self.ReSetChangeBonusTypeWnd(msg.item_id);
            }
        }

        public void M2C_GetRanking(ProtocolBase protocol)
        {
            M2C_GetRanking msg = new M2C_GetRanking();
            msg.Unpack(protocol.Data);
            // Point collection rankings go only to that window and then return; every other type
            // goes to both the ranking board and the activity map.
            if (msg.eType == (byte)ActivityType.POINTCOLLECTION)
            {
                if (GeneralWnd<PointCollectionWnd>.m_Self != null)
                    GeneralWnd<PointCollectionWnd>.m_Self.SetRankingDatas(msg.lRankingDatas, msg.sChampionTalk, msg.iMyRank);
                return;
            }
            if (GeneralWnd<RankingBoardWnd>.m_Self != null)
                GeneralWnd<RankingBoardWnd>.m_Self.SetRankingDatas(msg.eType, msg.lRankingDatas);
            if (GeneralWnd<ActivityMapWnd>.m_Self != null)
                GeneralWnd<ActivityMapWnd>.m_Self.SetRankingDatas(msg.lRankingDatas);
        }
        #endregion

        #region PvE
        /// <summary>The PvE data is in: the map's PvE point (MapWnd2.ToNextArea) hands on to the PvE window, or the open one shows it.</summary>
        public void M2C_PvEData(ProtocolBase protocol)
        {
            M2C_PvEData msg = new M2C_PvEData();
            msg.Unpack(protocol.Data);
            if (msg.result != 0)
            {
                SendNote(5216, null);
                return;
            }
            // An open PvE window returns to its main view; otherwise the main screen opens the PvE
            // window.
            if (GeneralWnd<PvEWnd>.m_Self != null)
                GeneralWnd<PvEWnd>.m_Self.OpenPvEMainWnd();
            else
                MainScreen.self.OpenPvEWnd();
        }

        public void M2C_PvEChangeDef(ProtocolBase protocol)
        {
            M2C_PvEChangeDef msg = new M2C_PvEChangeDef();
            msg.Unpack(protocol.Data);
            if (msg.result != 0)
            {
                SendNote(5216, null);
                return;
            }
            GData.PlayerParams.UpdateHeroData(msg.HeroDatas);
            // The changed defenders are stored, and the open window is given the same records.
            if (GeneralWnd<PvEWnd>.m_Self != null)
                GeneralWnd<PvEWnd>.m_Self.UpdateHeros(msg.HeroDatas);
        }

        public void M2C_PvECreateBattle(ProtocolBase protocol)
        {
            M2C_PvECreateBattle msg = new M2C_PvECreateBattle();
            msg.Unpack(protocol.Data);
            if (msg.iResult != 0)
            {
                SendNote(5216, null);
                return;
            }
            // Both sides are built the same way as in the point collection battle.
            MainScreen.self.BeforeOpenPvEBattleWnd(BattleHeros(msg.cPlayerHeros, msg.uPlayerTechDataIDs, false),
                BattleHeros(msg.cDefenderHeros, null, true), msg.uPlayerTechDataIDs, msg.nSeed);
        }

        public void M2C_PvEEmploymentFriend(ProtocolBase protocol)
        {
            M2C_PvEEmploymentFriend msg = new M2C_PvEEmploymentFriend();
            msg.Unpack(protocol.Data);
            if (msg.result != 0)
            {
                SendNote(5216, null);
                return;
            }
            if (GeneralWnd<PvEWnd>.m_Self != null)
                GeneralWnd<PvEWnd>.m_Self.OpenPvEMainWnd();
        }

        public void M2C_PvEGetChest(ProtocolBase protocol)
        {
            M2C_PvEGetChest msg = new M2C_PvEGetChest();
            msg.Unpack(protocol.Data);
            if (msg.result != 0)
            {
                SendNote(5216, null);
                return;
            }
            // The chest stores resources, points, items and heroes before the window returns to
            // its main view.
            GData.PlayerParams.SetAccResData(msg.AccResData);
            GData.PlayerParams.SetPointsData(msg.PointsData);
            GData.PlayerParams.LoadItemData(msg.ItemDatas);
            GData.PlayerParams.UpdateHeroData(msg.HeroDatas);
            ReFreshUIData();
            if (GeneralWnd<PvEWnd>.m_Self != null)
                GeneralWnd<PvEWnd>.m_Self.OpenPvEMainWnd();
        }

        public void M2C_PvELoadGuildMember(ProtocolBase protocol)
        {
            M2C_PvELoadGuildMember msg = new M2C_PvELoadGuildMember();
            msg.Unpack(protocol.Data);
            if (msg.result != 0)
            {
                SendNote(5216, null);
                return;
            }
            // The member list is passed straight to the window; nothing is stored.
            if (GeneralWnd<PvEWnd>.m_Self != null)
                GeneralWnd<PvEWnd>.m_Self.ShowGuildMembers(msg.memberObjs);
        }

        public void M2C_PvERebirth(ProtocolBase protocol)
        {
            M2C_PvERebirth msg = new M2C_PvERebirth();
            msg.Unpack(protocol.Data);
            if (msg.result != 0)
            {
                SendNote(5216, null);
                return;
            }
            // Points and the revived heroes are stored, and then the window is given the hero
            // records.
            GData.PlayerParams.SetPointsData(msg.PointsData);
            GData.PlayerParams.UpdateHeroData(msg.HeroDatas);
            ReFreshUIData();
            if (GeneralWnd<PvEWnd>.m_Self != null)
                GeneralWnd<PvEWnd>.m_Self.UpdateHeros(msg.HeroDatas);
        }

        public void M2C_PvEReset(ProtocolBase protocol)
        {
            M2C_PvEReset msg = new M2C_PvEReset();
            msg.Unpack(protocol.Data);
            if (msg.result != 0)
            {
                SendNote(5216, null);
                return;
            }
            // A reset stores only points before the window returns to its main view.
            GData.PlayerParams.SetPointsData(msg.PointsData);
            ReFreshUIData();
            if (GeneralWnd<PvEWnd>.m_Self != null)
                GeneralWnd<PvEWnd>.m_Self.OpenPvEMainWnd();
        }

        public void M2C_PvEVerifyBattle(ProtocolBase protocol)
        {
            M2C_PvEVerifyBattle msg = new M2C_PvEVerifyBattle();
            msg.Unpack(protocol.Data);
            if (msg.result != 0)
            {
                SendNote(5216, null);
                return;
            }
            // The PvE result goes through the same storing and closing as the stage battle.
            LoadBattleResult(msg.mySelfData, msg.HeroDatas, msg.ItemDatas, msg.AccResData);
        }
        #endregion

        #region Guild money tree, commission, workshop, battle
        public void M2C_EnablePlayMoneyTree(ProtocolBase protocol)
        {
            M2C_EnablePlayMoneyTree msg = new M2C_EnablePlayMoneyTree();
            msg.Unpack(protocol.Data);
            // The refusals read as those of the money tree play itself.
            switch (msg.aResult)
            {
                // Result 0 opens the money tree, codes 1 to 5 each show their own string, and any
                // other code shows nothing.
                case 0:
                    // The guild window opens it when open; otherwise the main screen does.
                    if (GeneralWnd<GuildWnd>.m_Self != null)
                        GeneralWnd<GuildWnd>.m_Self.OpenMoneyTree();
                    else
                        MainScreen.self.OpenGuildMoneyTree();
                    break;
                case 1: SendNote(5465, null); break;
                case 2: SendNote(5467, null); break;
                case 3: SendNote(5468, null); break;
                case 4: SendNote(5493, null); break;
                case 5: SendNote(5494, null); break;
            }
        }

        public void M2C_GetGuildCommission(ProtocolBase protocol)
        {
            M2C_GetGuildCommission msg = new M2C_GetGuildCommission();
            msg.Unpack(protocol.Data);
            if (msg.result != 0)
            {
                // A refused commission uses the same string as the money tree's code 1.
                SendNote(5465, null);
                return;
            }
            GData.PlayerParams.SetAccResData(msg.AccResData);
            GData.PlayerParams.LoadItemData(msg.ItemDatas);
            ReFreshUIData();
        }

        public void M2C_GetGuildTechDBData(ProtocolBase protocol)
        {
            M2C_GetGuildTechDBData msg = new M2C_GetGuildTechDBData();
            msg.Unpack(protocol.Data);
            if (msg.result != 0)
            {
                SendNote(5465, null);
                return;
            }
            // The tech data is replaced whole and then routed: an open workshop redraws, else the
            // guild window opens its workshop, else the main screen opens it.
            GData.PlayerParams.m_GuildTechDatas = msg.TechDatas;
            if (GeneralWnd<GuildWorkShopWnd>.m_Self != null)
                GeneralWnd<GuildWorkShopWnd>.m_Self.UpdateData();
            else if (GeneralWnd<GuildWnd>.m_Self != null)
                GeneralWnd<GuildWnd>.m_Self.OpenGuildWorkShopWnd();
            else
                MainScreen.self.OpenGuildWorkShop();
        }

        public void M2C_GuildTechResearch(ProtocolBase protocol)
        {
            M2C_GuildTechResearch msg = new M2C_GuildTechResearch();
            msg.Unpack(protocol.Data);
            if (msg.result != 0)
            {
                SendNote(5465, null);
                return;
            }
            // Research stores the new techs and their cost before the workshop redraws.
            GData.PlayerParams.m_GuildTechDatas = msg.TechDatas;
            GData.PlayerParams.SetAccResData(msg.AccResData);
            ReFreshUIData();
            if (GeneralWnd<GuildWorkShopWnd>.m_Self != null)
                GeneralWnd<GuildWorkShopWnd>.m_Self.UpdateData();
        }

        public void M2C_GuildVerifyBattle(ProtocolBase protocol)
        {
            M2C_GuildVerifyBattle msg = new M2C_GuildVerifyBattle();
            msg.Unpack(protocol.Data);
            if (msg.result != 0)
            {
                SendNote(5216, null);
                return;
            }
            // The guild battle result goes through the same storing and closing as the other
            // verified battles.
            LoadBattleResult(msg.mySelfData, msg.HeroDatas, msg.ItemDatas, msg.AccResData);
        }
        #endregion

        #region Own workshop techs
        public void M2C_TechResearch(ProtocolBase protocol)
        {
            M2C_TechResearch msg = new M2C_TechResearch();
            msg.Unpack(protocol.Data);
            if (msg.result != 0)
            {
                SendNote(5216, null);
                return;
            }
            // Own techs go through LoadTechData, unlike the guild techs, which are assigned
            // directly.
            GData.PlayerParams.LoadTechData(msg.TechDatas);
            RefreshWorkShop();
        }

        public void M2C_TechReset(ProtocolBase protocol)
        {
            M2C_TechReset msg = new M2C_TechReset();
            msg.Unpack(protocol.Data);
            if (msg.result != 0)
            {
                SendNote(5216, null);
                return;
            }
            GData.PlayerParams.LoadTechData(msg.TechDatas);
            // A reset also returns points, stored before the shared refresh.
            GData.PlayerParams.SetPointsData(msg.PointsData);
            RefreshWorkShop();
        }

        public void M2C_GetTechDataFunc(M2C_GetTechData msg)
        {
            // The techs are stored only; no window is redrawn.
            GData.PlayerParams.LoadTechData(msg.TechDatas);
        }

        /// <summary>
        /// Shared by research and reset: the player info redraws, then an existing workshop window
        /// is shown again.
        /// </summary>
        void RefreshWorkShop()
        {
            ReFreshUIData();
            if (MainScreen.self.m_WorkShopWnd != null)
                MainScreen.self.m_WorkShopWnd.ObjShow(true);
        }
        #endregion
	}
}

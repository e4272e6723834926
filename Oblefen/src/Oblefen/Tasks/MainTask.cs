/*
 * Drives the main game screen after login. Each late frame it checks the network task's connection
 * state, sends at most one queued client-to-server packet, and opens the main window on the Menu
 * key when none of the listed overlay windows or animations are up. Its M2C_ handlers each unpack
 * a server reply from protocol.Data, store the data in GData.PlayerParams, and then refresh
 * whichever MainScreen windows currently exist, or show a note picked by a numeric id for other
 * result codes. M2C_LoadMainWndData and M2C_CreateRole both fill player data through the shared
 * LoadMainData. OnAddTask sets the static m_MainTask and the bConnected flag, and ReleaseTask
 * clears that flag so packet sending stops.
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
using LitJson;
using System.Text;
using UnityEngine;

namespace Oblefen.Tasks
{
	public partial class MainTask : Task
	{

		public const float MAX_CONNECT_IDLE = 15.00f;
		public const int Message_Protocol = 23000;
		/// <summary>
		/// Gates both the outgoing packet queue and Menu-key handling in LateUpdate. OnAddTask sets
		/// it true; ReleaseTask and a failed or dropped connection set it false, and nothing else
		/// in this class sets it true again.
		/// </summary>
		public bool bConnected = false;

		/// <summary>
		/// Per-frame callback run at the start of LateUpdate. It holds the connection watcher while
		/// the network task exists and is null otherwise.
		/// </summary>
		delegateMethod m_lateUpdateHandler = null;
		/// <summary>
		/// Static handle to the task most recently added, set in OnAddTask.
		/// </summary>
		public static MainTask m_MainTask = null;

		public MainTask(int priority, bool is_reconnect)
			: base(TaskType.MainTask, priority)
		{
			// The main screen is built as soon as the task is constructed, before it is added to
			// the task list and before any server data arrives.
			ShowMainScreen();
		}

		public override void OnAddTask()
		{
			// Installs the connection watcher only once the task is registered, so the watcher
			// never runs for a task that was constructed but not yet added.
			m_lateUpdateHandler = new delegateMethod(D_ConnectIDLEUpDate);
			bConnected = true;
			m_MainTask = this;
		}

		public override void LateUpdate() 
		{
			// The connection watcher runs first, so a disconnect detected this frame already stops
			// the queue draining and key handling below.
			if ( m_lateUpdateHandler != null )
				m_lateUpdateHandler();

			if(bConnected)
			{
				// Only one packet is dequeued per frame. With three packets queued, they go out
				// over three consecutive frames in FIFO order. Null entries are dropped without
				// being sent.
				if(NetworkTask.m_C2M_Queue.Count > 0)
				{
					ProtocolBase protocol = NetworkTask.m_C2M_Queue.Dequeue(); 
					if(protocol != null)
						NetworkTask.PostPacket(protocol);
				}

				// The main window opens only when no battle window, tutorial window, hero detail
				// or new-hero window, draw-card animation or hero level-up animation currently
				// exists.
				if(Input.GetKeyDown(KeyCode.Menu)
				   && (MainScreen.self.m_BattleWnd == null)
				   && NewHandWnd.m_Self == null
				   && GeneralWnd<HeroDetailWnd>.m_Self == null
				   && GeneralWnd<NewHeroWnd>.m_Self == null
				   && DrawCardAnim.self == null
				   && GeneralWnd<HeroLvUpAnimWnd>.m_Self == null
				   )
				{
					MainScreen.self.OpenMainWnd();
				}
			}
		}


		public override void OnRelease()
		{
			// MainScreen.self may already be gone, so the check avoids destroying a null object.
			if(MainScreen.self != null)
				UnityEngine.GameObject.Destroy(MainScreen.self.gameObject);
		}

		public void ReleaseTask() 
		{
			// The flag is cleared before the task is released, so LateUpdate stops sending queued
			// packets even if one more frame runs.
			bConnected = false;
			GData.ReleaseTask(this);
			m_lateUpdateHandler = null;
		}


		private void D_ConnectIDLEUpDate()
		{
			// Looks up the network task each frame instead of caching it, so a removed network
			// task is noticed.
			NetworkTask network_task = (NetworkTask)GData.GetTask(TaskType.NetworkTask);
			if(network_task == null)
			{
				// Without a network task the watcher removes itself, and the connection state is
				// no longer checked from then on.
				m_lateUpdateHandler = null;
				return;
			}
			switch(network_task.ConnectStatus)
			{
			// IDLE, connecting and connected states leave bConnected unchanged.
			case ConnectStatus.IDLE:
			case ConnectStatus.Connecting:
			case ConnectStatus.Connected:
					break;
				case ConnectStatus.FailedConnect:
				case ConnectStatus.DisConnected:
					// A failed connect or a disconnect stops packet sending and Menu-key handling
					// until the task is added again.
					bConnected = false;
					break;
			}
		}

		
		public override object HandleMessage(Message msg) 
		{
			// This task takes no direct messages, so it returns null for every message.
			return null;
		}

#region  传到Task里，用来修改任务数据的协议
		//抽卡
		public void M2C_DrawCardFunc(ProtocolBase protocol)
		{
			// Unpacks the draw result and branches on it. Only the success case changes player
			// data. The error cases each show a note, and the not-VIP case sends the player to the
			// charge screen instead.
			M2C_DrawCard recvparam = new M2C_DrawCard ();
			recvparam.Unpack (protocol.Data);
			switch (recvparam.GetAndSetResult) 
			{
				//Result_Success
			case M2C_DrawCard.RESULT.Result_Success:
			{
				//显示抽卡的结果
				GData.PlayerParams.UpdateHeroData(recvparam.dbHeroData);

				// The draw window gets the new heroes only when it exists and is active in the
				// hierarchy. Otherwise the hero data is still updated above, but no draw result is
				// shown.
				if ((MainScreen.self.m_DrawCardWnd != null) && 
				    (MainScreen.self.m_DrawCardWnd.gameObject.activeInHierarchy)) 
				{
					MainScreen.self.m_DrawCardWnd.M2C_DrawCard(recvparam.dbHeroData);
				}

				GData.PlayerParams.LoadLogHero(recvparam.LogHeros);
				GData.PlayerParams.LoadLogHeroPicID(recvparam.uHeroPicIDs);
				// Raises the flag that LoadMainData checks, so the next main-data load also
				// refreshes the event window.
				MainScreen.self.m_bUpdateQuestData = true;

				break;
			}
				//Result_Error
			case M2C_DrawCard.RESULT.Result_Error:
			{
				//提示系统错误
				SendNote(4312u, null);

				break;
			}
				//Result_Not_Enough_Crystal
			case M2C_DrawCard.RESULT.Result_Not_Enough_Crystal:
			{
				//提示水晶不足
				SendNote(1215u, null);

				break;
			}
			case M2C_DrawCard.RESULT.Result_Full_Hero:
			{
				//提示卡牌已满
				SendNote(4317u, null);

				break;
			}
			case M2C_DrawCard.RESULT.Result_Not_VIP:
			{
				GoToChargePoint ();
				break;
			}
			case M2C_DrawCard.RESULT.Result_Limit_Level:
			{
				SendNote(1213u, null);

				break;
			}
			}
		}

		public void M2C_UpdateLogHeros(ProtocolBase protocol)
		{
			// Reloads the hero log and its picture-id table. This matches the tail of a successful
			// draw, but without touching hero data or the quest flag.
			Debug.Log("M2C_UpdateLogHeros");
			
			M2C_UpdateLogHeros recvparam = new M2C_UpdateLogHeros ();
			recvparam.Unpack (protocol.Data);
			
			//LogHero
			GData.PlayerParams.LoadLogHero(recvparam.LogHeros);
			GData.PlayerParams.LoadLogHeroPicID(recvparam.uHeroPicIDs);
		}

		//删除卡牌
		public void M2C_DeleteHero(ProtocolBase protocol)
		{
			M2C_DeleteHero recvparam = new M2C_DeleteHero ();
			recvparam.Unpack (protocol.Data);

			// Removes every hero whose unique id is in the packet from local player data.
			GData.PlayerParams.DeleteHeroData(recvparam.HerolUniqIDs);

			//Refresh WndData
			if (GeneralWnd<HeroMenuWnd>.m_Self != null) {
                // If the hero menu is open, it is reopened on its SELL subset so the deleted
                // heroes disappear from the list.
                GeneralWnd<HeroMenuWnd>.m_Self.OpenWndCallBack(HeroMenuWnd.SubsetType.SELL); 
            }
		}

		//玩家数据
		public void M2C_SelfData(ProtocolBase protocol)
		{
			M2C_SelfData recvparam = new M2C_SelfData ();
			recvparam.Unpack (protocol.Data);

			// Replaces the local player record with the unpacked data, then redraws the UI from
			// it.
			GData.PlayerParams.LoadSelfData (recvparam);

			ReFreshUIData ();
		}

        public void M2C_PointsData(ProtocolBase protocol)
        {
			Debug.Log("M2C_PointsData");
            M2C_PointsData recvparam = new M2C_PointsData();
            recvparam.Unpack(protocol.Data);
            // Stores the point totals from the packet before the UI refresh reads them.
            GData.PlayerParams.SetPointsData(recvparam);

            ReFreshUIData();
        }

		//充值次数相关
		public void M2C_AccResData(ProtocolBase protocol)
		{
			Debug.Log("M2C_AccResData");
			M2C_AccResData recvparam = new M2C_AccResData();
			recvparam.Unpack(protocol.Data);
			
			// Stores the charge-count data so the following refresh shows the new values.
			GData.PlayerParams.SetAccResData(recvparam);
			//更新前端的界面
			ReFreshUIData ();
		}



		//LoadMainWnd
		public void M2C_LoadMainWndData(ProtocolBase protocol)
		{
			// The map and item tables are filled before the packet is unpacked, so LoadMainData
			// and the resume logic below can refer to them.
			_WAVEDATA_.Fill_MAPDATA_ ();
			_WAVEDATA_.Fill_ITEMDATA_ ();

            MainScreen.self.m_TopMenu.SetActive(true);
            MainScreen.self.m_BtmMenu.SetActive(true);
            MainScreen.self.m_SceenObj.SetActive(true);
			M2C_LoadMainWndData recvparam = new M2C_LoadMainWndData ();
			// Resets the time scale to 1 so any slowed or paused time from a previous scene does
			// not carry into the main screen.
			Time.timeScale = 1.0f;
			recvparam.Unpack(protocol.Data);
			MainScreen.self.gameObject.SetActive(true);
			// Loads all player collections from the packet, then redraws the player info bar from
			// the newly loaded self data.
			LoadMainData(recvparam);
			
			MainScreen.self.RefreshPlayerInfo();

			//Platform
			if(GData.CheckCountry_CH())
			{
				// Reports entering the game to the channel SDK for the current distribution
				// channel. The UO channel also reports role creation and level-up with the current
				// level and points. Channels not listed here report nothing.
				switch(GData.GetChannels())
				{
				case GameMainObject.Channels.BILIBILI:  
					BSGameSdk.notifyZone(_GAMEDATA_<uint, _CONNECTION_>.GetData(TitleTask.m_uSid).pChannelID, _STRINGDATA_.GetString(390u), GData.PlayerParams.m_SelfData.login_id.ToString(), GData.PlayerParams.m_SelfData.pName);
					break;
				case GameMainObject.Channels.SHAREJOY: 
					BSGameSdk.notifyZone("84", _STRINGDATA_.GetString(390u), GData.PlayerParams.m_SelfData.login_id.ToString(), GData.PlayerParams.m_SelfData.pName);
					break;
				case GameMainObject.Channels.UO:  
					UOGameSdk.EnterGame(_GAMEDATA_<uint, _CONNECTION_>.GetData(TitleTask.m_uSid).pChannelID, _GAMEDATA_<uint, _CONNECTION_>.GetData(TitleTask.m_uSid).pName, TitleTask.m_lLoginID.ToString(), GData.PlayerParams.m_SelfData.pName, GData.PlayerParams.m_SelfData.nLevel.ToString(), GData.PlayerParams.GetPoints().ToString(), TitleTask.m_uSid.ToString());
					UOGameSdk.CreateRole(TitleTask.m_lLoginID.ToString(), GData.PlayerParams.m_SelfData.pName);
					UOGameSdk.LevelUp(TitleTask.m_lLoginID.ToString(), GData.PlayerParams.m_SelfData.pName, GData.PlayerParams.m_SelfData.nLevel.ToString(), GData.PlayerParams.GetPoints().ToString());
					break;
				case GameMainObject.Channels.LJ:  
					Native.UCEnterGame(_GAMEDATA_<uint, _CONNECTION_>.GetData(TitleTask.m_uSid).pChannelID, _GAMEDATA_<uint, _CONNECTION_>.GetData(TitleTask.m_uSid).pName, TitleTask.m_lLoginID.ToString(), GData.PlayerParams.m_SelfData.pName, GData.PlayerParams.m_SelfData.nLevel.ToString(), GData.PlayerParams.GetPoints().ToString());
					Native.UCLevelUp(TitleTask.m_lLoginID.ToString(), GData.PlayerParams.m_SelfData.pName, GData.PlayerParams.m_SelfData.nLevel.ToString(), GData.PlayerParams.GetPoints().ToString());
					break;
				}
			}

			//点券
			if(GData.CheckCountry_JP() || GData.CheckCountry_TW() || GData.CheckCountry_TI())
			{
				// The inventory query runs only when the stored preference string is exactly
				// "true". Any other value, or a missing key, skips it.
				if(PlayerPrefs.GetString("CheckToUpdatePoint") == "true")
				{
					Native.RequestProduct("GameMainObject","onQueryInventoryFinished");
				}
			}



			// The tutorial window is destroyed immediately rather than at end of frame, so the
			// windows opened below never overlap it.
			if(MainScreen.self.m_NewHandWnd != null) GameObject.DestroyImmediate(MainScreen.self.m_NewHandWnd.gameObject);
            
			//Send C2M_CreateBattle or C2M_PointCollectionCreateBattle
			switch(recvparam.bNotFinishedBattleType)
			{
			case 0: //没有未完成的战斗，主界面
				MainScreen.self.OpenMainWnd();
				break;
				
			case 1: //关卡战斗
				M2C_CreateBattle resumedBattle = new M2C_CreateBattle();
				// The saved battle is resumed only if its string parses and names a non-zero map
				// id. Otherwise nothing is opened for this case.
				if(resumedBattle.Parse(recvparam.sNotFinishedBattle) && resumedBattle.uMapID != 0)
				{
					// Pack is called on the parsed object before it is handed to the
					// battle-creation handler, which takes the protocol object itself in place of
					// a received packet.
					resumedBattle.Pack();
					M2C_CreateBattle(resumedBattle);
				}
				break;

			case 2: //积分战斗
				M2C_PointCollectionCreateBattle resumedPointBattle = new M2C_PointCollectionCreateBattle();
				if(resumedPointBattle.Parse(recvparam.sNotFinishedBattle))
				{
					resumedPointBattle.Pack();
					M2C_PointCollectionCreateBattle(resumedPointBattle);
				}
				break;
				
			default:
				break;
			}
			
			// PvP and PvE data are requested after every main-window load, whichever branch was
			// taken above.
			NetworkTask.PostPacket(new C2M_GetPvPAndPvEData()); //获取PvP数据
			
		}

		public void LoadMainData(M2C_LoadMainWndData recvparam)
		{		
			//Hero
			GData.PlayerParams.LoadHeroData(recvparam.HeroDats);
			
			//EventBook
			GData.PlayerParams.LoadEventBookData(recvparam.EventBookDatas);
			// Shared by the main-window load and role creation. Each collection from the packet is
			// loaded into player params in turn, ending with the shop flag stored as is.
			GData.PlayerParams.LoadQuestData(recvparam.QuestDatas);
			
			//LogHero
			GData.PlayerParams.LoadLogHero(recvparam.LogHeros);
			
			//Hero Feeling
			GData.PlayerParams.LoadHeroFeeling(recvparam.HeroFeelings);
			//发送武将图用的id表
			GData.PlayerParams.LoadLogHeroPicID(recvparam.uHeroPicIDs);
			
			//LogEquip
			GData.PlayerParams.LoadLogEquip(recvparam.LogEquips);
			
			//MapData
			GData.PlayerParams.LoadMapData(recvparam.MapDatas);
			
			//ItemData
			GData.PlayerParams.LoadItemData(recvparam.ItemDatas);
			
			//ShopData
			GData.PlayerParams.LoadShopData(recvparam.ShopDatas);
						
			//AdvantureData
			GData.PlayerParams.LoadAdvantureData(recvparam.AdvantureDatas);
			
			//AchievementData
			GData.PlayerParams.LoadAchievementData(recvparam.AchievementDatas);
			
			//Party
			GData.PlayerParams.LoadParty(recvparam.Party);
            
            //充值次数
            GData.PlayerParams.LoadAccChargeData(recvparam.AccChargeDatas);    
            
            //充值点数(IOS)
            GData.PlayerParams.LoadShoppingChargeData(recvparam.ShoppingChargeDatas);
            
            //点券
            GData.PlayerParams.m_DBShopFlag = recvparam.ShopFlag;            
						
			// Consumes the flag set by a successful card draw. The event window is refreshed once,
			// and the flag is cleared so later loads skip the refresh.
			if(MainScreen.self.m_bUpdateQuestData)
			{
				MainScreen.self.m_bUpdateQuestData = false;
				MainScreen.self.UpdateEventWnd();
			}
		}

		//创建角色
		public void M2C_CreateRole(ProtocolBase protocol)
		{
			M2C_CreateRole recvparam = new M2C_CreateRole ();
			recvparam.Unpack(protocol.Data);
			
			// cResult 0 means the role was created. 1 and every other value only show one of two
			// different notes.
			if(recvparam.cResult == 0)
			{
				// Self data is loaded before LoadMainData and the info refresh, so the player bar
				// shows the new role.
				GData.PlayerParams.LoadSelfData(recvparam.SelfData);
				LoadMainData(recvparam.UpdateData);
				
				MainScreen.self.RefreshPlayerInfo();
				
				MainScreen.self.OpenMainWnd(null);

				//打点
				if(GData.CheckCountry_CH())
				{
					// Reports role creation to the channel SDK. Unlike the main-window load, UO
					// and LJ report only the role creation here, with no enter-game or level-up
					// calls.
					switch(GData.GetChannels())
					{
					case GameMainObject.Channels.BILIBILI:  
						BSGameSdk.notifyZone(_GAMEDATA_<uint, _CONNECTION_>.GetData(TitleTask.m_uSid).pChannelID, _STRINGDATA_.GetString(390u), GData.PlayerParams.m_SelfData.login_id.ToString(), GData.PlayerParams.m_SelfData.pName);
						break;
					case GameMainObject.Channels.SHAREJOY: 
						BSGameSdk.notifyZone("84", _STRINGDATA_.GetString(390u), GData.PlayerParams.m_SelfData.login_id.ToString(), GData.PlayerParams.m_SelfData.pName);
						break;
					case GameMainObject.Channels.UO:  
						UOGameSdk.CreateRole(TitleTask.m_lLoginID.ToString(), GData.PlayerParams.m_SelfData.pName);
						break;
					case GameMainObject.Channels.LJ:  
						Native.UCCreateRole(TitleTask.m_lLoginID.ToString(), GData.PlayerParams.m_SelfData.pName);
						break;
					}
				}
			}
			else if(recvparam.cResult == 1)
			{
				SendNote(8u, null);
			}
			else
			{
				SendNote(5216u, null);
			}
		}

		//重命名
		public void M2C_Rename(ProtocolBase protocol_base)
		{
			
			M2C_Rename recvparam = new M2C_Rename ();
			recvparam.Unpack (protocol_base.Data);
			// Results 3, 2 and 1 each show a different note. Result 0 is the only success path,
			// and any other value shows nothing.
			if (recvparam.result == 3)
			{
				SendNote(5259u, null);
			}
                else if (recvparam.result == 2)
			{
				SendNote(5216u, null);
			}
			else if (recvparam.result == 1)
			{
				SendNote(8u, null);
			}
			if(recvparam.result == 0)
			{
				SendNote (8012u, null);
				// In the JP and TW regions, the name input lives inside the change-main-hero
				// window. It is closed there and that window's label is updated too.
				if(GData.CheckCountry_JP () || GData.CheckCountry_TW())
				{
					if (MainScreen.self.m_ChangeMainHeroWnd != null)
					{
						GameObject.Destroy(MainScreen.self.m_ChangeMainHeroWnd.m_InputNameWnd.gameObject);
						MainScreen.self.m_ChangeMainHeroWnd.m_PlayerName.text = recvparam.new_name;
					}

					GData.PlayerParams.m_SelfData.pName = recvparam.new_name;
					MainScreen.self.m_PlayerName.text = recvparam.new_name;
				}
				else
				{
					if (MainScreen.self.m_InputNameWnd != null)
					{
						GameObject.Destroy(MainScreen.self.m_InputNameWnd.gameObject);
					}
					
					
					GData.PlayerParams.m_SelfData.pName = recvparam.new_name;
					// Clears only the must-rename bit and keeps every other account flag, so the
					// rename prompt is not raised again for this account.
					GData.PlayerParams.m_SelfData.lFlag &= ~(long)PlayerDBData.ACCOUNT_FLAG.NEED_RENAME_TO_CHANGE;
					
					MainScreen.self.m_Rename.SetActive(false);
					MainScreen.self.m_PlayerName.text = recvparam.new_name;
				}
			}
		}
		
		//创建公会
		public void M2C_CreateGuild(ProtocolBase protocol)
		{
			M2C_CreateGuild recvparam = new M2C_CreateGuild ();
			recvparam.Unpack(protocol.Data);
			
			// For this reply, 3 is the success code. Codes 0, 1, 2 and 4 each show a different
			// note.
			if(recvparam.aResult == 3)
			{
				if((MainScreen.self.m_SocialWnd != null) && (MainScreen.self.m_SocialWnd.m_GuildListWnd != null))
				{
					// The guild list window hears of the new guild only if the social window and
					// its guild list are both open.
					MainScreen.self.m_SocialWnd.m_GuildListWnd.CreateSuccess();
				}
			}
			else if(recvparam.aResult == 4)
			{
				SendNote(5417u, null);
			}
			else if(recvparam.aResult == 0)
			{
				SendNote(5418u, null);
			}
			else if(recvparam.aResult == 2)
			{
				SendNote(5419u, null);
			}
			else if(recvparam.aResult == 1)
			{							
				SendNote(5420u, null);
			}
		}
		
		//工会改名
		public void _M2C_RenameGuild(ProtocolBase protocol_base)
		{
			M2C_RenameGuild recvparam = new M2C_RenameGuild ();
			recvparam.Unpack(protocol_base.Data);
			
			// Results 1, 3 and 0 each show a note, and result 0 also applies the new name below.
			// Any other result shows nothing.
			if(recvparam.result == 1)
			{				
				SendNote(5605u, null);
			}
			else if(recvparam.result == 3)
			{
				SendNote(8011u, null);
			}
			else if(recvparam.result == 0)
			{
				SendNote(8012u, null);
			}
			
			if(recvparam.result == 0 && GData.PlayerParams.m_GuildInfo != null)
			{
				// Clears bit 0 of the guild flag and keeps the rest. For example, flag 5 (binary
				// 101) becomes 4 (binary 100).
				GData.PlayerParams.m_GuildInfo.flag &= ~1u;
				GData.PlayerParams.m_GuildInfo.pName = recvparam.name;
			}
			
			if(recvparam.result == 0 && GeneralWnd<GuildWnd>.m_Self != null)
			{
				// The rename input window is closed, the guild title is updated and the rename
				// button is hidden, all only while the guild window is open.
				if (GeneralWnd<GuildWnd>.m_Self.m_InputRenameWnd != null)
				{
					GameObject.Destroy(GeneralWnd<GuildWnd>.m_Self.m_InputRenameWnd.gameObject);
				}
				
				GeneralWnd<GuildWnd>.m_Self.m_GuildName.text = recvparam.name;
				GeneralWnd<GuildWnd>.m_Self.m_Rename.SetActive(false);
			}
		}
		
		//查看或刷新公会列表
		public void M2C_GetGuildList(ProtocolBase protocol)
		{
			M2C_GetGuildList recvparam = new M2C_GetGuildList();
			recvparam.Unpack(protocol.Data);
			
			// The list reply is used only while the guild list window is open. Otherwise even the
			// player's own guild info is left unchanged.
			if((MainScreen.self.m_SocialWnd != null) && (MainScreen.self.m_SocialWnd.m_GuildListWnd != null))
			{
				GData.PlayerParams.UpdateGuildInfo(recvparam.myGuildInfo);	
				
				MainScreen.self.m_SocialWnd.m_GuildListWnd.UpdateGuildList(recvparam);

				// The create-guild button is shown only while the player has no guild, meaning
				// lGid is 0.
				MainScreen.self.m_SocialWnd.m_GuildListWnd.m_CreateGuildBtn.gameObject.SetActive(GData.PlayerParams.m_GuildInfo.lGid == 0);
			}
		}
		
		//工会申请返回
		public void M2C_GuildAsk(ProtocolBase protocol)
		{
			M2C_GuildAsk recvparam = new M2C_GuildAsk();
			recvparam.Unpack(protocol.Data);
			
			if((MainScreen.self.m_SocialWnd != null) && (MainScreen.self.m_SocialWnd.m_GuildListWnd != null))
			{
				// The guild detail panel is closed before the result is handled, whatever the
				// result is.
				MainScreen.self.m_SocialWnd.m_GuildListWnd.CloseGuildDetail(null);
			}
			
			if(recvparam.aResult == 0)
			{			
				if((MainScreen.self.m_SocialWnd != null) && (MainScreen.self.m_SocialWnd.m_GuildListWnd != null))
				{
					MainScreen.self.m_SocialWnd.m_GuildListWnd.UpdateGuildList(recvparam);
				}
				string NoteStr = string.Empty;
				// Builds the note from the new and old guild names. With only the new name set,
				// one line is shown. With both set, the two formatted lines are joined by a
				// newline. With neither set, no note is shown.
				if (recvparam.pNewGuildName != string.Empty)
	              {
	                NoteStr += string.Format(_STRINGDATA_.GetString(5415u), recvparam.pNewGuildName);
	              }
	              if (recvparam.pOldGuildName != string.Empty)
	              {
	                NoteStr += (NoteStr != string.Empty ? "\n" : string.Empty) + string.Format(_STRINGDATA_.GetString(5416u), recvparam.pOldGuildName);
	              }
	              if (!string.IsNullOrEmpty(NoteStr))
	              {
	                SendNote(NoteStr, null);
	                
	              }
			}
			else if(recvparam.aResult == 3)
			{
				// Codes 3, 1, 4, 2 and 5 each map to their own note. Any other code shows nothing.
				SendNote(5421u, null);
			}
			else if(recvparam.aResult == 1)
			{
				SendNote(5422u, null);
			}
			else if(recvparam.aResult == 4)
			{
				SendNote(5423u, null);
			}
			else if(recvparam.aResult == 2)
			{
				SendNote(5424u, null);
			}
			else if (recvparam.aResult == 5)
			{
				SendNote(5425u, null);
			}
		}
		
		//加入工会
		public void M2C_EnterGuild(ProtocolBase protocol)
		{
			M2C_EnterGuild recvparam = new M2C_EnterGuild();
			recvparam.Unpack(protocol.Data);
			
			if(recvparam.aResult == 0)
			{
				// Both the guild record and the player's own membership record are updated before
				// the guild window is opened from them.
				GData.PlayerParams.UpdateGuildInfo(recvparam.guildInfo);	
				GData.PlayerParams.UpdateGuildMyInfo(recvparam.guildMyInfo);
				if(MainScreen.self.m_SocialWnd != null)
				{
					// m_Cut picks which OpenGuildWnd overload is called when the social window
					// opens the guild view.
					if (!MainScreen.self.m_SocialWnd.m_Cut)
					{
						MainScreen.self.m_SocialWnd.OpenGuildWnd();
					}
					else
					{
						MainScreen.self.m_SocialWnd.OpenGuildWnd(null);
					}
				}
			}
			else if(recvparam.aResult == 1)
			{	
				// The join-failure note is shown only while the social window is open.
				if(MainScreen.self.m_SocialWnd != null)
				{	
					SendNote(5426u, null);
				}
			}
		}
		
		//获取成员列表
		public void M2C_GetMemberList(ProtocolBase protocol)
		{			
			M2C_GetMemberList recvparam = new M2C_GetMemberList();
			recvparam.Unpack(protocol.Data);
			
			// Result 1 fills the member window in MEMBER mode and result 0 fills it in RECRUIT
			// mode, both only if that window is open. Results 2 to 4 show notes.
			if(recvparam.aResult == 1)
			{
				if(GeneralWnd<GuildMemberWnd>.m_Self != null)
				{
					GeneralWnd<GuildMemberWnd>.m_Self.Init(recvparam.memberObjs,GuildMemberWnd.WNDTYPE.MEMBER);
				}
			}
			else if(recvparam.aResult == 0)
			{
				if(GeneralWnd<GuildMemberWnd>.m_Self != null)
				{
					GeneralWnd<GuildMemberWnd>.m_Self.Init(recvparam.memberObjs, GuildMemberWnd.WNDTYPE.RECRUIT);
				}
			}
			else if(recvparam.aResult == 2 )
			{
				SendNote(5433u, null);
			}
			else if(recvparam.aResult == 3)
			{
				SendNote(5444u, null);
			}
			else if(recvparam.aResult == 4)
			{
				SendNote(5445u, null);
			}
		}
		
		//处理成员申请返回
		public void M2C_ReplyGuildRecruit(ProtocolBase protocol)
		{
			M2C_ReplyGuildRecruit recvparam = new M2C_ReplyGuildRecruit();
			recvparam.Unpack(protocol.Data);
			
			// Results 0 and 1 differ only in their note. Both treat one pending application as
			// handled, reset the social badge, refresh the recruit list and update the My Guild
			// button.
			if(recvparam.aResult == 0)
			{
				SendNote(5441u, null);
				// Lowers the pending-application count used below to decide the My Guild button's
				// NEW mark.
				MainScreen.self.m_GuildApplyNum -= 1;
				// The badge is set to -2 when the social count is non-zero and to 0 otherwise.
				if(GData.PlayerParams.GetMenuSocialCount() != 0)
				{
					CountObj.ShowCountObj(CountObj.CountType.MENU_SOCIAL, -2);
				}
				else
				{
					CountObj.ShowCountObj(CountObj.CountType.MENU_SOCIAL, 0);
				}
			
				if(GeneralWnd<GuildMemberWnd>.m_Self != null)
				{
					GeneralWnd<GuildMemberWnd>.m_Self.Init(recvparam.memberObjs, GuildMemberWnd.WNDTYPE.RECRUIT);
				}
				
				//		New				
				if(MainScreen.self.m_SocialWnd != null)
				{
					// The NEW mark stays while applications are still pending or guild messages
					// are unread. For example, with 0 applications and 2 unread messages it stays
					// NEW.
					if(MainScreen.self.m_GuildApplyNum>0 || MainScreen.self.m_NoReadGuildMsgCount > 0)
						MainScreen.self.m_SocialWnd.m_MyGuildBtn.OpenStatusObj(MenuBtn01.StatusType.NEW);
					else
						MainScreen.self.m_SocialWnd.m_MyGuildBtn.OpenStatusObj(MenuBtn01.StatusType.NONE);
				}
			}
			else if(recvparam.aResult == 1)
			{
				SendNote(5442u, null);
				MainScreen.self.m_GuildApplyNum -= 1;
				if(GData.PlayerParams.GetMenuSocialCount() != 0)
				{
					CountObj.ShowCountObj(CountObj.CountType.MENU_SOCIAL, -2);
				}
				else
				{
					CountObj.ShowCountObj(CountObj.CountType.MENU_SOCIAL, 0);
				}
				
				if(GeneralWnd<GuildMemberWnd>.m_Self != null)
				{
					GeneralWnd<GuildMemberWnd>.m_Self.Init(recvparam.memberObjs, GuildMemberWnd.WNDTYPE.RECRUIT);
				}
				
				//		New				
				if(MainScreen.self.m_SocialWnd != null)
				{
					if(MainScreen.self.m_GuildApplyNum>0 || MainScreen.self.m_NoReadGuildMsgCount > 0)
						MainScreen.self.m_SocialWnd.m_MyGuildBtn.OpenStatusObj(MenuBtn01.StatusType.NEW);
					else
						MainScreen.self.m_SocialWnd.m_MyGuildBtn.OpenStatusObj(MenuBtn01.StatusType.NONE);
				}
			}
			else if(recvparam.aResult == 2)
			{
				// Codes 2 to 8 each show a note. Codes 2 and 3 reuse notes also used by the
				// guild-application reply.
				SendNote(5422u, null);
			}
			else if(recvparam.aResult == 5)
			{
				SendNote(5440u, null);
			}
			else if(recvparam.aResult == 4)
			{
				SendNote(5447u, null);
			}
			else if(recvparam.aResult == 8)
			{
				SendNote(5449u, null);
			}
			else if(recvparam.aResult == 6)
			{
				SendNote(5448u, null);
			}
			else if(recvparam.aResult == 7)
			{
				SendNote(5423u, null);
			}
			else if(recvparam.aResult == 3)
			{
				SendNote(5424u, null);
			}
		}
		
		//会员类型修改
		public void M2C_ChangeMemberType(ProtocolBase protocol)
		{
			M2C_ChangeMemberType recvparam = new M2C_ChangeMemberType();
			recvparam.Unpack(protocol.Data);
			
			// Results 0 and 1 each show their own note and then redraw the member list in MEMBER
			// mode. Results 2 to 5 show a note only, and 2 and 3 share the same note.
			if(recvparam.aResult == 0)
			{
				SendNote(5458u, null);
				
				if(GeneralWnd<GuildMemberWnd>.m_Self != null)
				{
					GeneralWnd<GuildMemberWnd>.m_Self.Init(recvparam.memberObjs, GuildMemberWnd.WNDTYPE.MEMBER);
				}
			}
			else if(recvparam.aResult == 1)
			{
				SendNote(7003u, null);    
				if(GeneralWnd<GuildMemberWnd>.m_Self != null)
				{
					GeneralWnd<GuildMemberWnd>.m_Self.Init(recvparam.memberObjs, GuildMemberWnd.WNDTYPE.MEMBER);
				}
			}
			else if(recvparam.aResult == 5)
			{
				SendNote(5459u, null);
			}
			else if(recvparam.aResult == 4)
			{
				SendNote(5460u, null);
			}
			else if(recvparam.aResult == 3)
			{
				SendNote(5462u, null);
			}
			else if(recvparam.aResult == 2)
			{
				SendNote(5462u, null);
			}
		}
		#endregion
	}
}

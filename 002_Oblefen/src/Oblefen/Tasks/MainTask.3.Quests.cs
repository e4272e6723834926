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
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Oblefen.Tasks
{
	public partial class MainTask : Task
	{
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
			CountObj.ShowCountObj(CountObj.CountType.MAINWND_ADVENTURE, GData.PlayerParams.GetAdvantureFinishCount());

			AdvantureWnd wnd = MainScreen.self.m_AdvantureWnd;
			if (wnd == null)
				return;

			foreach (KeyValuePair<byte, AdvantureObj> slot in wnd.AdvantureList)
			{
				DB_ADVANTURE_DATA advantureData;
				GData.PlayerParams.m_AdvantureDatas.TryGetValue(slot.Key, out advantureData);
				AdvantureObj obj = slot.Value;
				if (advantureData == null && obj.m_AdvantureDBData == null)
					continue;

				if (advantureData == null && clearIndexs != null && System.Array.IndexOf(clearIndexs, slot.Key) >= 0)
				{
					obj.m_HeroDBData = null;
					obj.m_AdvantureData = null;
					obj.m_nGroupID = 0;
				}
				obj.m_AdvantureDBData = advantureData;
				obj.SetData();
			}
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
				UpdateQuestList(GData.PlayerParams.m_EventBookDatas, recvparam.QuestData);
				LoadRewardData(recvparam.AccResData, recvparam.PointsData, recvparam.ItemDatas, recvparam.HeroDatas);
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
			int nIndex = questDatas.FindIndex(q => q.uQuestID == questData.uQuestID);
			if (nIndex >= 0)
				questDatas[nIndex] = questData;
			else
				questDatas.Add(questData);
		}

		void LoadRewardData(M2C_AccResData accResData, M2C_PointsData pointsData, DB_ITEM_DATA[] itemDatas, DB_HERO_DATA[] heroDatas)
		{
			GData.PlayerParams.SetAccResData(accResData);
			GData.PlayerParams.SetPointsData(pointsData);
			GData.PlayerParams.LoadItemData(itemDatas);
			GData.PlayerParams.UpdateHeroData(heroDatas);
			ReFreshUIData();
		}

		/// <summary>Refreshes the quest badges and the open event and daily stamina windows.</summary>
		void UpdateQuestWnd()
		{
			MainScreen.self.UpdateCounter(true, MainWndListObj.TYPE.QUEST);
			MainScreen.self.UpdateEventWnd();
			if (DailyAPWnd.m_Self != null)
				DailyAPWnd.m_Self.UpdateData();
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
	}
}

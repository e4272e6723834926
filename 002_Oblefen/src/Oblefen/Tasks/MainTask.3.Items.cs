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
	public partial class MainTask
	{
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
				GeneralWnd<EquipChangeWnd>.m_Self.Init(recvparam.heroData, GeneralWnd<EquipChangeWnd>.m_Self.m_cEquipType);
			}
			if (GeneralWnd<EquipWnd>.m_Self != null && GeneralWnd<EquipWnd>.m_Self.gameObject.activeSelf)
			{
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
			GData.PlayerParams.m_ItemDatas.Clear();
			GData.PlayerParams.LoadItemData(recvparam.ItemDatas);
			if (MainScreen.self.m_ItemMenu != null)
			{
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
			if (MainScreen.self.m_ItemMenu != null && MainScreen.self.m_ItemMenu.gameObject.activeSelf)
			{
				MainScreen.self.m_ItemMenu.UpdateItemList();
			}
			if (GeneralWnd<ItemDataWnd>.m_Self != null && GeneralWnd<ItemDataWnd>.m_Self.m_ItemDBData != null)
			{
				GeneralWnd<ItemDataWnd>.m_Self.SellOrUseItemUpdateData();
			}
		}
#endregion
	}
}

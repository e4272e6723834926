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
			switch (recvparam.ProductType)
			{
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
			case PRODUCT_CHARM:
				if (GeneralWnd<CharmShopWnd>.m_Self != null)
					GeneralWnd<CharmShopWnd>.m_Self.ObjShow(true, products);
				else if (street != null)
					street.OpenCharmShopWnd(products);
				break;
			case PRODUCT_PVP:
				if (GeneralWnd<PvPShopWnd>.m_Self != null)
					GeneralWnd<PvPShopWnd>.m_Self.ObjShow(true, products);
				else if (street != null)
					street.OpenPVPShopWnd(products);
				else
				{
					// Opened from the PvP window: the shop lies over it until the back key.
					PvPShopWnd wnd = GeneralWnd<PvPShopWnd>.Create("PvPShopWnd", "ResGUI/MapWnd/");
					wnd.transform.parent = MainScreen.self.transform;
					wnd.transform.position = MainScreen.self.transform.position + new Vector3(0, 0, -100);
					NGUITools.SetActive(wnd.gameObject, true);
					wnd.ObjShow(true, products);
					MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.PVP_WND, BackKeys.BackBtnType.PVP_WND_SHOP);
				}
				break;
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
			GData.PlayerParams.m_DBShopFlag = recvparam.ShopFlag;

			if (GeneralWnd<RandomShopWnd>.m_Self != null)
				GeneralWnd<RandomShopWnd>.m_Self.Init();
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
			GData.PlayerParams.SetPointsData(recvparam.PointsData);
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
			GData.PlayerParams.SetAccResData(accResData);
			GData.PlayerParams.LoadItemData(itemDatas);
			GData.PlayerParams.UpdateHeroData(heroDatas);
			ReFreshUIData();

			if (heroDatas.Length > 0)
			{
				if (IsShopShown(GeneralWnd<BuyShopWnd>.m_Self)) { GeneralWnd<BuyShopWnd>.m_Self.M2C_DrawCard(heroDatas); return; }
				if (IsShopShown(MainScreen.self.m_BuyShopWnd)) { MainScreen.self.m_BuyShopWnd.M2C_DrawCard(heroDatas); return; }
				if (IsShopShown(GeneralWnd<RandomShopWnd>.m_Self)) { GeneralWnd<RandomShopWnd>.m_Self.M2C_DrawCard(heroDatas); return; }
				if (IsShopShown(GeneralWnd<PvPShopWnd>.m_Self)) { GeneralWnd<PvPShopWnd>.m_Self.M2C_DrawCard(heroDatas); return; }
				if (IsShopShown(GeneralWnd<PvEShopWnd>.m_Self)) { GeneralWnd<PvEShopWnd>.m_Self.M2C_DrawCard(heroDatas); return; }
			}
			RefreshAllBuyItemWnd();
		}

		static bool IsShopShown(MonoBehaviour wnd)
		{
			return wnd != null && wnd.gameObject.activeInHierarchy;
		}

		/// <summary>Shows the open shops again with the player's new holdings and counts.</summary>
		public void RefreshAllBuyItemWnd()
		{
			MainScreen.self.RefreshPlayerInfo();

			if (IsShopShown(GeneralWnd<BuyShopWnd>.m_Self))
				GeneralWnd<BuyShopWnd>.m_Self.ObjShow(true, null);
			else if (IsShopShown(MainScreen.self.m_BuyShopWnd))
				MainScreen.self.m_BuyShopWnd.ObjShow(true, null);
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
			DrawHeroMenuWnd wnd = DrawHeroMenuWnd.m_Self != null ? DrawHeroMenuWnd.m_Self :
				DrawHeroMenuWnd.Create(MainScreen.self.transform, new Vector3(0, 0, -300), recvparam.drawCardType);
			wnd.CreateHeroBall(recvparam.drawCardList, recvparam.drawCardType, recvparam.probs);
		}

		public void M2C_GetDrawCardLogFunc(ProtocolBase protocol)
		{
			M2C_GetDrawCardLog recvparam = new M2C_GetDrawCardLog();
			recvparam.Unpack(protocol.Data);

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
			if (result != 0)
			{
				SendNote(BuyPointWnd.NOTE_NOT_PAID, null);
				return;
			}
			GData.PlayerParams.SetPointsData(pointsData);
			ReFreshUIData();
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
			GData.PlayerParams.LoadAccChargeData(recvparam.AccChargeDatas);
			TakeChargeGift(recvparam.AccResData, recvparam.PointsData, recvparam.ItemDatas, recvparam.HeroDatas);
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
			TakeChargeGift(recvparam.AccResData, recvparam.PointsData, recvparam.ItemDatas, recvparam.HeroDatas);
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
			TakeChargeGift(recvparam.AccResData, recvparam.PointsData, recvparam.ItemDatas, recvparam.HeroDatas);
		}

		public void M2C_GetCHVIPBounsDataFunc(M2C_GetCHVIPBounsData recvparam)
		{
			if (recvparam.result != 0)
			{
				SendNote(NOTE_SHOP_ERROR, null);
				return;
			}
			TakeChargeGift(recvparam.AccResData, recvparam.PointsData, recvparam.ItemDatas, recvparam.HeroDatas);
		}

		void TakeChargeGift(M2C_AccResData accResData, M2C_PointsData pointsData, DB_ITEM_DATA[] itemDatas, DB_HERO_DATA[] heroDatas)
		{
			GData.PlayerParams.SetAccResData(accResData);
			GData.PlayerParams.SetPointsData(pointsData);
			GData.PlayerParams.LoadItemData(itemDatas);
			GData.PlayerParams.UpdateHeroData(heroDatas);
			ReFreshUIData();
		}
#endregion
	}
}

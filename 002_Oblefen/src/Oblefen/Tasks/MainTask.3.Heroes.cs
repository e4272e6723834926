using TELRELIN.Tasks.Base;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

namespace Oblefen.Tasks
{
	public partial class MainTask : Task
	{
		#region Hero Function
		/// <summary>String shown for a hero reply whose result is not success (the general failure note).</summary>
		const uint HERO_RESULT_FAILED_NOTE = 5216u;

		//锁定武将
		public void M2C_LockHeroResultFunc(ProtocolBase protocol)
		{
			M2C_LockHeroResult recvparam = new M2C_LockHeroResult();
			recvparam.Unpack(protocol.Data);
			if (recvparam.result != 0)
			{
				SendNote(HERO_RESULT_FAILED_NOTE, null);
				return;
			}
			GData.PlayerParams.UpdateHeroData(recvparam.HeroDatas);
			// The detail window redraws its lock icon from the new record.
			if (GeneralWnd<HeroDetailWnd>.m_Self != null)
			{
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
			GData.PlayerParams.DeleteHeroData(recvparam.HerolUniqIDs);
			if (GeneralWnd<HeroMenuWnd>.m_Self != null)
			{
				GeneralWnd<HeroMenuWnd>.m_Self.OpenWndCallBack(HeroMenuWnd.SubsetType.SELL);
			}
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
			GData.PlayerParams.UpdateHeroData(recvparam.HeroDatas);
			// UpdateDate shows the new main hero and steps back out of the hero picker.
			if (MainScreen.self.m_ChangeMainHeroWnd != null)
			{
				MainScreen.self.m_ChangeMainHeroWnd.UpdateDate();
			}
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
			GData.PlayerParams.UpdateHeroData(new DB_HERO_DATA[] { recvparam.heroData });
			GData.PlayerParams.LoadItemData(recvparam.ItemDatas);
			if (GeneralWnd<HeroRankUpAwakeningWnd>.m_Self != null)
			{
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
			GData.PlayerParams.LoadSelfData(recvparam.SelfData);
			ReFreshUIData();
		}

		//刷新英雄数据
		public void M2C_UpdateHeroFunc(M2C_UpdateHero recvparam)
		{
			GData.PlayerParams.UpdateHeroData(recvparam.HeroDatas);
			if (GeneralWnd<HeroLevelUpWnd>.m_Self != null)
			{
				GeneralWnd<HeroLevelUpWnd>.m_Self.UpdateValue();
			}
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
			GData.PlayerParams.m_SelfData.nMeltingPotExp = recvparam.nMeltingPotExp;
			if (MainScreen.self.m_MeltingPotWnd != null)
			{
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
			GeneralWnd<HeroAppointWnd>.DestroyWnd();
			ReFreshUIData();
		}

		//保存生日
		public void M2C_SaveBirthDayTicksFunc(M2C_SaveBirthDayTicks recvparam)
		{
			if (recvparam.result != 0)
			{
				SendNote(HERO_RESULT_FAILED_NOTE, null);
			}
		}

		//账号标记
		public void M2C_ModifyFlag(ProtocolBase protocol)
		{
			M2C_ModifyFlag recvparam = new M2C_ModifyFlag();
			recvparam.Unpack(protocol.Data);
			GData.PlayerParams.m_SelfData.lFlag = recvparam.lFlag;
			MainScreen.self.RefreshPlayerInfo();
		}

		/// <summary>A yes to "heroes full" from the mail gift: the mail steps aside for the melting pot, and the back key returns to it.</summary>
		private void OpenMeltingPotWnd()
		{
			if (MainScreen.self.m_MailWnd != null)
			{
				MainScreen.self.m_MailWnd.gameObject.SetActive(false);
			}
			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIL_WND, BackKeys.BackBtnType.HERO_MELTING_POT_WND);
			MainScreen.self.OpenMeltingPotWnd(false, false);
		}
		#endregion
	}
}

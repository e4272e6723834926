using System.Collections.Generic;
using System.Linq;
using TELRELIN;
using TELRELIN.Tasks.Base;
using TELRELIN.GameData;
using TELRELIN.Battle;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using UnityEngine;

namespace Oblefen.Tasks
{
    public partial class MainTask
    {
        #region PvP
        public void M2C_GetPvPBattleData(ProtocolBase protocol)
        {
            M2C_GetPvPBattleData msg = new M2C_GetPvPBattleData();
            msg.Unpack(protocol.Data);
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
            GData.PlayerParams.m_MyPvEBattleData = msg.playerPvEData;
        }
        #endregion

        #region Point collection
        public void M2C_GetPointCollection(ProtocolBase protocol)
        {
            M2C_GetPointCollection msg = new M2C_GetPointCollection();
            msg.Unpack(protocol.Data);
            GData.PlayerParams.m_MyPointCollectionData = msg.PointCollectionData;
            MainScreen.self.OpenPointCollectionWnd(msg.type, msg.cChampionData, msg.sChampionTalk);
        }

        public void M2C_GetPointCollectionDef(ProtocolBase protocol)
        {
            M2C_GetPointCollectionDef msg = new M2C_GetPointCollectionDef();
            msg.Unpack(protocol.Data);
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
            MainScreen.self.BeforeOpenPointCollectionBattleWnd(BattleHeros(msg.cPlayerHeros, msg.uPlayerTechDataIDs, false),
                BattleHeros(msg.cDefenderHeros, null, true), msg.uPlayerTechDataIDs, msg.nSeed);
        }

        /// <summary>The side's heroes in line-up order; empty slots (no hero id) are left out.</summary>
        static CHero[] BattleHeros(DB_HERO_DATA[] heroDatas, uint[] techDataIDs, bool bEnemy)
        {
            float[] techBonus = _WORKSHOPDATA_.GetTechBonus(techDataIDs);
            List<CHero> heros = new List<CHero>();
            for (int pos = 0; pos < heroDatas.Length; pos++)
            {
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
            LoadBattleResult(msg.mySelfData, msg.HeroDatas, msg.ItemDatas, msg.AccResData);
            GData.PlayerParams.m_MyPointCollectionData = msg.PointCollectionData;
        }

        /// <summary>What a verified battle gives: own data, heroes, items and account resources.</summary>
        void LoadBattleResult(M2C_SelfData selfData, DB_HERO_DATA[] heroDatas, DB_ITEM_DATA[] itemDatas, M2C_AccResData accResData)
        {
            GData.PlayerParams.LoadSelfData(selfData);
            GData.PlayerParams.UpdateHeroData(heroDatas);
            GData.PlayerParams.LoadItemData(itemDatas);
            GData.PlayerParams.SetAccResData(accResData);
            ReFreshUIData();
        }

        public void M2C_BuyPointCollectionAP(ProtocolBase protocol)
        {
            M2C_BuyPointCollectionAP msg = new M2C_BuyPointCollectionAP();
            msg.Unpack(protocol.Data);
            if (msg.result != 0)
            {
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
                GeneralWnd<PointCollectionWnd>.m_Self.ReSetChangeBonusTypeWnd(msg.item_id);
            }
        }

        public void M2C_GetRanking(ProtocolBase protocol)
        {
            M2C_GetRanking msg = new M2C_GetRanking();
            msg.Unpack(protocol.Data);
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
        public void M2C_PvEData(ProtocolBase protocol)
        {
            M2C_PvEData msg = new M2C_PvEData();
            msg.Unpack(protocol.Data);
            if (msg.result != 0)
            {
                SendNote(5216, null);
                return;
            }
            if (GeneralWnd<PvEWnd>.m_Self != null)
                GeneralWnd<PvEWnd>.m_Self.OpenPvEMainWnd();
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
                case 0:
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
            GData.PlayerParams.SetPointsData(msg.PointsData);
            RefreshWorkShop();
        }

        public void M2C_GetTechDataFunc(M2C_GetTechData msg)
        {
            GData.PlayerParams.LoadTechData(msg.TechDatas);
        }

        void RefreshWorkShop()
        {
            ReFreshUIData();
            if (MainScreen.self.m_WorkShopWnd != null)
                MainScreen.self.m_WorkShopWnd.ObjShow(true);
        }
        #endregion
    }
}

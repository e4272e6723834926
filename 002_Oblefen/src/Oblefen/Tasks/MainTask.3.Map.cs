using System.Collections.Generic;
using TELRELIN;
using TELRELIN.Tasks.Base;
using TELRELIN.GameData;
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
            int[] slots = { 0, 2, 1, 3 };
            List<CHeroData> heros = new List<CHeroData>();
            for (int pos = 0; pos < slots.Length && slots[pos] < msg.cPlayerHeros.Length; ++pos)
            {
                DB_HERO_DATA hero = msg.cPlayerHeros[slots[pos]];
                if (hero != null && hero.lUniqID != 0)
                    heros.Add(new CHeroData(hero, pos));
            }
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
            GData.PlayerParams.LoadSelfData(msg.mySelfData);
            GData.PlayerParams.UpdateHeroData(msg.HeroDatas);
            GData.PlayerParams.LoadItemData(msg.ItemDatas);
            GData.PlayerParams.SetAccResData(msg.AccResData);
            ReFreshUIData();
            if (MainScreen.self.m_BattleWnd != null)
                MainScreen.self.m_BattleWnd.CloseBattle(true);
        }

        /// <summary>The server refused the battle going on: it counts as lost.</summary>
        public void M2C_BattleErrorFunc(ProtocolBase protocol)
        {
            M2C_BattleError msg = new M2C_BattleError();
            msg.Unpack(protocol.Data);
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
            FriendWnd.g_RandomFriends = new List<CLIENT_FRIEND_DATA>(msg.FriendDatas);
            RefreshFriendWnd();
        }

        /// <summary>A friend (or a player asking to be one) whose data changed or who is new.</summary>
        public void M2C_PushFriendFunc(ProtocolBase protocol)
        {
            M2C_PushFriend msg = new M2C_PushFriend();
            msg.Unpack(protocol.Data);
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
            if (msg.result != 0)
                SendNote(5216u, null);
        }

        public void M2C_NoAgreeFriendFunc(ProtocolBase protocol)
        {
            M2C_NoAgreeFriend msg = new M2C_NoAgreeFriend();
            msg.Unpack(protocol.Data);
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
            GData.PlayerParams.SetAccResData(msg.AccResData);
            ReFreshUIData();
        }
        #endregion
    }
}

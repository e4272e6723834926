/*
 * Handles server replies for guild actions, hero favorability and gifts, interaction purchases,
 * guild messages, mail, the player's profile message and the guild money tree. Every handler
 * creates the matching M2C message and fills it with Unpack from protocol.Data, and most then
 * branch on a result code. On the branch that carries data, the handler first writes the returned
 * data into the shared GData.PlayerParams store. Only then does it refresh whichever windows are
 * open, reached through GeneralWnd<T>.m_Self or MainScreen.self fields and null-checked before
 * use. Other codes show a note by string id through SendNote, and codes that match no branch are
 * ignored unless the switch has a default.
 */
using System.Collections.Generic;
using System.Text;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using TELRELIN.Battle;

namespace Oblefen.Tasks
{
    public partial class MainTask : TELRELIN.Tasks.Base.Task
    {
        #region Guild Function
        /// <summary>
        /// Results 0 and 1 run the same steps and differ only in the note id. Those steps clear
        /// MainScreen's guild apply and unread guild message counters, set the social menu badge,
        /// store the returned guild info and reopen the social window. Results 2 to 5 only show a
        /// note, and any other value does nothing.
        /// </summary>
        public void M2C_DropGuild(ProtocolBase protocol)
        {
            // Unpack fills the message fields from protocol.Data, so none of the fields read below
            // are meaningful before this call.
            M2C_DropGuild msg = new M2C_DropGuild();
            msg.Unpack(protocol.Data);
            if (msg.aResult == 0)
            {
                SendNote(5456, null);
                MainScreen.self.m_GuildApplyNum = 0;
                MainScreen.self.m_NoReadGuildMsgCount = 0;
                // The badge value is chosen from GetMenuSocialCount: any nonzero count passes -2
                // and a zero count passes 0. The two MainScreen counters are already zeroed at
                // this point.
                if (GData.PlayerParams.GetMenuSocialCount() != 0)
                    CountObj.ShowCountObj(CountObj.CountType.MENU_SOCIAL, -2);
                else
                    CountObj.ShowCountObj(CountObj.CountType.MENU_SOCIAL, 0);
                // Guild info is stored before OpenSocialWnd is called, so anything the window
                // reads from PlayerParams while opening already reflects this message.
                GData.PlayerParams.UpdateGuildInfo(msg.myGuildInfo);
                MainScreen.self.OpenSocialWnd();
            }
            else if (msg.aResult == 1)
            {
                SendNote(5457, null);
                MainScreen.self.m_GuildApplyNum = 0;
                MainScreen.self.m_NoReadGuildMsgCount = 0;
                if (GData.PlayerParams.GetMenuSocialCount() != 0)
                    CountObj.ShowCountObj(CountObj.CountType.MENU_SOCIAL, -2);
                else
                    CountObj.ShowCountObj(CountObj.CountType.MENU_SOCIAL, 0);
                GData.PlayerParams.UpdateGuildInfo(msg.myGuildInfo);
                MainScreen.self.OpenSocialWnd();
            }
            else if (msg.aResult == 2)
            {
                SendNote(5465, null);
            }
            else if (msg.aResult == 3)
            {
                SendNote(5466, null);
            }
            else if (msg.aResult == 4)
            {
                SendNote(5467, null);
            }
            else if (msg.aResult == 5)
            {
                SendNote(5468, null);
            }
        }

        /// <summary>
        /// On result 0 the handler stores the new guild info. It then scans the returned member
        /// list for the entry whose lAid equals the player's login_id and stores that entry as the
        /// player's own member record. Finally it reinitialises an open member window with the full
        /// list. Codes 1 to 4 map to fixed notes, and any other code falls to the default note.
        /// </summary>
        public void M2C_DoUsurpTheThrone(ProtocolBase protocol)
        {
            M2C_DoUsurpTheThrone msg = new M2C_DoUsurpTheThrone();
            msg.Unpack(protocol.Data);
            switch (msg.result)
            {
                case 0:
                    SendNote(7038, null);
                    GData.PlayerParams.UpdateGuildInfo(msg.newGuildInfo);
                    // The loop does not stop at the first match, so if the list held the player
                    // twice, the last matching entry would be the one kept. If no entry matches,
                    // the player's own member record keeps its previous value.
                    foreach (MemberObj member in msg.cMemberObjs)
                    {
                        if (member.lAid == GData.PlayerParams.m_SelfData.login_id)
                        {
                            GData.PlayerParams.UpdateGuildMyInfo(member);
                        }
                    }
                    if (GeneralWnd<GuildMemberWnd>.m_Self != null)
                    {
                        GeneralWnd<GuildMemberWnd>.m_Self.Init(msg.cMemberObjs, GuildMemberWnd.WNDTYPE.MEMBER);
                    }
                    break;
                case 1:
                    SendNote(5467, null);
                    break;
                case 2:
                    SendNote(7031, null);
                    break;
                case 3:
                    SendNote(5468, null);
                    break;
                case 4:
                    // This overload passes an argument array holding 7 along with the note id.
                    SendNote(7035, new object[] { 7 }, null);
                    break;
                default:
                    SendNote(5465, null);
                    break;
            }
        }

        /// <summary>
        /// Unlike the usurp and reset handlers, result 0 here writes nothing to PlayerParams. It
        /// only reinitialises an open member window with the returned cMemberObjs.
        /// </summary>
        public void M2C_SetReserveLeader(ProtocolBase protocol)
        {
            M2C_SetReserveLeader msg = new M2C_SetReserveLeader();
            msg.Unpack(protocol.Data);
            switch (msg.result)
            {
                case 0:
                    SendNote(7036, null);
                    if (GeneralWnd<GuildMemberWnd>.m_Self != null)
                    {
                        GeneralWnd<GuildMemberWnd>.m_Self.Init(msg.cMemberObjs, GuildMemberWnd.WNDTYPE.MEMBER);
                    }
                    break;
                case 1:
                    SendNote(5467, null);
                    break;
                case 2:
                    SendNote(7031, null);
                    break;
                case 3:
                    SendNote(5468, null);
                    break;
                case 4:
                    SendNote(7032, null);
                    break;
                case 5:
                    SendNote(7033, null);
                    break;
                default:
                    SendNote(5465, null);
                    break;
            }
        }

        /// <summary>
        /// Result 0 behaves like the reserve-leader handler: it refreshes an open member window
        /// from cMemberObjs without touching PlayerParams, while codes 1 to 4 and any other code
        /// show notes.
        /// </summary>
        public void M2C_RecallReserveLeader(ProtocolBase protocol)
        {
            M2C_RecallReserveLeader msg = new M2C_RecallReserveLeader();
            msg.Unpack(protocol.Data);
            switch (msg.result)
            {
                case 0:
                    SendNote(7042, null);
                    if (GeneralWnd<GuildMemberWnd>.m_Self != null)
                    {
                        GeneralWnd<GuildMemberWnd>.m_Self.Init(msg.cMemberObjs, GuildMemberWnd.WNDTYPE.MEMBER);
                    }
                    break;
                case 1:
                    SendNote(5467, null);
                    break;
                case 2:
                    SendNote(7031, null);
                    break;
                case 3:
                    SendNote(5468, null);
                    break;
                case 4:
                    SendNote(7043, null);
                    break;
                default:
                    SendNote(5465, null);
                    break;
            }
        }

        /// <summary>
        /// Result 0 follows the same order as the usurp handler: new guild info first, then the
        /// player's own record picked out of cMemberObjs by login_id, then the member window.
        /// </summary>
        public void M2C_ResetLeader(ProtocolBase protocol)
        {
            M2C_ResetLeader msg = new M2C_ResetLeader();
            msg.Unpack(protocol.Data);
            switch (msg.result)
            {
                case 0:
                    SendNote(7037, null);
                    GData.PlayerParams.UpdateGuildInfo(msg.newGuildInfo);
                    foreach (MemberObj member in msg.cMemberObjs)
                    {
                        if (member.lAid == GData.PlayerParams.m_SelfData.login_id)
                        {
                            GData.PlayerParams.UpdateGuildMyInfo(member);
                        }
                    }
                    if (GeneralWnd<GuildMemberWnd>.m_Self != null)
                    {
                        GeneralWnd<GuildMemberWnd>.m_Self.Init(msg.cMemberObjs, GuildMemberWnd.WNDTYPE.MEMBER);
                    }
                    break;
                case 1:
                    SendNote(5467, null);
                    break;
                case 2:
                    SendNote(7031, null);
                    break;
                case 3:
                    SendNote(5468, null);
                    break;
                case 4:
                    SendNote(7039, null);
                    break;
                case 5:
                    // Passes an argument array holding 15 along with this note id.
                    SendNote(7034, new object[] { 15 }, null);
                    break;
                default:
                    SendNote(5465, null);
                    break;
            }

        }

        /// <summary>
        /// Result 0 builds the player's heroes for a guild battle and hands them to
        /// MainScreen.BeforeOpenGuildBattleWnd. The map id, drop-rate bonus, seed, tech ids and
        /// wave items from pBattle go along with them. Codes 1 to 6 and the default each show a
        /// note.
        /// </summary>
        public void M2C_GuildCreateBattle(ProtocolBase protocol)
        {
            M2C_GuildCreateBattle msg = new M2C_GuildCreateBattle();
            msg.Unpack(protocol.Data);
            switch (msg.iResult)
            {
                case 0:
                    // Only the first four cPlayerHeros entries are read, so the array must hold at
                    // least four, and any entry with lUniqID 0 is skipped. Array entry 2 is given
                    // slot 1 and entry 1 is given slot 2. The list keeps the check order 0, 2, 1,
                    // 3. For example, if entry 2 is empty, entry 1 becomes the second list element
                    // but still carries slot 2.
                    List<CHero> pHero = new List<CHero>();
                    // battle load
                    if (msg.pBattle.cPlayerHeros[0].lUniqID != 0)
                    {
                        // Every hero receives the same tech bonus, computed from
                        // uPlayerTechDataIDs, and the same team index from
                        // BattleCalc.TeamIndex(false).
                        CHero hero = new CHero(msg.pBattle.cPlayerHeros[0], _WORKSHOPDATA_.GetTechBonus(msg.pBattle.uPlayerTechDataIDs), 0, BattleCalc.TeamIndex(false));
                        pHero.Add(hero);
                    }
                    if (msg.pBattle.cPlayerHeros[2].lUniqID != 0)
                    {
                        CHero hero = new CHero(msg.pBattle.cPlayerHeros[2], _WORKSHOPDATA_.GetTechBonus(msg.pBattle.uPlayerTechDataIDs), 1, BattleCalc.TeamIndex(false));
                        pHero.Add(hero);
                    }
                    if (msg.pBattle.cPlayerHeros[1].lUniqID != 0)
                    {
                        CHero hero = new CHero(msg.pBattle.cPlayerHeros[1], _WORKSHOPDATA_.GetTechBonus(msg.pBattle.uPlayerTechDataIDs), 2, BattleCalc.TeamIndex(false));
                        pHero.Add(hero);
                    }
                    if (msg.pBattle.cPlayerHeros[3].lUniqID != 0)
                    {
                        CHero hero = new CHero(msg.pBattle.cPlayerHeros[3], _WORKSHOPDATA_.GetTechBonus(msg.pBattle.uPlayerTechDataIDs), 3, BattleCalc.TeamIndex(false));
                        pHero.Add(hero);
                    }

                    // The array passed here keeps the order built above. It is empty when all four
                    // entries have lUniqID 0.
                    MainScreen.self.BeforeOpenGuildBattleWnd(pHero.ToArray(), msg.pBattle.uMapID, msg.pBattle.fDropRateBonus, msg.pBattle.nSeed, msg.pBattle.uPlayerTechDataIDs,msg.pBattle.cGetWaveDataItems);
                    break;
                case 1:
                    SendNote(5465, null);
                    break;
                case 2:
                    SendNote(5467, null);
                    break;
                case 3:
                    SendNote(7031, null);
                    break;
                case 4:
                    SendNote(5468, null);
                    break;
                case 5:
                    SendNote(2426, null);
                    break;
                case 6:
                    SendNote(2427, null);
                    break;
                default:
                    SendNote(5216, null);
                    break;


            }
        }

        #endregion

        #region Fovarability Function

        /// <summary>
        /// Results 0, 1 and 2 share one path. It records the hero's five feeling values as they
        /// were, stores the new feeling and self data, passes the outcome to either the interactive
        /// or the princess window, and refreshes two badges. Result 4 calls SetBuyInteractive on
        /// one of those windows, 3 and 5 show notes, and other codes do nothing.
        /// </summary>
        public void M2C_PrincessMaker(ProtocolBase protocol)
        {
            M2C_PrincessMaker msg = new M2C_PrincessMaker();
            msg.Unpack(protocol.Data);
            switch (msg.result)
            {
                case 0:
                case 1:
                case 2:
                    // _lastNum holds the five numerical values from before this message, because
                    // they are read before UpdateHeroFeeling runs. When m_HeroFeelings is null,
                    // has no entry for uPic_XID or holds a null entry, all five stay 0.
                    int[] _lastNum = new int[5];
                    DB_HERO_FEELING feelidata;
                    if (GData.PlayerParams.m_HeroFeelings != null && GData.PlayerParams.m_HeroFeelings.TryGetValue(msg.cHerofeeling.uPic_XID, out feelidata) && feelidata != null)
                    {
                        _lastNum[0] = feelidata.iNumericalA;
                        _lastNum[1] = feelidata.iNumericalB;
                        _lastNum[2] = feelidata.iNumericalC;
                        _lastNum[3] = feelidata.iNumericalD;
                        _lastNum[4] = feelidata.iNumericalE;
                    }
                    GData.PlayerParams.UpdateHeroFeeling(msg.cHerofeeling);
                    GData.PlayerParams.LoadSelfData(msg.mySelfData);
                    // A bAction of 7 routes the result to InteractiveWnd. Every other action value
                    // goes to PrincessWnd together with _lastNum, which is the only place the old
                    // values are used.
                    if (msg.bAction == 7)// show dialog window
                    {
                        if (GeneralWnd<InteractiveWnd>.m_Self != null)
                        {
                            // The hero is cleared with SetInteractiveHero(null, false) before the
                            // dialog is opened on the same window. Both calls are skipped when the
                            // window is closed, but the data stored above is kept.
                            GeneralWnd<InteractiveWnd>.m_Self.SetInteractiveHero(null, false);
                            GeneralWnd<InteractiveWnd>.m_Self.OpenDialogBoxForMoMoHead(msg);
                        }
                    }
                    else
                    {
                        if (GeneralWnd<PrincessWnd>.m_Self != null)
                        {
                            GeneralWnd<PrincessWnd>.m_Self.setLikeAblilty(msg, _lastNum);
                        }


                    }
                    // remain count update
                    CountObj.ShowCountObj(CountObj.CountType.MENU_INTERACTIVE, GData.PlayerParams.GetInteractive() > 0 ? -2 : 0);
                    // The favorable badge is -1 when IsHeroFull is true; otherwise it follows the
                    // menu badge rule. For example, IsHeroFull false with GetInteractive 3 gives
                    // -2, and GetInteractive 0 gives 0. Both badges read PlayerParams after
                    // LoadSelfData, so they see this message's values.
                    CountObj.ShowCountObj(CountObj.CountType.PRINCESS_FAVORABLE, GData.PlayerParams.IsHeroFull() ? -1 : (GData.PlayerParams.GetInteractive() > 0 ? -2 : 0));


                    break;
                case 3:
                    SendNote(3812, null);
                    break;
                case 4:
                    // Result 4 stores nothing new, so the two badges below are recomputed from
                    // whatever PlayerParams already holds.
                    if (msg.bAction == 7)// show dialog window
                    {
                        if (GeneralWnd<InteractiveWnd>.m_Self != null)
                        {
                            GeneralWnd<InteractiveWnd>.m_Self.SetBuyInteractive();
                        }
                    }
                    else
                    {
                        if (GeneralWnd<PrincessWnd>.m_Self != null)
                        {
                            GeneralWnd<PrincessWnd>.m_Self.SetBuyInteractive();
                        }
                    }
                    CountObj.ShowCountObj(CountObj.CountType.MENU_INTERACTIVE, GData.PlayerParams.GetInteractive() > 0 ? -2 : 0);
                    CountObj.ShowCountObj(CountObj.CountType.PRINCESS_FAVORABLE, GData.PlayerParams.IsHeroFull() ? -1 : (GData.PlayerParams.GetInteractive() > 0 ? -2 : 0));
                    break;
                case 5:
                    SendNote(5216, null);
                    break;
            }
        }


        /// <summary>
        /// Result 0 wraps the single returned heroData in a one-element array for UpdateHeroData,
        /// then hands the same hero to an open MadelCollectionWnd.
        /// </summary>
        public void M2C_ChangeSpecialName(ProtocolBase protocol)
        {
            M2C_ChangeSpecialName msg = new M2C_ChangeSpecialName();
            msg.Unpack(protocol.Data);
            switch (msg.result)
            {
                case 0:
                    SendNote(3902, null);
                    GData.PlayerParams.UpdateHeroData(new DB_HERO_DATA[] { msg.heroData });

                    if (GeneralWnd<MadelCollectionWnd>.m_Self != null)
                        GeneralWnd<MadelCollectionWnd>.m_Self.SetHero(msg.heroData);
                    break;
                case 1:
                    SendNote(3812, null);
                    break;
                case 2:
                    SendNote(3903, null);
                    break;
                case 3:
                    SendNote(5216, null);
                    break;
            }
        }

        /// <summary>
        /// On result 0 the handler stores the feeling, item and account resource data and then
        /// calls ReFreshUIData. Only after that does it tell an open PrincessQuestWnd to clear its
        /// quest, so shared UI already reads the new values. Result 3 calls ErrorForNoFP on that
        /// window instead of showing a note. Code 1 and any unlisted code share one note id.
        /// </summary>
        public void M2C_ClearFavorabilityQuest(ProtocolBase protocol)
        {
            M2C_ClearFavorabilityQuest msg = new M2C_ClearFavorabilityQuest();
            msg.Unpack(protocol.Data);
            switch (msg.result)
            {
                case 0:
                    GData.PlayerParams.UpdateHeroFeeling(msg.cHerofeeling);
                    GData.PlayerParams.LoadItemData(msg.cItemData);
                    GData.PlayerParams.SetAccResData(msg.cAccResData);
                    ReFreshUIData();
                    if (GeneralWnd<PrincessQuestWnd>.m_Self != null)
                    {
                        GeneralWnd<PrincessQuestWnd>.m_Self.ClearQuest();
                    }
                    break;
                case 1:
                    SendNote(5216, null);
                    break;
                case 2:
                    SendNote(3812, null);
                    break;
                case 3:
                    if (GeneralWnd<PrincessQuestWnd>.m_Self != null)
                    {
                        GeneralWnd<PrincessQuestWnd>.m_Self.ErrorForNoFP();
                    }
                    break;
                case 4:
                    SendNote(3830, null);
                    break;
                case 5:
                    SendNote(3831, null);
                    break;
                case 6:
                    SendNote(3832, null);
                    break;
                case 7:
                    SendNote(3833, null);
                    break;
                case 8:
                    SendNote(3834, null);
                    break;
                case 9:
                    SendNote(3835, null);
                    break;
                case 10:
                    SendNote(3828, null);
                    break;
                default:
                    SendNote(5216, null);
                    break;
            }

        }

        #endregion

        #region Interactive Function

        /// <summary>
        /// PlayBack(null) runs before the result is read, so it happens for every result, including
        /// codes the switch ignores.
        /// </summary>
        public void M2C_GivePresentToHero(ProtocolBase protocol)
        {
            M2C_GivePresentToHero msg = new M2C_GivePresentToHero();
            msg.Unpack(protocol.Data);
            BackKeys.self.PlayBack(null);
            switch (msg.result)
            {
                case 0:
                    // Item data is loaded before the feeling update. An open InteractiveWnd then
                    // has its hero cleared and opens the gift dialog.
                    GData.PlayerParams.LoadItemData(msg.cItemData);
                    GData.PlayerParams.UpdateHeroFeeling(msg.cHerofeeling);
                    if (GeneralWnd<InteractiveWnd>.m_Self != null)
                    {
                        GeneralWnd<InteractiveWnd>.m_Self.SetInteractiveHero(null, false);
                        GeneralWnd<InteractiveWnd>.m_Self.OpenDialogBoxForGift();
                    }
                    break;
                case 1:
                    SendNote(5216, null);
                    break;
                case 2:
                    SendNote(3812, null);
                    break;
                case 3:
                    SendNote(3828, null);
                    break;
            }
        }

        /// <summary>
        /// On result 0, item and self data are stored first because the label text and both badges
        /// below are built from GetInteractive.
        /// </summary>
        public void M2C_BuyInteractiveTimes(ProtocolBase protocol)
        {
            M2C_BuyInteractiveTimes msg = new M2C_BuyInteractiveTimes();
            msg.Unpack(protocol.Data);
            switch (msg.result)
            {
                case 0:
                    GData.PlayerParams.LoadItemData(msg.newItemDatas);
                    GData.PlayerParams.LoadSelfData(msg.mySelfData);
                    SendNote(3837, null);
                    if (GeneralWnd<PrincessWnd>.m_Self != null)
                    {
                        // Both windows get the same label text: string 8208 followed by the
                        // current count, so a count of 4 appends 4 to that string.
                        GeneralWnd<PrincessWnd>.m_Self.m_ProduceTime.text = _STRINGDATA_.GetString(8208) + GData.PlayerParams.GetInteractive();
                    }
                    if (GeneralWnd<InteractiveWnd>.m_Self != null)
                    {
                        GeneralWnd<InteractiveWnd>.m_Self.m_ProduceTime.text = _STRINGDATA_.GetString(8208) + GData.PlayerParams.GetInteractive();
                    }
                    CountObj.ShowCountObj(CountObj.CountType.MENU_INTERACTIVE, GData.PlayerParams.GetInteractive() > 0 ? -2 : 0);

                    CountObj.ShowCountObj(CountObj.CountType.PRINCESS_FAVORABLE, GData.PlayerParams.IsHeroFull() ? -1 : (GData.PlayerParams.GetInteractive() > 0 ? -2 : 0));
                    break;
                case 1:
                    SendNote(5216, null);
                    break;
                case 2:
                    SendNote(3838, null);
                    break;
                case 3:
                    SendNote(3828, null);
                    break;
            }
        }

        #endregion

        #region Guild Function 2

        /// <summary>
        /// Result 0 stores the returned guild info and re-runs Init, with no arguments, on an open
        /// GuildWnd_Ver2. Codes 3 and 5 share one note, and any code outside 0 to 5 falls to the
        /// default.
        /// </summary>
        public void M2C_SetRecruitBoard(ProtocolBase protocol)
        {
            M2C_SetRecruitBoard msg = new M2C_SetRecruitBoard();
            msg.Unpack(protocol.Data);
            switch (msg.aResult)
            {
                case 0:
                    GData.PlayerParams.UpdateGuildInfo(msg.myGuildInfo);
                    if (GeneralWnd<GuildWnd_Ver2>.m_Self != null)
                    {
                        GeneralWnd<GuildWnd_Ver2>.m_Self.Init();
                    }
                    break;
                case 2:
                    SendNote(5467, null);
                    break;
                case 1:
                    SendNote(7031, null);
                    break;
                case 4:
                    SendNote(5468, null);
                    break;
                case 5:
                    SendNote(7039, null);
                    break;
                case 3:
                    SendNote(7039, null);
                    break;
                default:
                    SendNote(5465, null);
                    break;
            }
        }

        /// <summary>
        /// Handles results code for code like M2C_SetRecruitBoard; only the message type differs.
        /// </summary>
        public void M2C_SetBulletinBoard(ProtocolBase protocol)
        {
            M2C_SetBulletinBoard msg = new M2C_SetBulletinBoard();
            msg.Unpack(protocol.Data);
            switch (msg.aResult)
            {
                case 0:
                    GData.PlayerParams.UpdateGuildInfo(msg.myGuildInfo);
                    if (GeneralWnd<GuildWnd_Ver2>.m_Self != null)
                    {
                        GeneralWnd<GuildWnd_Ver2>.m_Self.Init();
                    }
                    break;
                case 2:
                    SendNote(5467, null);
                    break;
                case 1:
                    SendNote(7031, null);
                    break;
                case 4:
                    SendNote(5468, null);
                    break;
                case 5:
                    SendNote(7039, null);
                    break;
                case 3:
                    SendNote(7039, null);
                    break;
                default:
                    SendNote(5465, null);
                    break;
            }


        }

        /// <summary>
        /// Result 0 writes iCount directly into the player's own member record, loads the new item
        /// data, then calls GoMissionBattle(null) on an open GuildMissionWnd. Every nonzero result
        /// shows the same note.
        /// </summary>
        public void M2C_AddGuildBattleCount(ProtocolBase protocol)
        {
            M2C_AddGuildBattleCount msg = new M2C_AddGuildBattleCount();
            msg.Unpack(protocol.Data);
            if (msg.aResult == 0)
            {
                GData.PlayerParams.m_GuildMyInfo.iGuildBattleCount = msg.iCount;
                GData.PlayerParams.LoadItemData(msg.newItemDatas);
                if (GeneralWnd<GuildMissionWnd>.m_Self != null)
                {
                    GeneralWnd<GuildMissionWnd>.m_Self.GoMissionBattle(null);
                }
            }
            else
            {
                SendNote(5465, null);
            }
        }
        #endregion

        #region Guild Messages

        /// <summary>
        /// Result 0 hands the sent message to an open GuildMessageWnd. The other codes are tested
        /// out of numeric order, but each of 1 to 6 maps to its own note, and codes above 6 do
        /// nothing.
        /// </summary>
        public void M2C_SendGuildMsg(ProtocolBase protocol)
        {
            M2C_SendGuildMsg msg = new M2C_SendGuildMsg();
            msg.Unpack(protocol.Data);
            if (msg.aResult == 0)
            {
                if (GeneralWnd<GuildMessageWnd>.m_Self != null)
                {
                    GeneralWnd<GuildMessageWnd>.m_Self.ResetAfterSendMsg(msg.guildMsg);
                }
            }
            else if (msg.aResult == 4)
            {
                SendNote(5465, null);
            }
            else if (msg.aResult == 6)
            {
                SendNote(5472, null);
            }
            else if (msg.aResult == 1)
            {
                SendNote(5473, null);
            }
            else if (msg.aResult == 5)
            {
                SendNote(5467, null);
            }
            else if (msg.aResult == 2)
            {
                SendNote(5474, null);
            }
            else if (msg.aResult == 3)
            {
                SendNote(5475, null);
            }
        }

        /// <summary>
        /// Result 0 forwards the older messages and the bMoreMsg flag to an open GuildMessageWnd.
        /// If that window has closed, the data is dropped.
        /// </summary>
        public void M2C_GetOldGuildMsg(ProtocolBase protocol)
        {
            M2C_GetOldGuildMsg msg = new M2C_GetOldGuildMsg();
            msg.Unpack(protocol.Data);
            if (msg.aResult == 0)
            {
                if (GeneralWnd<GuildMessageWnd>.m_Self != null)
                {
                    GeneralWnd<GuildMessageWnd>.m_Self.AfterGetOldMsg(msg.guildMsg, msg.bMoreMsg);
                }
            }
            else if (msg.aResult == 1)
            {
                SendNote(5465, null);
            }
            else if (msg.aResult == 2)
            {
                SendNote(5467, null);
            }
        }

        #endregion

        #region Mail

        /// <summary>
        /// Account resources are stored and the UI refreshed only while the mail window exists. If
        /// it has closed, the reply is unpacked and discarded, and its aAccResData never reaches
        /// PlayerParams.
        /// </summary>
        public void M2C_SendMail(ProtocolBase protocol)
        {

            M2C_SendMail msg = new M2C_SendMail();
            msg.Unpack(protocol.Data);
            if (MainScreen.self.m_MailWnd != null)
            {
                GData.PlayerParams.SetAccResData(msg.aAccResData);
                ReFreshUIData();
                MainScreen.self.m_MailWnd.SendMailResult(msg);
            }

        }

        /// <summary>
        /// Passes the whole message to the mail window, or does nothing when that window is closed.
        /// </summary>
        public void M2C_LoadMailList(ProtocolBase protocol)
        {
            M2C_LoadMailList msg = new M2C_LoadMailList();
            msg.Unpack(protocol.Data);
            if (MainScreen.self.m_MailWnd != null)
            {
                MainScreen.self.m_MailWnd.UpdateMailList(msg);
            }
        }

        /// <summary>
        /// Result 0 stores account resources, items, hero data and points, and refreshes the UI
        /// whether or not any mail window is open. It then updates the mail shown in the read view.
        /// </summary>
        public void M2C_GetMailGift(ProtocolBase protocol)
        {
            M2C_GetMailGift msg = new M2C_GetMailGift();
            msg.Unpack(protocol.Data);
            switch (msg.eResult)
            {
                case 0:
                    GData.PlayerParams.SetAccResData(msg.aAccResData);

                    GData.PlayerParams.LoadItemData(msg.aUpdateItem);
                    GData.PlayerParams.UpdateHeroData(msg.aUpdateHeroDatas);
                    GData.PlayerParams.SetPointsData(msg.aPointsData);
                    ReFreshUIData();
                    // m_MailRead is only read once m_MailWnd is known to be non-null, because the
                    // && stops at the first false check.
                    if (MainScreen.self.m_MailWnd != null && MainScreen.self.m_MailWnd.m_MailRead != null)
                    {
                        MainScreen.self.m_MailWnd.m_MailRead.UpdateMail(msg.aDBMail);
                    }
                    break;
                case 1:
                    SendNote(5216, null);
                    break;
                case 3:
                    SendNote(4917, null);
                    break;
                case 7:
                    SendNote(5634, null);
                    break;
                case 5:
                    SendNote(5635, null);
                    break;
                case 4:
                    // Result 4 opens a yes/no alert under m_MainPanel with strings 4918 and 1268
                    // and passes OpenMeltingPotWnd as a handler, instead of showing a note.
                    AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), _STRINGDATA_.GetString(4918), null, OpenMeltingPotWnd, string.Empty, _STRINGDATA_.GetString(1268), false, false, false, false);
                    break;
                case 6:
                    SendNote(4807, null);
                    break;
            }
        }

        /// <summary>
        /// Passes the loaded mail to OpenMail on the mail window, or does nothing when that window
        /// is closed.
        /// </summary>
        public void M2C_LoadMailData(ProtocolBase protocol)
        {
            M2C_LoadMailData msg = new M2C_LoadMailData();
            msg.Unpack(protocol.Data);
            if (MainScreen.self.m_MailWnd != null)
            {
                MainScreen.self.m_MailWnd.OpenMail(msg);
            }
        }

        #endregion

        #region Portraits
        //换个性签名
        public void M2C_ChangeMessage(ProtocolBase protocol)
        {
            // Self data is loaded before the window check, so PlayerParams takes the new message
            // even when m_ChangeMainHeroWnd is closed.
            M2C_ChangeMessage msg = new M2C_ChangeMessage();
            msg.Unpack(protocol.Data);
            GData.PlayerParams.LoadSelfData(msg.SelfData);
            if (MainScreen.self.m_ChangeMainHeroWnd != null)
            {
                MainScreen.self.m_ChangeMainHeroWnd.UpdateMessage();
            }
        }
        #endregion

        #region Money Tree

        /// <summary>
        /// Result 0 stores account resources and the player's own member record from this reply. It
        /// then starts the animation on an open GuildMoneyTreeWnd, passing the whole message. Codes
        /// 1 to 5 show notes, and any other code does nothing.
        /// </summary>
        public void M2C_PlayMoneyTree(ProtocolBase protocol)
        {
            M2C_PlayMoneyTree msg = new M2C_PlayMoneyTree();
            msg.Unpack(protocol.Data);
            if (msg.aResult == 0)
            {
                GData.PlayerParams.SetAccResData(msg.accResData);
                GData.PlayerParams.UpdateGuildMyInfo(msg.memberObj);

                if (GeneralWnd<GuildMoneyTreeWnd>.m_Self != null)
                {
                    GeneralWnd<GuildMoneyTreeWnd>.m_Self.PlayAnimWishoutGyro(msg);
                }
            }
            else if (msg.aResult == 1)
            {
                SendNote(5465, null);
            }
            else if (msg.aResult == 2)
            {
                SendNote(5467, null);
            }
            else if (msg.aResult == 3)
            {
                SendNote(5468, null);
            }
            else if (msg.aResult == 4)
            {
                SendNote(5493, null);
            }
            else if (msg.aResult == 5)
            {
                SendNote(5494, null);
            }
        }

        #endregion

    }
}

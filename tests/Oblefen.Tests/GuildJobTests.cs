/*
 * Drives the client through the guild screens against a ReplyServer that answers each request from
 * sample-replies.json, some replies edited per test. Every test builds a server, walks the player
 * through helpers from the main screen to Social and into the guild window, clicks named objects,
 * and then checks the labels shown, the requests the server received and the player data held in
 * GData.PlayerParams. The helpers wait for each object before clicking it, because windows open
 * across frames. Map weekday edits go to the shared static game data, which is why the class sits
 * in the GameData collection.
 */
using System;
using System.IO;
using System.Linq;
using GameServer;
using Newtonsoft.Json.Linq;
using Player;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using Xunit;
using static StartTests;

/// <summary>The guild jobs as the player runs them: from the Social tab into the guild list or the
/// player's own guild (GuildWnd_Ver2), its boards, members, chat, money tree, workshop, commission,
/// leaving, and the guild missions.</summary>
[Collection("GameData")]
public class GuildJobTests
{
    /// <summary>The sample's reply to request, each reply's fields changed by change.</summary>
    static string Sample(string request, Action<JArray> change)
    {
        // Reads the whole replies file again on each call, so edits made by one test never reach
        // another.
        JArray replies = (JArray)JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sample-replies.json")))[request];
        // The change edits the parsed array in place before it is turned back into a string.
        change(replies);
        return replies.ToString();
    }

    /// <summary>The sample server with some requests' replies changed.</summary>
    static ReplyServer ServerWith(params (string request, Action<JArray> change)[] changes)
    {
        // Several requests can be edited here at once. They are applied in the order given to one
        // parsed copy of the file.
        JObject all = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sample-replies.json")));
        foreach ((string request, Action<JArray> change) in changes)
            change((JArray)all[request]);
        // The server listens on the port the game server ships with. The caller owns it and
        // disposes it through using.
        ReplyServer server = new ReplyServer(all, GameServer.Program.ShippedPort());
        server.Start();
        return server;
    }

    /// <summary>The sample player with no guild: none at log-in, and the list's reply says so.</summary>
    static ReplyServer NoGuildServer()
    {
        // Removing M2C_EnterGuild from the log-in replies means the player starts with no guild.
        // An empty myGuildInfo in the list reply keeps the list window from entering one.
        return ServerWith(("C2M_LoadMainWndData", r => r.First(m => (string)m["ID"] == "M2C_EnterGuild").Remove()),
            ("C2M_GetGuildList", r => r[0]["myGuildInfo"] = new JObject()));
    }

    static string EnterGuildWith(Action<JObject> guildInfo, Action<JObject> myInfo = null)
    {
        // Only the first reply of C2M_EnterGuild is edited; guildMyInfo is changed only when a
        // second action is given.
        return Sample("C2M_EnterGuild", r =>
        {
            guildInfo((JObject)r[0]["guildInfo"]);
            myInfo?.Invoke((JObject)r[0]["guildMyInfo"]);
        });
    }

    static void Click(UnityPlayer player, string name, string method = null)
    {
        // The object's name is passed as the assertion message, so a failed wait names what never
        // appeared.
        Assert.True(RunUntil(player, () => player.Find(name) != null, 300), name);
        // The window's Start, which wires its buttons, runs before its first frame's Update.
        player.Frames(2);
        // With a method name, the click calls that method on the named object instead of its usual
        // handler.
        player.Execute("click " + name + (method != null ? " " + method : ""));
    }

    /// <summary>Logged in, the main screen up with its main window (or, once a process, the
    /// announcement over it).</summary>
    static UnityPlayer AtMainScreen(ReplyServer server, string country = "FY")
    {
        UnityPlayer player = LoggedIn(server, country);
        // Either the announcement window is up, or no announcement is due and the main window
        // object exists. Waiting only for MainScreen.self would click before the menu is ready.
        Assert.True(RunUntil(player, () => MainScreen.self != null && (MainScreen.self.m_AnnounceWnd != null || (!MainWnd.m_bOpenAnnounceWnd && player.Find("MainWndCn") != null)), 300));
        return player;
    }

    static UnityPlayer Social(ReplyServer server, string country = "FY")
    {
        UnityPlayer player = AtMainScreen(server, country);
        // Index 4 of the main menu opens the Social window.
        Click(player, "m_MainMenu[4]");
        Assert.True(RunUntil(player, () => player.Find("SocialWnd/m_MyGuildBtn") != null, 300));
        player.Frames(2);
        return player;
    }

    static UnityPlayer InGuild(ReplyServer server, string country = "FY")
    {
        UnityPlayer player = Social(server, country);
        Click(player, "SocialWnd/m_MyGuildBtn");
        Assert.True(RunUntil(player, () => player.Find("GuildWnd_Ver2/m_GuildName") != null, 300));
        player.Frames(2);
        return player;
    }

    static string Alert(UnityPlayer player)
    {
        Assert.True(RunUntil(player, () => player.Find("AlertWnd/m_Text") != null, 300));
        // Returns the alert's text, so tests compare it with the expected message.
        return Label(player, "AlertWnd/m_Text");
    }

    [Fact]
    public void TheGuildButtonLoadsThePlayersGuildIntoTheGuildWindow()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = InGuild(server);
            // A player who is already in a guild goes straight to C2M_EnterGuild without fetching
            // the guild list.
            Assert.Empty(server.ReceivedOf<C2M_GetGuildList>());
            Assert.Single(server.ReceivedOf<C2M_EnterGuild>());
            Assert.Equal(("Peach Garden", "Hero Lv.5", "All are welcome.", "Raid at nine."),
                (Label(player, "m_GuildName"), Label(player, "m_GuildLevel"), Label(player, "m_GuildRecruitLabel"), Label(player, "m_GuildBulletinLabel")));
            // A cType of 100 is what lets this player edit the recruit board, as the next check
            // shows.
            Assert.Equal(100, GData.PlayerParams.m_GuildMyInfo.cType);
            Assert.NotNull(player.Find("m_EditRecruitBtn"));
            // Entering the guild replaces the Social window rather than opening on top of it.
            Assert.Null(player.Find("SocialWnd"));
        }
    }

    [Fact]
    public void APlayerWithNoGuildSeesTheGuildListAndAppliesToAGuild()
    {
        using (ReplyServer server = NoGuildServer())
        {
            UnityPlayer player = Social(server);
            Click(player, "m_MyGuildBtn");
            // The wait also checks the label text, because the list object can exist before its
            // names are filled in.
            Assert.True(RunUntil(player, () => player.Find("m_GuildNameLabels[1]") != null && Label(player, "m_GuildNameLabels[1]") == "Red Cliff", 300));
            Assert.Equal("Peach Garden", Label(player, "m_GuildNameLabels[0]"));
            // Only two guilds are listed, so no third row exists.
            Assert.Null(player.Find("m_GuildNameLabels[2]"));
            Assert.NotNull(player.Find("m_CreateGuildBtn"));
            Assert.Empty(server.ReceivedOf<C2M_EnterGuild>());

            Click(player, "m_GuildNameLabels[1]");
            Assert.Equal("Archers wanted.", Label(player, "m_DetailRecruitLabel"));
            Click(player, "m_AskBtn");
            Assert.Equal("You applied to Red Cliff.", Alert(player));
            // The id sent is that of the selected guild, Red Cliff, not of the first one in the
            // list.
            Assert.Equal(302, server.ReceivedOf<C2M_GuildAsk>().Single().lGid);
            // The sample's guild takes the player at once: the new guild opens.
            Assert.True(RunUntil(player, () => player.Find("GuildWnd_Ver2/m_GuildName") != null, 300));
            Assert.Equal("Red Cliff", Label(player, "m_GuildName"));
            // The new member cannot edit the recruit board.
            Assert.Null(player.Find("m_EditRecruitBtn"));
        }
    }

    [Theory]
    [InlineData("Oathmen", "")]
    [InlineData("GM Hall", "The text holds a word that cannot be used.")]
    [InlineData("Oath;", "The text holds a character that cannot be used.")]
    public void CreatingAGuildSendsItsNameUnlessAWordIsRefused(string name, string alert)
    {
        using (ReplyServer server = NoGuildServer())
        {
            UnityPlayer player = Social(server);
            Click(player, "m_MyGuildBtn");
            // Waiting until no third row exists lets the list reply arrive before the create
            // button is clicked.
            Assert.True(RunUntil(player, () => player.Find("m_GuildNameLabels[2]") == null, 300));
            Click(player, "m_CreateGuildBtn");
            player.Execute("type InputWnd/m_Input " + name);
            Click(player, "InputWnd/m_OK");
            if (alert != "")
            {
                Assert.Equal(alert, Alert(player));
                // A refused name is caught by the client, so no create request reaches the server.
                Assert.Empty(server.ReceivedOf<C2M_CreateGuild>());
                return;
            }
            Assert.True(RunUntil(player, () => player.Find("m_CreateGuildBtn") == null, 300));
            Assert.Equal(name, server.ReceivedOf<C2M_CreateGuild>().Single().name);
            // A successful create also closes the input window.
            Assert.Null(player.Find("InputWnd"));
        }
    }

    [Fact]
    public void EditingTheRecruitBoardSendsItAndShowsTheBoardTheServerKeeps()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = InGuild(server);
            Click(player, "m_EditRecruitBtn");
            Assert.True(RunUntil(player, () => Label(player, "m_GuildRecruitLabel") == "Riders and archers welcome.", 300));
            // The request carries the board text held when the button was pressed, and the label
            // then shows the text from the server's reply.
            Assert.Equal("All are welcome.", server.ReceivedOf<C2M_SetRecruitBoard>().Single().sContents);
        }
    }

    [Theory]
    [InlineData("m_EditRecruitBtn", "sRecruitBoard", "Ask the admin", "The text holds a word that cannot be used.")]
    [InlineData("m_EditBulletinBtn", "sBulletinBoard", "Raid at nine; bring food", "The text holds a character that cannot be used.")]
    public void ABoardWithARefusedWordIsNotSent(string button, string board, string text, string alert)
    {
        // The refused text is put into the board through the enter-guild reply, so pressing edit
        // tries to send it and is stopped by the client's word or character check.
        using (ReplyServer server = SampleServer("C2M_EnterGuild", EnterGuildWith(g => g[board] = text)))
        {
            UnityPlayer player = InGuild(server);
            Click(player, button);
            Assert.Equal(alert, Alert(player));
            Assert.Empty(server.ReceivedOf<C2M_SetRecruitBoard>());
            // Neither board request is sent, whichever board was refused.
            Assert.Empty(server.ReceivedOf<C2M_SetBulletinBoard>());
        }
    }

    [Fact]
    public void TheMemberWindowListsTheMembersAndItsLeaveButtonLeavesTheGuild()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = InGuild(server);
            Click(player, "m_GuildMemberBtn");
            Assert.True(RunUntil(player, () => player.Find("m_NameLabels[2]") != null, 300));
            Assert.Equal(("Xuande", "Yunchang", "Zilong", "Hero Lv.15"),
                (Label(player, "m_NameLabels[0]"), Label(player, "m_NameLabels[1]"), Label(player, "m_NameLabels[2]"), Label(player, "m_LevelLabels[1]")));
            // The member list is asked for with aType 1.
            Assert.Equal(1, server.ReceivedOf<C2M_GetMemberList>().Single().aType);

            Click(player, "m_DropGuildBtn");
            Assert.Equal("You left the guild.", Alert(player));
            Assert.Single(server.ReceivedOf<C2M_DropGuild>());
            // Leaving clears the held guild id to 0 and returns the player to the Social window.
            Assert.Equal(0, GData.PlayerParams.m_GuildInfo.lGid);
            Assert.NotNull(player.Find("SocialWnd/m_MyGuildBtn"));
            Assert.Null(player.Find("GuildMemberWnd"));
        }
    }

    [Theory]
    [InlineData(100, 2, "m_SetReserveLeaderBtn", "The reserve leader is set.", 100)]
    [InlineData(100, -1, "m_RecallReserveLeaderBtn", "The reserve leader is recalled.", 100)]
    [InlineData(100, 1, "m_ResetLeaderBtn", "The lead is handed over.", 0)]
    [InlineData(0, -1, "m_UsurpBtn", "You took the lead of the guild.", 100)]
    public void TheLeaderChangesSendTheirRequestAndTakeTheNewRanks(int myType, int row, string button, string note, int newType)
    {
        using (ReplyServer server = SampleServer("C2M_EnterGuild", EnterGuildWith(g => { }, me => me["cType"] = myType)))
        {
            UnityPlayer player = InGuild(server);
            Click(player, "m_GuildMemberBtn");
            Assert.True(RunUntil(player, () => player.Find("m_NameLabels[2]") != null, 300));
            // A leader (cType 100) gets no usurp button, and other members get no hand-over
            // button.
            Assert.Null(player.Find(myType == 100 ? "m_UsurpBtn" : "m_ResetLeaderBtn"));
            // A row of -1 means no member is picked, as for recall and usurp.
            if (row >= 0)
                Click(player, "m_NameLabels[" + row + "]");
            Click(player, button);
            Assert.Equal(note, Alert(player));
            Assert.Equal(newType, GData.PlayerParams.m_GuildMyInfo.cType);
            long[] targets = button == "m_SetReserveLeaderBtn" ? server.ReceivedOf<C2M_SetReserveLeader>().Select(m => m.lAid).ToArray()
                : button == "m_ResetLeaderBtn" ? server.ReceivedOf<C2M_ResetLeader>().Select(m => m.lAid).ToArray() : new long[0];
            // Member rows carry account ids from 1001 upward, so row 2 targets 1003. Recall and
            // usurp send no target id, so their list is empty.
            Assert.Equal(row >= 0 ? new[] { 1001L + row } : new long[0], targets);
        }
    }

    [Fact]
    public void TakingTheLeadFromALeaderNotLongAwayIsRefused()
    {
        // Usurp result 4 is expected to give the seven-day alert.
        using (ReplyServer server = ServerWith(("C2M_EnterGuild", r => r[0]["guildMyInfo"]["cType"] = 0), ("C2M_DoUsurpTheThrone", r => r[0]["result"] = 4)))
        {
            UnityPlayer player = InGuild(server);
            Click(player, "m_GuildMemberBtn");
            Click(player, "m_UsurpBtn");
            Assert.Equal("The leader must be away for 7 days first.", Alert(player));
            // The refusal leaves the player's rank unchanged.
            Assert.Equal(0, GData.PlayerParams.m_GuildMyInfo.cType);
        }
    }

    [Theory]
    [InlineData("C2M_EnterGuild", "M2C_EnterGuild", "aResult", 1, "", "You could not enter the guild.", "SocialWnd")]
    [InlineData("C2M_DropGuild", "M2C_DropGuild", "aResult", 2, "m_GuildMemberBtn m_DropGuildBtn", "The guild request failed.", "GuildMemberWnd")]
    [InlineData("C2M_SendGuildMsg", "net_prt_send_message", "aResult", 4, "m_GuildMessageBtn m_SendBtn", "The guild request failed.", "GuildMessageWnd")]
    public void ARefusedGuildRequestOnlyNotes(string request, string reply, string field, int result, string clicks, string note, string window)
    {
        // The request's replies are swapped for one reply with the given ID and a failing result.
        using (ReplyServer server = SampleServer(request, "[{\"ID\": \"" + reply + "\", \"" + field + "\": " + result + "}]"))
        {
            UnityPlayer player = Social(server);
            Click(player, "m_MyGuildBtn");
            foreach (string name in clicks.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                // Text is typed first because sending needs a message in the input.
                if (name == "m_SendBtn")
                    player.Execute("type m_MsgInput Hello");
                Click(player, name);
            }
            Assert.Equal(note, Alert(player));
            Assert.NotNull(player.Find(window));
            Assert.NotEqual(0, GData.PlayerParams.m_GuildInfo.lGid);
        }
    }

    [Fact]
    public void GuildChatShowsTheMessagesFetchesOlderOnesAndSendsANewOne()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = InGuild(server);
            Click(player, "m_GuildMessageBtn");
            // The wait is for a non-empty label, since the chat window opens before its messages
            // arrive.
            Assert.True(RunUntil(player, () => player.Find("m_MsgLabel") != null && Label(player, "m_MsgLabel") != "", 300));
            Assert.Equal("Yunchang: Blades are sharp.\nZilong: Ready at nine.", Label(player, "m_MsgLabel"));

            Click(player, "m_MoreMsgBtn");
            Assert.True(RunUntil(player, () => player.Find("m_MoreMsgBtn") == null, 300));
            Assert.StartsWith("Xuande: Welcome, brothers.\n", Label(player, "m_MsgLabel"));
            // The first older-message request sends lTime 0 and the second sends 200. After that
            // the button is removed and older text is shown first.
            Assert.Equal(new long[] { 0, 200 }, server.ReceivedOf<C2M_GetOldGuildMsg>().Select(m => m.lTime));

            player.Execute("type m_MsgInput On my way.");
            Click(player, "m_SendBtn");
            Assert.True(RunUntil(player, () => Label(player, "m_MsgLabel").EndsWith("\nXuande: On my way."), 300));
            Assert.Equal("On my way.", server.ReceivedOf<C2M_SendGuildMsg>().Single().pMessage);
            // The input is emptied once the message is sent.
            Assert.Equal("", player.Find("m_MsgInput").GetComponent<UIInput>().text);
        }
    }

    [Fact]
    public void TheMoneyTreeOpensWhenTheServerAllowsAndPlayingItShowsTheNewMoney()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = InGuild(server);
            Click(player, "m_GuildMoneyTreeBtn");
            Assert.True(RunUntil(player, () => player.Find("GuildMoneyTreeWnd/m_PlayBtn") != null, 300));
            // The money tree window opens only after the enable request is answered.
            Assert.Single(server.ReceivedOf<C2M_EnablePlayMoneyTree>());
            Assert.Equal("52000", Label(player, "m_MoneyLabel"));

            Click(player, "m_PlayBtn");
            Assert.True(RunUntil(player, () => Label(player, "m_MoneyLabel") == "54500", 300));
            Assert.Single(server.ReceivedOf<C2M_PlayMoneyTree>());
            // Playing updates both the window's label and the player's held money.
            Assert.Equal(54500, GData.PlayerParams.m_SelfData.nMoney);
        }
    }

    [Fact]
    public void ARefusedMoneyTreeStaysClosed()
    {
        using (ReplyServer server = SampleServer("C2M_EnablePlayMoneyTree", "[{\"ID\": \"M2C_EnablePlayMoneyTree\", \"aResult\": 1}]"))
        {
            UnityPlayer player = InGuild(server);
            Click(player, "m_GuildMoneyTreeBtn");
            Assert.Equal("The guild request failed.", Alert(player));
            Assert.Null(player.Find("GuildMoneyTreeWnd"));
        }
    }

    [Fact]
    public void TheWorkshopShowsTheGuildsTechsAndTheCommissionPaysTheMoney()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = InGuild(server);
            Click(player, "m_GetRewardBtn");
            // The commission pays straight into the money shown on the main screen.
            Assert.True(RunUntil(player, () => Label(player, "MainScreen/m_Money") == "55000", 300));
            Assert.Single(server.ReceivedOf<C2M_GetGuildCommission>());

            Click(player, "m_GuildWorkShopBtn");
            Assert.True(RunUntil(player, () => player.Find("GuildWorkShopWnd/m_TechLabels[1]") != null, 300));
            Assert.Equal(("Drills", "Forge"), (Label(player, "m_TechLabels[0]"), Label(player, "m_TechLabels[1]")));
            // The tech data request is sent with result set to 1.
            Assert.Equal(1, server.ReceivedOf<C2M_GetGuildTechDBData>().Single().result);
        }
    }

    /// <summary>From the guild window to a guild stage's team, with the first hero picked.</summary>
    static void MissionTeam(UnityPlayer player)
    {
        Click(player, "m_GuildMissionBtn");
        Click(player, "GuildMissionWnd/m_SnakeHeadBtns[0]");
        // The first seal's stage and its seal points are shown before a difficulty is chosen.
        Assert.Equal(("Snake Den", "70/100"), (Label(player, "m_MapStatusTitle"), Label(player, "m_SnakeSealPoint")));
        Click(player, "m_SelectDifficultBtns[0]");
        Assert.Equal("Snake Den(Easy)", Label(player, "m_EditTeamMapTitle"));
        Click(player, "m_EditTeamObjs[0]");
        Click(player, "m_HeroBallBtn");
        // Picking a hero closes the selector, which the wait confirms before the next click.
        Assert.True(RunUntil(player, () => player.Find("AlertHeroSelectWnd") == null, 300));
    }

    /// <summary>Sets the days on which the first guild stage's three difficulties are open.</summary>
    static void SnakeDenWeek(uint week)
    {
        // The stage's three difficulty maps, 9001 to 9003, carry their weekday setting separately,
        // so all of them are set.
        foreach (uint id in new uint[] { 9001, 9002, 9003 })
            _MAPDATA_.GetData(id).uGuildWeek = week;
    }

    [Fact]
    public void AGuildMissionStartsItsBattleWithTheTeamPicked()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = InGuild(server);
            SnakeDenWeek(0); // a day the stage is closed
            MissionTeam(player);
            Click(player, "m_BattleStartBtn");
            // With no open day the client refuses before sending, and the alert must be closed
            // before the start button is pressed again.
            Assert.Equal("This stage is not open today.", Alert(player));
            Assert.Empty(server.ReceivedOf<C2M_GuildCreateBattle>());
            Click(player, "AlertWnd/m_OK");
            SnakeDenWeek(127);
            Click(player, "m_BattleStartBtn");
            Assert.True(RunUntil(player, () => MainScreen.self.m_BattleWnd != null, 300));
            C2M_GuildCreateBattle sent = server.ReceivedOf<C2M_GuildCreateBattle>().Single();
            // The battle request names the Easy map, 9001, and the first hero picked, 501.
            Assert.Equal((9001u, 501L), (sent.uMapID, sent.lHeroIDs[0]));
        }
    }

    [Theory]
    [InlineData(2, true)]
    [InlineData(0, false)]
    public void WithNoAttemptsLeftAChallengeTokenBuysOneMore(uint tokens, bool bought)
    {
        Action<JArray> noAttempts = r => r[0]["guildMyInfo"]["iGuildBattleCount"] = 0;
        // Sets the count of item 1019 in the log-in bag, which the test treats as the challenge
        // token.
        Action<JArray> bag = r => r.First(m => (string)m["ID"] == "M2C_LoadMainWndData")["ItemDatas"]
            .First(i => (uint)i["uXID"] == 1019)["uNum"] = tokens;
        // The empty change leaves the item-reload reply as it is in the file.
        using (ReplyServer server = ServerWith(("C2M_EnterGuild", noAttempts), ("C2M_LoadMainWndData", bag), ("C2M_ReloadItemData", r => { })))
        {
            UnityPlayer player = InGuild(server);
            MissionTeam(player);
            Click(player, "m_BattleStartBtn");
            Assert.True(RunUntil(player, () => player.Find("AlertYesNo/m_Yes") != null, 300));
            Assert.Equal("No attempts left. Use a Challenge Token for one more?", Label(player, "AlertYesNo/m_Text"));
            Click(player, "AlertYesNo/m_Yes");
            if (!bought)
            {
                Assert.Equal("You hold no item for that.", Alert(player));
                Assert.Empty(server.ReceivedOf<C2M_AddGuildBattleCount>());
                return;
            }
            Assert.True(RunUntil(player, () => server.ReceivedOf<C2M_GuildCreateBattle>().Count == 1, 300));
            Assert.Single(server.ReceivedOf<C2M_AddGuildBattleCount>());
            // Buying one attempt sets the held count to 1, and the battle is created afterwards.
            Assert.Equal(1, GData.PlayerParams.m_GuildMyInfo.iGuildBattleCount);
        }
    }

    [Fact]
    public void InTIATeamHoldingOneHeroTwiceIsRefused()
    {
        // Adds hero 506 with the same uXID, 10001, as a hero already held, so the team can hold
        // that hero twice.
        Action<JArray> twin = r => ((JArray)r.First(m => (string)m["ID"] == "M2C_LoadMainWndData")["HeroDats"])
            .Add(JObject.Parse("{\"lUniqID\": 506, \"nLevel\": 30, \"lAccID\": 1001, \"uXID\": 10001}"));
        using (ReplyServer server = ServerWith(("C2M_LoadMainWndData", twin)))
        {
            // The same-hero check is tested with the TI country.
            UnityPlayer player = InGuild(server, "TI");
            MissionTeam(player);
            Click(player, "m_EditTeamObjs[1]");
            Click(player, "m_HeroBallBtn#4");
            Assert.True(RunUntil(player, () => player.Find("AlertHeroSelectWnd") == null, 300));
            Click(player, "m_BattleStartBtn");
            Assert.Equal("The team holds the same hero twice.", Alert(player));
            Assert.Empty(server.ReceivedOf<C2M_GuildCreateBattle>());
        }
    }

    [Fact]
    public void GuildMissionsOpenAtGuildLevelFive()
    {
        // A guild level of 4 is below the level of 5 that the alert names.
        using (ReplyServer server = SampleServer("C2M_EnterGuild", EnterGuildWith(g => g["cLevel"] = 4)))
        {
            UnityPlayer player = InGuild(server);
            Click(player, "m_GuildMissionBtn");
            Assert.Equal("Guild missions open at guild level 5.", Alert(player));
            Assert.Null(player.Find("GuildMissionWnd"));
        }
    }

    [Fact]
    public void WithTheSwitchOffTheGreyMissionButtonOnlyAlerts()
    {
        // Clears only the guild-mission bit of the switch flags and keeps the other bits as they
        // are.
        Action<JArray> off = r => { JToken m = r.First(x => (string)x["ID"] == "M2C_SNSwitch"); m["lSwitchFlag"] = (long)m["lSwitchFlag"] & ~(long)A2M_SNSwitch.SYSTEM_SWITCH_FLAG.SSF_GUILD_MISSION; };
        // Both replies carry M2C_SNSwitch, so both are edited, which keeps either one from turning
        // the switch back on.
        using (ReplyServer server = ServerWith(("C2M_LoadMainWndData", off), ("C2M_GetPvPAndPvEData", off)))
        {
            UnityPlayer player = InGuild(server);
            // With the switch off the mission button is grey, and clicking it gives an alert
            // instead of opening the window.
            Assert.Equal(Color.gray, player.Find("m_MissionBtnSprite").GetComponent<UISprite>().color);
            Click(player, "m_GuildMissionBtn");
            Assert.Equal("Guild missions are closed now.", Alert(player));
            Assert.Null(player.Find("GuildMissionWnd"));
        }
    }

    [Fact]
    public void TheMainScreensMissionShortcutOpensTheGuildMissionsTheirRulesAndStages()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = AtMainScreen(server);
            // The shortcut is a method on the top menu, called directly by name.
            Click(player, "m_TopMenu", "OpenGuildMission_ShortCut");
            Assert.True(RunUntil(player, () => player.Find("GuildMissionWnd/m_BattleTime") != null, 300));
            // The window title and the count of interactions left come from the sample data.
            Assert.Equal(("Guild Missions", "Interactions left: 3"), (Label(player, "MainScreen/m_WndTitle"), Label(player, "m_BattleTime")));

            Click(player, "m_GuildMissionRuleBtn");
            Assert.Equal("Guild missions", Label(player, "RuleObj/m_Title"));
            Click(player, "RuleObj/m_ConfirmBtn");
            // Confirming closes the rule window before a seal is clicked.
            Assert.True(RunUntil(player, () => player.Find("RuleObj") == null, 300));

            // The eighth seal's stage, untouched yet.
            Click(player, "m_SnakeHeadBtns[7]");
            // The third cost label shows the stamina cost of the stage.
            Assert.Equal(("Death Tomb", "100/100", "Stamina 20"), (Label(player, "m_MapStatusTitle"), Label(player, "m_SnakeSealPoint"), Label(player, "m_SnakeSealCosts[2]")));
        }
    }
}

/*
 * Drives the game client through a player object against a local reply server, covering three map
 * points: 99997 opens the PvP arena, 99996 opens the point-collection tower and 99994 opens the
 * PvE expedition. Helpers build the route in: log in, open the map, click the point and wait for
 * its window. The tower helper also fills team slots. Servers serve either the sample replies or a
 * copy in which chosen requests get rewritten replies, usually a result of 1, to provoke refusals.
 * Each test clicks through a flow, then checks labels, alert texts, player data and how many of
 * each request the server received.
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

/// <summary>The arena jobs from the map: PvP arena, point collection and PvE.</summary>
[Collection("GameData")]
public class ArenaJobTests
{
    /// <summary>
    /// Only the first space-separated word of name is waited for, so "m_TopMenu
    /// OpenPVPWnd_ShortCut" waits on m_TopMenu while the whole string goes to the click command. A
    /// failed wait reports the name with player.Show() appended. The two frames after the click let
    /// its handlers run before the caller's next step.
    /// </summary>
    static void Click(UnityPlayer player, string name, int maxFrames = 100)
    {
        Assert.True(RunUntil(player, () => player.Find(name.Split(' ')[0]) != null, maxFrames), name + player.Show());
        player.Execute("click " + name);
        player.Frames(2);
    }

    /// <summary>The main window and its first announcement open after log-in and close the window
    /// open before them, so the click is given again until its window stays.</summary>
    static void Opened(UnityPlayer player, string click, string shown)
    {
        // The first check waits zero frames, so a window that is already up takes no click. Later
        // checks wait 60 frames after each click, and at most four clicks are given. The assert
        // below then waits up to 100 more frames.
        for (int i = 0; i < 4 && !RunUntil(player, () => player.Find(shown) != null, i == 0 ? 0 : 60); i++)
            Click(player, click);
        Assert.True(RunUntil(player, () => player.Find(shown) != null, 100), shown + player.Show());
    }

    /// <summary>
    /// The map is always reached through m_MainMenu[1] before the point is clicked, and `shown` is
    /// the path whose presence proves the point's window opened.
    /// </summary>
    static UnityPlayer AtMapPoint(ReplyServer server, string point, string shown)
    {
        UnityPlayer player = LoggedIn(server);
        Opened(player, "m_MainMenu[1]", "MapWnd_MK2");
        Opened(player, "m_MapPointArea/" + point, shown);
        return player;
    }

    static UnityPlayer InArena(ReplyServer server)
    {
        UnityPlayer player = AtMapPoint(server, "99997", "PvPWnd");
        // Requires the third defender name label to exist and be non-empty, so callers read
        // filled-in opponents rather than blank labels.
        Assert.True(RunUntil(player, () => player.Find("PvPWnd/m_DefendersNameLabel[2]") != null && Label(player, "PvPWnd/m_DefendersNameLabel[2]") != "", 100));
        return player;
    }

    static UnityPlayer AtTower(ReplyServer server, int heroes)
    {
        // With heroes = 4 the team is full, which the opponent search needs; with 0 the team is
        // left as the prefs hold it.
        UnityPlayer player = AtMapPoint(server, "99996", "PointCollectionWnd");
        Assert.True(RunUntil(player, () => player.Find("PointCollectionWnd/m_TotlePointLabel") != null, 100));
        for (int i = 0; i < heroes; i++)
        {
            // Slot i is clicked and then the hero ball addressed as m_HeroBallBtn#i, so slot i
            // receives ball i.
            Click(player, "PointCollectionWnd/m_EditTemObjs[" + i + "]");
            Click(player, "m_HeroBallBtn#" + i);
        }
        return player;
    }

    static string AlertText(UnityPlayer player)
    {
        // Waits for the alert because the refusal may come after a server reply rather than on the
        // same frame.
        Assert.True(RunUntil(player, () => player.Find("AlertWnd/m_Text") != null, 100));
        return Label(player, "AlertWnd/m_Text");
    }

    static JArray SampleReplies(string request)
    {
        // The file is read afresh on each call, so the returned array can be edited without
        // affecting other tests. It is a JSON object keyed by request name, each value an array of
        // replies.
        return (JArray)JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sample-replies.json")))[request];
    }

    /// <summary>The sample's replies to one request, with the value at each path set in each reply that has it.</summary>
    static string SampleWith(string request, string path, int value, string path2 = null, int value2 = 0)
    {
        JArray replies = SampleReplies(request);
        foreach (JToken reply in replies)
        {
            // SelectToken returns null for an absent path and ?. then skips that reply, so replies
            // without the path pass through unchanged. For example, SampleWith("C2M_SetPvPTeam",
            // "result", 1) sets result to 1 wherever it occurs.
            reply.SelectToken(path)?.Replace(value);
            if (path2 != null)
                reply.SelectToken(path2)?.Replace(value2);
        }
        // Returned as text because SampleServerWith takes its swaps as strings and parses them
        // again.
        return replies.ToString();
    }

    /// <summary>The teams a run's earlier tests left in the player's prefs.</summary>
    static void ForgetTeams()
    {
        for (int i = 0; i < 4; i++)
        {
            // Arena teams are keyed PvPAct1 to PvPAct4 and tower teams PointCollection0 to
            // PointCollection3, hence the i + 1 on the first key only.
            PlayerPrefs.SetString("PvPAct" + (i + 1), string.Empty);
            PlayerPrefs.SetString("PointCollection" + i, string.Empty);
        }
    }

    static void Run(UnityPlayer player, string commands)
    {
        // Commands are split on ';' without trimming, so none may have spaces around the
        // separator. "click X" goes through Click, which waits for X, and anything else goes
        // straight to Execute. Five more frames follow each command.
        foreach (string command in commands.Split(';'))
        {
            if (command.StartsWith("click "))
                Click(player, command.Substring(6));
            else
                player.Execute(command);
            player.Frames(5);
        }
    }

    /// <summary>The sample server with the replies to these requests swapped ("request", "replies", ...).</summary>
    static ReplyServer SampleServerWith(params string[] swaps)
    {
        JObject all = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sample-replies.json")));
        // Pairs are read two at a time, so swaps must have an even length. Each replies string
        // replaces the whole array for its request, and requests not named keep the sample's
        // replies.
        for (int i = 0; i < swaps.Length; i += 2)
            all[swaps[i]] = JArray.Parse(swaps[i + 1]);
        ReplyServer server = new ReplyServer(all, GameServer.Program.ShippedPort());
        // The server is started before it is returned, and each test disposes of it through its
        // using block.
        server.Start();
        return server;
    }

    static void Refused(UnityPlayer player, string commands, string note)
    {
        Run(player, commands);
        Assert.Equal(note, AlertText(player));
        // Dismissing the alert with OK lets the next command act on the window underneath.
        Click(player, "AlertWnd/m_OK");
    }

    [Fact]
    public void TheArenaShowsOpponentsBuysAnAttemptAndStartsABattle()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = InArena(server);
            // The four labels are compared as one tuple, so a failure shows all of them together.
            Assert.Equal(("Arena", "Rank: 120", "300", "Interactions left: 0"), (Label(player, "MainScreen/m_WndTitle"), Label(player, "PvPWnd/m_MyPvPRankLabel"), Label(player, "PvPWnd/m_PvPBonusPointLabel"), Label(player, "PvPWnd/m_SurplusCountLabel")));
            Click(player, "m_ChangeDefenderBtn");
            Assert.Single(server.ReceivedOf<C2M_GetPvPBattleData>());
            // The names are sorted, so the check does not depend on which slot each opponent lands
            // in.
            Assert.Equal(new[] { "Benchu", "Mengde", "Zhongmou" }, new[] { 0, 1, 2 }.Select(i => Label(player, "m_DefendersNameLabel[" + i + "]")).OrderBy(n => n));
            Click(player, "m_BattleStart[0]");
            Assert.Equal("Buy an attempt for 20 points? (3 left)", Label(player, "AlertYesNo/m_Text"));
            Click(player, "m_Yes");
            Assert.True(RunUntil(player, () => Label(player, "PvPWnd/m_SurplusCountLabel") == "Interactions left: 1", 100));
            // 80 is the sample's 100 points less the 20 the prompt named. The 100 is the balance
            // the tower test further down expects when nothing has been bought.
            Assert.Equal(80, GData.PlayerParams.GetPoints());
            Click(player, "m_BattleStart[0]");
            Click(player, "m_EditTemObjs[0]");
            Click(player, "m_HeroBallBtn");
            Click(player, "m_PvPBattleStartBtn");
            Assert.True(RunUntil(player, () => MainScreen.self.m_BattleWnd != null, 200));
            // Assert.Single both checks that exactly one start request arrived and returns it for
            // the field checks.
            C2M_StartPvPBattle start = Assert.Single(server.ReceivedOf<C2M_StartPvPBattle>());
            Assert.Equal(501, Assert.Single(start.playerHeroData).lUniqID);
            Assert.Contains(start.defenderPvPData.sNameString, new[] { "Mengde", "Zhongmou", "Benchu" });
        }
    }

    [Fact]
    public void TheArenaSavesTheTeamTakesTheRewardAndShowsRankingShopAndReviews()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = InArena(server);
            Click(player, "m_PvPEditBtn");
            Click(player, "m_EditTemObjs[1]");
            Click(player, "m_HeroBallBtn#1");
            player.Execute("key Escape");
            // The local team reaches three heroes, while the request checked next carries exactly
            // one hero record: 502, whose PVP_TEAM flag bits equal _BATTLE_POS1_2_.
            Assert.True(RunUntil(player, () => GData.PlayerParams.m_MyPvPBattleData.cHeroDatas.Length == 3, 100));
            DB_HERO_DATA saved = Assert.Single(Assert.Single(server.ReceivedOf<C2M_SetPvPTeam>()).playerPvPData.cHeroDatas);
            Assert.Equal((502L, MyDefine._BATTLE_POS1_2_), (saved.lUniqID, saved.uFlag & (uint)DB_HERO_DATA.FLAG.PVP_TEAM));
            Click(player, "m_GetRewardBtn");
            Assert.Equal("Take the reward 2500/10000?", Label(player, "AlertYesNo/m_Text"));
            Click(player, "m_Yes");
            // Taking the reward is confirmed through the money label rather than a request count.
            Assert.True(RunUntil(player, () => Label(player, "MainScreen/m_Money") == "54500", 100));
            Click(player, "m_RankingBoardBtn");
            // The null check comes first because Label is read only once the slot exists.
            Assert.True(RunUntil(player, () => player.Find("RankingBoardWnd/m_TopThreeObjs[0]/m_NameLabel") != null && Label(player, "RankingBoardWnd/m_TopThreeObjs[0]/m_NameLabel") == "Mengde", 100));
            Assert.Equal("Rank: 120", Label(player, "RankingBoardWnd/m_MyRankLabel"));
            player.Execute("key Escape");
            Assert.True(RunUntil(player, () => player.Find("RankingBoardWnd") == null, 100));
            Click(player, "m_GetBonusBtn");
            // Waits on the full path under the shop area, then reads the label through a shorter
            // path.
            Assert.True(RunUntil(player, () => player.Find("PvPWnd/m_PvPShopArea/PvPShopWnd/ShopObj/m_ItemName") != null, 100));
            Assert.Equal("Rank-up Scroll", Label(player, "PvPShopWnd/ShopObj/m_ItemName"));
            player.Execute("key Escape");
            Click(player, "m_BattleReveiwBtn");
            Assert.True(RunUntil(player, () => player.Find("m_ShowReviewBtn#1") != null, 100));
            Assert.Equal("Battle reviews", Label(player, "MainScreen/m_WndTitle"));
            Click(player, "m_ShowReviewBtn");
            Assert.True(RunUntil(player, () => MainScreen.self.m_BattleWnd != null, 200));
            Assert.Single(server.ReceivedOf<C2M_SelectPvPReview>());
        }
    }

    [Fact]
    public void TheTowerShowsPointsAndStaminaFindsOpponentsAndStartsABattle()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = AtTower(server, 4);
            Assert.Equal("250", Label(player, "PointCollectionWnd/m_TotlePointLabel"));
            // Only the hours and minutes are pinned, leaving the seconds free.
            Assert.StartsWith("00:59:", Label(player, "PointCollectionWnd/m_APTimeLabel"));
            // The sample player's tech 1 (Drills) adds 5% HP to every hero.
            Assert.Equal("Team strength: 3103", Label(player, "PointCollectionWnd/m_StrengthLabel"));
            Click(player, "m_GetDefBtn");
            Assert.True(RunUntil(player, () => player.Find("m_DefStrengthLabel[2]") != null, 100));
            // The opponent search sends the IDs of the four heroes put into the slots, in this
            // order.
            Assert.Equal(new long[] { 501, 502, 503, 505 }, Assert.Single(server.ReceivedOf<C2M_GetPointCollectionDef>()).lHeroIDs);
            Assert.Equal(("3 wins in a row", "Lv.180", "Lv.18"), (Label(player, "m_WinCountLabel"), Label(player, "m_DefStrengthLabel[2]"), Label(player, "m_ShowDefenderLvLabel[8]")));
            // A defender's face is moved by its group's offset and keeps its size.
            Assert.Equal(1f, player.Find("m_ShowDefenderHeroFace[8]").transform.localScale.x);
            Click(player, "m_DefBtn[1]");
            Click(player, "m_StartBattleBtn");
            Assert.True(RunUntil(player, () => MainScreen.self.m_BattleWnd != null, 200));
            // selete_id 1 matches the m_DefBtn[1] that was clicked.
            Assert.Equal(1, Assert.Single(server.ReceivedOf<C2M_PointCollectionCreateBattle>()).selete_id);
        }
    }

    [Fact]
    public void TheTowerBuysStaminaShowsTheRankingAndGivesATierReward()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = AtTower(server, 0);
            Click(player, "m_GetAPBtn");
            Assert.Equal("Buy stamina with Points*10?", Label(player, "AlertYesNo/m_Text"));
            Click(player, "m_Yes");
            Assert.True(RunUntil(player, () => Label(player, "m_APTimeLabel") == "00:00:00", 100));
            // The prompt names Points*10, and the balance goes from 100 to 90.
            Assert.Equal(90, GData.PlayerParams.GetPoints());
            Click(player, "m_RankingBtn");
            Assert.True(RunUntil(player, () => player.Find("m_MyRankLabel") != null && Label(player, "m_MyRankLabel") == "Your rank: 3", 100));
            Click(player, "m_BonusBtn");
            Click(player, "m_PointCollectionItemGrid/ActivityBonusItem");
            Assert.Equal("You got Red Whetstone.", AlertText(player));
            // want_id 0 is the tier item that was clicked, and the collected flag reads 1
            // afterwards.
            Assert.Equal(0, Assert.Single(server.ReceivedOf<C2M_GetPointCollectionAccItem>()).want_id);
            Assert.Equal(1u, GData.PlayerParams.m_MyPointCollectionData.uGetFlag);
        }
    }

    [Fact]
    public void ThePvEPointOpensTheExpeditionThatHiresResetsAndFightsWithoutTheFallen()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = AtMapPoint(server, "99994", "PvEWnd/m_PvEPointLabel");
            // Opening the point sends exactly one PvE data request.
            Assert.Single(server.ReceivedOf<C2M_PvEData>());
            Assert.Equal("90", Label(player, "PvEWnd/m_PvEPointLabel"));
            Click(player, "m_HireBtn");
            Assert.True(RunUntil(player, () => player.Find("m_InviteBtn") != null, 100));
            Assert.Equal(("Zilong", "Hanshou"), (Label(player, "m_GuildMemberName#0"), Label(player, "m_GuildMemberName#1")));
            Assert.Equal(("Lv.15", "Lv.13"), (Label(player, "PvEGuildObj#0/m_HeroLv"), Label(player, "PvEGuildObj#1/m_HeroLv")));
            Click(player, "m_InviteBtn");
            Assert.True(RunUntil(player, () => player.Find("m_PvEMainWnd") != null, 100));
            Assert.Equal(1002, Assert.Single(server.ReceivedOf<C2M_PvEEmploymentFriend>()).lAid);
            Click(player, "m_ResetBtn");
            Assert.True(RunUntil(player, () => GData.PlayerParams.GetPoints() == 80, 100));
            Click(player, "m_EditTeamBtn");
            // The third hero's HP label reads 0, which the battle request below leaves out.
            Assert.Equal(("2184/2184", "900/1964", "0/1770"), (Label(player, "m_HeroHp#0"), Label(player, "m_HeroHp#1"), Label(player, "m_HeroHp#2")));
            Click(player, "m_HeroBallBtn#0");
            Click(player, "m_HeroBallBtn#2");
            Click(player, "m_HeroBallBtn#1");
            Click(player, "m_BattleBtn");
            Assert.True(RunUntil(player, () => MainScreen.self.m_BattleWnd != null, 200));
            // All three hero balls were clicked, yet only two IDs are sent, matching the heroes
            // whose HP labels are above 0.
            Assert.Equal(new long[] { 501, 502 }, Assert.Single(server.ReceivedOf<C2M_PvECreateBattle>()).lHeroIDs);
        }
    }

    [Fact]
    public void TheMainScreensButtonMessagesOpenTheArenaItsReviewsAndTheExpedition()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = LoggedIn(server);
            // Each shortcut is clicked on m_TopMenu with a message name, and Opened repeats the
            // click until the target path stays.
            Opened(player, "m_TopMenu OpenPVPWnd_ShortCut", "PvPWnd/m_DefendersNameLabel[2]");
            // The arena opened by its own shortcut shows no review buttons.
            Assert.Null(player.Find("m_ShowReviewBtn"));
            Opened(player, "m_TopMenu OpenPVPReviewWnd_ShortCut", "PvPWnd/m_PvPReviewGrid/m_ShowReviewBtn");
            Opened(player, "m_TopMenu OpenPvEWnd", "PvEWnd/m_PvEPointLabel");
            // Opening the expedition leaves no arena window behind.
            Assert.Null(player.Find("PvPWnd"));
        }
    }

    [Fact]
    public void TheArenaRefusesAnEmptyTeamToSaveOrToFightAndShowsTheServersRefusals()
    {
        // Clearing the saved teams makes the arena team start empty, which the first refusal
        // needs.
        ForgetTeams();
        using (ReplyServer server = SampleServerWith(
            "C2M_SetPvPTeam", SampleWith("C2M_SetPvPTeam", "result", 1),
            "C2M_GetPvPReward", SampleWith("C2M_GetPvPReward", "result", 1)))
        {
            UnityPlayer player = InArena(server);
            // The refusal also unwinds the back stack past the arena, to the map.
            Refused(player, "click m_PvPEditBtn;key Escape", "Put at least one hero in the team.");
            Assert.Null(player.Find("PvPWnd"));
            // The point is opened again because the refusal left the player on the map.
            Opened(player, "m_MapPointArea/99997", "PvPWnd/m_BattleStart[0]");
            // An attempt is bought first, so the fight button reaches the empty-team check instead
            // of the purchase prompt.
            Run(player, "click m_BattleStart[0];click m_Yes");
            Assert.True(RunUntil(player, () => Label(player, "PvPWnd/m_SurplusCountLabel") == "Interactions left: 1", 100));
            Refused(player, "click m_BattleStart[0];click m_PvPBattleStartBtn", "Pick at least one hero to fight.");
            Assert.Empty(server.ReceivedOf<C2M_StartPvPBattle>());
            // The team is now valid, so the client sends it and shows the server's result 1 as a
            // general failure.
            Refused(player, "click m_PvPEditBtn;click m_EditTemObjs[0];click m_HeroBallBtn#0;key Escape", "The request failed.");
            Refused(player, "click m_GetRewardBtn;click m_Yes", "No reward to take.");
            Assert.Single(server.ReceivedOf<C2M_SetPvPTeam>());
            Assert.Single(server.ReceivedOf<C2M_GetPvPReward>());
            // The refused reward leaves the reward at 2500, and each request was sent exactly
            // once.
            Assert.Equal(2500, GData.PlayerParams.m_MyPvPBattleData.iPvPReward);
        }
    }

    [Fact]
    public void AtLevel29TheMapHasNoPvEPointAndTheArenaRefusesAMissingRewardAndAttemptsNoneCanBuy()
    {
        // The role's level is set to 29, and the arena data gets no reward and no attempts to buy.
        using (ReplyServer server = SampleServerWith(
            "net_prt_role_list", SampleWith("net_prt_role_list", "Roles[0].nLevel", 29),
            "C2M_GetPvPBattleData", SampleWith("C2M_GetPvPBattleData", "playerPvPData.iPvPReward", 0, "playerPvPData.iCanBuy", 0)))
        {
            UnityPlayer player = InArena(server);
            Assert.Null(player.Find("m_MapPointArea/99994"));
            Refused(player, "click m_GetRewardBtn", "No reward to take.");
            Refused(player, "click m_BattleStart[0]", "No attempts left to buy today.");
            // Both refusals happen on the client, so neither request is sent.
            Assert.Empty(server.ReceivedOf<C2M_GetPvPReward>());
            Assert.Empty(server.ReceivedOf<C2M_BuyPvPBattleCount>());
        }
    }

    [Fact]
    public void InTheTIVersionTheArenaRefusesATeamWithTheSameHeroTwice()
    {
        // Hero 506 is added with uXID 10001 to the main-window reply, giving the team a duplicate
        // to pick.
        JArray main = SampleReplies("C2M_LoadMainWndData");
        ((JArray)main[0]["HeroDats"]).Add(JObject.Parse("{\"lUniqID\": 506, \"nLevel\": 11, \"lAccID\": 1001, \"uXID\": 10001, \"uWeapon\": 20001, \"uArmor\": 21001}"));
        ForgetTeams();
        using (ReplyServer server = SampleServer("C2M_LoadMainWndData", main.ToString()))
        {
            // The "TI" argument logs in as that version, where the duplicate check applies.
            UnityPlayer player = LoggedIn(server, "TI");
            Opened(player, "m_MainMenu[1]", "MapWnd_MK2");
            Opened(player, "m_MapPointArea/99997", "PvPWnd/m_PvPEditBtn");
            Run(player, "click m_PvPEditBtn;click m_EditTemObjs[0];click m_HeroBallBtn#0;click m_EditTemObjs[1];click m_HeroBallBtn#4");
            Refused(player, "key Escape", "The team has the same hero twice.");
            // The save is refused before any request and the edit area stays open.
            Assert.Empty(server.ReceivedOf<C2M_SetPvPTeam>());
            Assert.NotNull(player.Find("m_PvPEditTeamArea"));
        }
    }

    [Fact]
    public void WithTenPointsTheArenaOpensTheChargeScreenAndTheTowerSellsNoStamina()
    {
        // The player starts with 10 points, below the 20 an attempt costs.
        using (ReplyServer server = SampleServer("C2M_GetPvPAndPvEData", SampleWith("C2M_GetPvPAndPvEData", "iPoints", 10)))
        {
            UnityPlayer player = InArena(server);
            Run(player, "click m_BattleStart[0];click m_Yes");
            // Lacking points, confirming the purchase opens the charge window instead of sending a
            // request.
            Assert.True(RunUntil(player, () => player.Find("BuyPointWnd") != null, 100));
            Opened(player, "m_MainMenu[1]", "MapWnd_MK2");
            Opened(player, "m_MapPointArea/99996", "PointCollectionWnd");
            Refused(player, "click m_GetAPBtn;click m_Yes", "Not enough points.");
            Assert.Empty(server.ReceivedOf<C2M_BuyPvPBattleCount>());
            // Neither purchase request reaches the server.
            Assert.Empty(server.ReceivedOf<C2M_BuyPointCollectionAP>());
        }
    }

    [Fact]
    public void TheTowerRefusesASmallTeamNoOpponentAndAnUnreachedTier()
    {
        ForgetTeams();
        using (ReplyServer server = SampleServer())
        {
            // Three heroes leave the team one short for the opponent search.
            UnityPlayer player = AtTower(server, 3);
            Refused(player, "click m_BonusBtn;click m_ChangeBonusTypeWnd/ActivityBonusItem", "Not enough points for this reward.");
            // Escape closes the bonus list first, so the search button is reachable.
            Refused(player, "key Escape;click m_GetDefBtn", "Put four heroes in the team first.");
            // Adding a fourth hero clears the size check, so the next refusal comes from the
            // missing opponent.
            Run(player, "click PointCollectionWnd/m_EditTemObjs[3];click m_HeroBallBtn#3");
            Refused(player, "click m_GetDefBtn;click m_StartBattleBtn", "Pick an opponent first.");
            // The search is sent once, after the fourth hero; no reward or battle request is sent.
            Assert.Single(server.ReceivedOf<C2M_GetPointCollectionDef>());
            Assert.Empty(server.ReceivedOf<C2M_GetPointCollectionAccItem>());
            Assert.Empty(server.ReceivedOf<C2M_PointCollectionCreateBattle>());
        }
    }

    [Fact]
    public void TheTowerAndThePvEPointShowTheServersRefusals()
    {
        ForgetTeams();
        using (ReplyServer server = SampleServerWith(
            "C2M_PvEData", SampleWith("C2M_PvEData", "result", 1),
            "C2M_GetPointCollectionDef", SampleWith("C2M_GetPointCollectionDef", "result", 1),
            "C2M_BuyPointCollectionAP", SampleWith("C2M_BuyPointCollectionAP", "result", 1),
            "C2M_GetPointCollectionAccItem", SampleWith("C2M_GetPointCollectionAccItem", "result", 1)))
        {
            UnityPlayer player = AtTower(server, 4);
            Refused(player, "click m_GetDefBtn", "The request failed.");
            Refused(player, "click m_GetAPBtn;click m_Yes", "Not enough points.");
            Refused(player, "click m_BonusBtn;click m_PointCollectionItemGrid/ActivityBonusItem", "Not enough points for this reward.");
            // Refused replies change neither the points, still 100, nor the collected flag, still
            // 0.
            Assert.Equal((100, 0u), (GData.PlayerParams.GetPoints(), GData.PlayerParams.m_MyPointCollectionData.uGetFlag));
            Opened(player, "m_MainMenu[1]", "MapWnd_MK2");
            // The refused PvE data shows an alert in place of the expedition window.
            Opened(player, "m_MapPointArea/99994", "AlertWnd/m_Text");
            Assert.Equal("The request failed.", AlertText(player));
            Assert.Null(player.Find("PvEWnd"));
        }
    }
}

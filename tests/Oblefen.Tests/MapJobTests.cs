/*
 * Drives the game client's map, party and battle screens through a UnityPlayer logged in against a
 * ReplyServer. The server answers from the sample replies, and a test that needs another state
 * swaps one request's replies for edited JSON. The helpers build on each other: OnMap resets the
 * stored map page and sweep setting and opens the map, OnStages goes on to the Tiger Tower stage
 * list, and InParty taps stage 101 and takes a helper into the party window. Tests then click by
 * object path, read labels and sprites, and check the recorded requests and the state in
 * GData.PlayerParams and MainScreen.self. LoggedIn, Label, RunUntil and SampleServer come from
 * StartTests through the static using.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using GameServer;
using Player;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using Xunit;
using static StartTests;

/// <summary>The map, team and battle jobs as the player runs them from the main screen.</summary>
[Collection("GameData")]
public class MapJobTests
{
    static UnityPlayer OnMap(ReplyServer server, string country = "FY")
    {
        // PlayerPrefs keep values between tests, so the stored map page and the sweep toggle are
        // set back to 0 before log-in. Otherwise an earlier test could leave the map opening on
        // another page or in sweep mode.
        PlayerPrefs.SetInt("ESTSMapPointDataID", 0);
        PlayerPrefs.SetInt("Raids", 0);
        UnityPlayer player = LoggedIn(server, country);
        // The second main menu button opens the map.
        Click(player, "m_MainMenu[1]");
        Assert.True(RunUntil(player, () => player.Find("MapWnd_MK2") != null, 100));
        return player;
    }

    /// <summary>The map's Tiger Pass point, its tower area and the stage list.</summary>
    static UnityPlayer OnStages(ReplyServer server, string country = "FY")
    {
        UnityPlayer player = OnMap(server, country);
        // Point 99998 is Tiger Pass and area 99950 its tower area.
        Click(player, "m_MapPointArea/99998");
        Click(player, "m_MapAreaGrid/99950");
        Assert.True(RunUntil(player, () => player.Find("m_MapGrid/101") != null, 100));
        return player;
    }

    static UnityPlayer InParty(ReplyServer server)
    {
        UnityPlayer player = OnStages(server);
        Click(player, "m_MapGrid/101");
        Click(player, "m_InviteBtn");
        // The cost label reading 9/40 marks the party window as loaded with the sample team.
        Assert.True(RunUntil(player, () => Label(player, "PartyWnd/m_Cost") == "9/40", 100));
        return player;
    }

    /// <summary>
    /// Waits up to 100 frames for the object, then runs two frames before the click and five after,
    /// so the click's effects have begun when the next step looks.
    /// </summary>
    static void Click(UnityPlayer player, string name)
    {
        Assert.True(RunUntil(player, () => player.Find(name) != null, 100), name);
        player.Frames(2);
        player.Execute("click " + name);
        player.Frames(5);
    }

    /// <summary>The sample's replies to a request, to change one field.</summary>
    static JArray Sample(string request)
    {
        // Parses the whole sample file on each call and returns one request's reply array, for the
        // caller to edit and pass as JSON to SampleServer.
        return (JArray)JObject.Parse(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "sample-replies.json")))[request];
    }

    /// <summary>The text of the alert (one button or yes/no) that comes up.</summary>
    static string Alert(UnityPlayer player)
    {
        string[] alerts = { "AlertWnd/m_Text", "AlertYesNo/m_Text" };
        // Waits up to 60 frames for either kind of alert, then reads the first of the two paths
        // that exists, one-button before yes/no.
        Assert.True(RunUntil(player, () => alerts.Any(a => player.Find(a) != null), 60));
        return Label(player, alerts.First(a => player.Find(a) != null));
    }

    static string Sprite(UnityPlayer player, string name)
    {
        // Sprite names are how the tests check flags and buff icons, which have no label.
        return player.Find(name).GetComponent<UISprite>().spriteName;
    }

    /// <summary>
    /// Returns the role-list replies with one field of the first role in the first reply changed,
    /// e.g. Role("nAP", 7) for a role with 7 stamina.
    /// </summary>
    static JArray Role(string field, long value)
    {
        JArray roles = Sample("net_prt_role_list");
        roles[0]["Roles"][0][field] = value;
        return roles;
    }

    [Fact]
    public void TheMapShowsItsPointsAndAnAreaListsItsStagesWithStaminaAndLevel()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = OnMap(server);
            // Opening the map sends exactly one server-set load request.
            Assert.True(RunUntil(player, () => server.ReceivedOf<C2M_LoadServerSet>().Count == 1, 60));
            // Zhuo County, the main point, is shown only in the tutorial.
            Assert.Equal(new[] { "Tiger Pass", "Arena", "Tower", "Event Isle", "Expedition" },
                Enumerable.Range(99994, 5).Reverse().Select(n => Label(player, "m_MapPointArea/" + n + "/m_MapPointName")));
            // Tiger Pass through its copy on the main-map list.
            Click(player, "m_ChangeMapBtn");
            // The main-map list reuses point id 99998. The ids 99998 down to 99994 checked above
            // are Tiger Pass, Arena, Tower, Event Isle and Expedition.
            Click(player, "m_MainMapPointGrid/99998");
            Click(player, "m_MapAreaGrid/99950");
            Assert.True(RunUntil(player, () => player.Find("m_MapGrid/101") != null, 100));
            // Stage 101 costs 8 stamina and asks for hero level 10.
            Assert.Equal(("Tiger Tower", "Tower 1", "8", "Hero Lv.10"), (Label(player, "m_AreaName"), Label(player, "m_MapGrid/101/m_MapName"),
                Label(player, "m_MapGrid/101/m_APText"), Label(player, "m_MapGrid/101/m_ChText")));
            // Stage 102 carries the boss flag and shows poison as its first buff icon.
            Assert.Equal(("Tower 2", "isboss", "poison"), (Label(player, "m_MapGrid/102/m_MapName"), Sprite(player, "m_MapGrid/102/m_FlagBG"), Sprite(player, "m_MapGrid/102/m_BuffIcon[0]")));
            // With the sample's heroes, stage 101 shows no limit tip.
            Assert.Null(player.Find("m_MapGrid/101/m_LimitTip"));
            // No battle window exists before a stage is entered.
            Assert.Null(MainScreen.self.m_BattleWnd);
        }
    }

    [Theory]
    [InlineData("99997", "PvPWnd")]
    [InlineData("99996", "PointCollectionWnd")]
    [InlineData("99994", "PvEWnd")]
    public void ThePvPTowerAndPvEPointsHandOnToTheirWindows(string point, string window)
    {
        // The Arena, Tower and Expedition points open their own window under MainScreen, and the
        // map window closes.
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = OnMap(server);
            Click(player, "m_MapPointArea/" + point);
            Assert.True(RunUntil(player, () => player.Find("MainScreen/" + window) != null, 100), window);
            Assert.Null(player.Find("MapWnd_MK2"));
        }
    }

    [Fact]
    public void TheIslandLoadsItsAreasAndItsBannerLeadsToTheEventStages()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = OnMap(server);
            Click(player, "m_MapPointArea/99995");
            // The Event Isle waits for its banner 99979 to appear in the announce area.
            Assert.True(RunUntil(player, () => player.Find("m_AnnounceArea/99979") != null, 100));
            // The island sends one special-area load.
            Assert.Single(server.ReceivedOf<C2M_LoadSPArea>());
            // The island's area list names area 99998 Yellow Turbans.
            Assert.Equal("Yellow Turbans", Label(player, "m_MapAreaGrid/99998/m_Text"));
            Click(player, "m_AnnounceArea/99979");
            // The event area's first stage: the second opens when the first is cleared.
            Assert.True(RunUntil(player, () => player.Find("m_MapGrid/102/m_MapName") != null, 100));
            Assert.Equal(("Yellow Turbans", "Uprising", 1), (Label(player, "m_AreaName"), Label(player, "m_MapGrid/102/m_MapName"), player.Find("m_MapGrid").transform.childCount));
        }
    }

    [Fact]
    public void SweepingAClearedStageSendsRaidsAndTheReplyUpdatesTheBag()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = OnStages(server);
            Click(player, "m_RaidsButton");
            // Sweeping lists the cleared stages only: Tower 1, renamed by its place in the list.
            Assert.True(RunUntil(player, () => player.Find("m_MapGrid").transform.childCount == 1 && player.Find("m_RaidsCheck") != null, 60));
            Assert.Equal("Tower 1", Label(player, "m_MapGrid/102/m_MapName"));
            // The same cleared stage, now tapped to sweep it.
            Click(player, "m_MapGrid/102");
            Assert.Equal("Use Sweep Ticket to sweep? You have 3.", Label(player, "AlertYesNo/m_Text"));
            Click(player, "AlertYesNo/m_Yes");
            // Item 252 is the sweep ticket; its count drops from 3 to 2 once the reply is applied.
            Assert.True(RunUntil(player, () => GData.PlayerParams.FindItem(252).uNum == 2, 100));
            C2M_Raids raids = Assert.Single(server.ReceivedOf<C2M_Raids>());
            // The raid request names the stage by map id 5001, the same id the battle requests
            // below carry for Tower 1.
            Assert.Equal((5001u, 1u), (raids.mapID, (uint)raids.count));
            // The raid reply raises the player to level 35.
            Assert.Equal(35, GData.PlayerParams.m_SelfData.nLevel);
            // A second later, the second button sweeps as often as it offers: the two tickets left.
            player.Frames(30);
            Click(player, "m_MapGrid/102");
            // The no button offers as many sweeps as tickets are left, here 2.
            Assert.Equal("Sweep x2", Label(player, "AlertYesNo/m_NoLabel"));
            Click(player, "AlertYesNo/m_No");
            Assert.True(RunUntil(player, () => server.ReceivedOf<C2M_Raids>().Count() == 2, 100));
            // The second request sweeps twice in one go.
            Assert.Equal(2, server.ReceivedOf<C2M_Raids>().Last().count);
        }
    }

    [Fact]
    public void TappingAStageListsTheHelpersAndChoosingOneOpensTheParty()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = OnStages(server);
            Click(player, "m_MapGrid/101");
            // Tapping the stage sends one invite-friend request and lists its helpers.
            Assert.True(RunUntil(player, () => player.Find("InviteFriendBattleWnd/m_Grid/m_FriendName") != null, 100));
            Assert.Single(server.ReceivedOf<C2M_GetInviteBattleFriend>());
            // The helper list opens sorted by level.
            Assert.Equal(("Yunchang", "Lv.15", "Sort: level"), (Label(player, "m_Grid/m_FriendName"), Label(player, "m_Grid/m_HeroLv"), Label(player, "m_LabelTip")));
            Click(player, "m_LabelTip");
            // The third sort option sorts by HP.
            Click(player, "m_SortObj[2]");
            Assert.Equal("Sort: HP", Label(player, "m_LabelTip"));
            Click(player, "m_InviteBtn");
            Assert.True(RunUntil(player, () => Label(player, "PartyWnd/m_Cost") == "9/40", 100));
            // Three own heroes and the helper Guan Yu fill four of the six slots, with the helper
            // in slot 3.
            Assert.Equal(new[] { "Liu Bei", "Zhang Fei", "Guan Yu", "Guan Yu", "", "" },
                Enumerable.Range(0, 6).Select(i => Label(player, "PartyObj/m_Grid/" + i + "/m_HeroName")));
            Assert.NotNull(player.Find("PartyObj/m_Grid/3/m_FriendMark"));
            // The party window names the area and the stage.
            Assert.Equal(("Tiger Tower", "Tower 1"), (Label(player, "PartyWnd/m_AreaCh"), Label(player, "PartyWnd/m_AreaName")));
        }
    }

    [Fact]
    public void SettingOutOpensTheBattleWithTheTeamAndQuittingFromItsMenuReturnsToTheMap()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = InParty(server);
            Assert.Null(MainScreen.self.m_BattleWnd);
            Click(player, "m_GoBattleBtn");
            // Building the battle window may take up to 200 frames.
            Assert.True(RunUntil(player, () => player.Find("BattleWnd/RightTeam") != null, 200));
            C2M_CreateBattle sent = Assert.Single(server.ReceivedOf<C2M_CreateBattle>());
            // Map 5001, the helper's invite id derived from login id 1002, and no listed party
            // members.
            Assert.Equal((5001u, SVR_DEFINE.LoginID2InviteID(1002), 0), (sent.uMapID, sent.FriendInviteID, sent.lPartyMembers.Length));
            // The team's four heroes stand on the right; the left team starts empty.
            Assert.Equal((4, 0), (player.Find("BattleWnd/RightTeam").transform.childCount, player.Find("BattleWnd/LeftTeam").transform.childCount));
            Click(player, "m_MenuBtn");
            Assert.Equal(("Tiger Tower", "Tower 1", "1"), (Label(player, "BattleMenu/m_AreaCh"), Label(player, "BattleMenu/m_AreaName"), Label(player, "BattleMenu/m_WaveNum")));
            // MenuBtn01#2 is the menu entry that asks to leave.
            Click(player, "MenuBtn01#2");
            Assert.Equal("Leave the battle?", Label(player, "AlertYesNo/m_Text"));
            Click(player, "AlertYesNo/m_Yes");
            Assert.True(RunUntil(player, () => player.Find("MapWnd_MK2") != null && MainScreen.self.m_BattleWnd == null, 100));
            // The quit request carries type 0.
            Assert.Equal(0, Assert.Single(server.ReceivedOf<C2M_QuitBattle>()).bType);
        }
    }

    [Fact]
    public void AfterItsWavesTheBattleIsVerifiedAndTheResultChangesMoneyAndExperienceBackOnTheMap()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = InParty(server);
            Click(player, "m_GoBattleBtn");
            Assert.True(RunUntil(player, () => player.Find("BattleWnd/RightTeam") != null, 200));
            // Before the battle ends, the money reads 52000 and Liu Bei (hero 501) has 7000
            // experience.
            Assert.Equal(("52000", 7000L), (Label(player, "m_Money"), GData.PlayerParams.GetHeroDataBylUniqID(501).lExp));
            // The waves play out with no input until the map returns without a battle window.
            Assert.True(RunUntil(player, () => player.Find("m_MapPointArea/99998") != null && MainScreen.self.m_BattleWnd == null, 200));
            C2M_VerifyBattle sent = Assert.Single(server.ReceivedOf<C2M_VerifyBattle>());
            // The verify request carries map 5001 and seed 7.
            Assert.Equal((5001u, 7), (sent.uMapID, sent.nSeed));
            // The result adds 300 money (52000 to 52300) and 300 experience (7000 to 7300).
            Assert.Equal(("52300", 7300L), (Label(player, "m_Money"), GData.PlayerParams.GetHeroDataBylUniqID(501).lExp));
        }
    }

    [Fact]
    public void ABattleTheServerRefusesIsLostAndTheAlertsOKReturnsToTheMap()
    {
        // The verify reply is swapped for a single M2C_BattleError with result 1.
        using (ReplyServer server = SampleServer("C2M_VerifyBattle", "[{\"ID\": \"M2C_BattleError\", \"result\": 1}]"))
        {
            UnityPlayer player = InParty(server);
            Click(player, "m_GoBattleBtn");
            Assert.True(RunUntil(player, () => player.Find("AlertWnd/m_Text") != null, 300));
            Assert.Equal("The battle is lost.", Label(player, "AlertWnd/m_Text"));
            // The battle window marks itself lost before it closes.
            Assert.True(MainScreen.self.m_BattleWnd.m_bLose);
            Click(player, "AlertWnd/m_OK");
            Assert.True(RunUntil(player, () => player.Find("m_MapPointArea/99998") != null && MainScreen.self.m_BattleWnd == null, 100));
            // The money stays at 52000: a refused battle pays nothing.
            Assert.Equal("52000", Label(player, "m_Money"));
        }
    }

    [Fact]
    public void TheBattlesPauseMenuOpensTheSettings()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = InParty(server);
            Click(player, "m_GoBattleBtn");
            Click(player, "m_MenuBtn");
            // MenuBtn01#0 is the menu entry that opens the settings inside the battle menu.
            Click(player, "MenuBtn01#0");
            Assert.True(RunUntil(player, () => player.Find("BattleMenu/SystemSettingWnd") != null, 100));
            // The battle window stays open under the settings.
            Assert.NotNull(MainScreen.self.m_BattleWnd);
        }
    }

    [Fact]
    public void TeamEditWithoutAHelperOpensThePartyAndSavesTheEditOnClose()
    {
        // Without the first-party flag the main window sends the party with its first slot empty
        // and opens the team edit.
        using (ReplyServer server = SampleServer("net_prt_role_list", Role("lNewHandFlag", -1L & ~(long)PlayerDBData.NEW_HAND_FLAG.FIRST_PARTY_TITLE).ToString()))
        {
            // -1L with FIRST_PARTY_TITLE masked off keeps every new-hand bit set except that one.
            UnityPlayer player = LoggedIn(server);
            Assert.True(RunUntil(player, () => player.Find("PartyWnd/m_Cost") != null && Label(player, "PartyWnd/m_Cost") == "9/40", 100));
            // Without a chosen stage, the party window has no set-out button.
            Assert.Null(player.Find("m_GoBattleBtnObj"));
            Assert.Equal(new long[] { 0, 502, 503, 0, 0, 0 }, Assert.Single(server.ReceivedOf<C2M_SaveParty>()).HeroUniqIDs);
            Click(player, "m_Grid/4/m_EventBtn");
            // The picker's ball 4294967261 is Lu Bu, as the next check shows.
            Click(player, "4294967261/m_HeroBallBtn");
            // Lu Bu's cost of 12 takes the team from 9 to 21.
            Assert.Equal(("Lu Bu", "21/40"), (Label(player, "m_Grid/4/m_HeroName"), Label(player, "PartyWnd/m_Cost")));
            player.Execute("key Escape");
            // The back key saves the page, and the window saves it again as it is destroyed.
            Assert.True(RunUntil(player, () => server.ReceivedOf<C2M_SaveParty>().Count == 3 && player.Find("MapWnd_MK2") != null, 100));
            // The page's slots in their order: main 1, 3, 2, 4, then the two assists.
            Assert.All(server.ReceivedOf<C2M_SaveParty>().Skip(1), save => Assert.Equal(new long[] { 501, 503, 502, 0, 505, 0 }, save.HeroUniqIDs));
            // The party window is gone after the back key.
            Assert.Null(player.Find("PartyWnd"));
        }
    }

    [Fact]
    public void AnUnfinishedBattleNamedAtLogInIsResumed()
    {
        // A battle for map 5001 with seed 7 and two player heroes is built in code and put into
        // the main-window reply as its unfinished battle, type 1, in its ToString form.
        M2C_CreateBattle battle = new M2C_CreateBattle { uMapID = 5001, nSeed = 7 };
        battle.cPlayerHeros[0] = new DB_HERO_DATA { lUniqID = 501, nLevel = 12, lAccID = 1001, uXID = 10001 };
        battle.cPlayerHeros[1] = new DB_HERO_DATA { lUniqID = 502, nLevel = 8, lAccID = 1001, uXID = 10002 };
        JArray changed = Sample("C2M_LoadMainWndData");
        changed[0]["bNotFinishedBattleType"] = 1;
        changed[0]["sNotFinishedBattle"] = battle.ToString();
        using (ReplyServer server = SampleServer("C2M_LoadMainWndData", changed.ToString()))
        {
            UnityPlayer player = LoggedIn(server);
            Assert.True(RunUntil(player, () => player.Find("BattleWnd/RightTeam") != null, 200));
            // The two heroes of the stored battle make up the right team.
            Assert.Equal(2, player.Find("BattleWnd/RightTeam").transform.childCount);
            Assert.Equal(5001u, MainScreen.self.m_BattleWnd.m_uMapID);
            // The main window is not opened while the battle resumes.
            Assert.Null(player.Find("MainWndCn"));
            // No create request is sent: the battle comes from the log-in data.
            Assert.Empty(server.ReceivedOf<C2M_CreateBattle>());
            // Its end opens the map on its first page, though no map page was opened before.
            Assert.True(RunUntil(player, () => player.Find("m_MapPointArea/99998") != null, 200));
        }
    }

    [Theory]
    [InlineData("nHeroLimit", 4, "Your hero storage is full. Go to the melting pot?")]
    [InlineData("nItemLimit", 8, "Your item bag is full.")]
    [InlineData("nCostLimit", 8, "The team costs more than your limit.")]
    [InlineData("nAP", 7, "Not enough stamina.")]
    public void AStageIsRefusedWhenTheHeroesOrItemsAreFullTheTeamCostsTooMuchOrStaminaIsShort(string field, long value, string note)
    {
        // Each row sets one field of the first role. Cost limit 8 is under the team's 9, and
        // stamina 7 is under stage 101's cost of 8.
        using (ReplyServer server = SampleServer("net_prt_role_list", Role(field, value).ToString()))
        {
            UnityPlayer player = OnStages(server);
            Click(player, "m_MapGrid/101");
            Assert.Equal(note, Alert(player));
            // The refusal comes before the helper list is asked for.
            Assert.Empty(server.ReceivedOf<C2M_GetInviteBattleFriend>());
        }
    }

    [Fact]
    public void ShortStaminaOffersTheStaminaWindow()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = OnStages(server);
            Click(player, "m_MapGrid/102");
            // Stage 102 is refused at the sample's 45 stamina.
            Assert.Equal("Not enough stamina.", Alert(player));
            Click(player, "AlertWnd/m_OK");
            // The alert's OK opens the stamina window.
            Assert.True(RunUntil(player, () => player.Find("RecoverApWnd/m_APLabel") != null, 60));
            Assert.Equal("45/60", Label(player, "RecoverApWnd/m_APLabel"));
        }
    }

    [Theory]
    [InlineData("101", null)]
    [InlineData("102", "Tower 2")]
    public void ALongPressShowsTheStagesDropsOrThatItDropsNothing(string stage, string dropList)
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = OnStages(server);
            GameObject map = player.Find("m_MapGrid/" + stage);
            // The press is held for 15 frames before release, so it counts as a long press rather
            // than a tap.
            UICamera.Press(map, true);
            player.Frames(15);
            UICamera.Press(map, false);
            if (dropList == null)
                Assert.Equal("This stage drops no items.", Alert(player));
            else
                Assert.True(RunUntil(player, () => player.Find("ItemListWnd/m_Title") != null && Label(player, "ItemListWnd/m_Title") == dropList, 60));
            // A long press never opens the helper list.
            Assert.Empty(server.ReceivedOf<C2M_GetInviteBattleFriend>());
        }
    }

    [Theory]
    [InlineData("CH", "Clear the whole area first.")]
    [InlineData("TI", "You have no Sweep Ticket.")]
    public void WithoutSweepTicketsSweepingIsRefused(string country, string note)
    {
        JArray main = Sample("C2M_LoadMainWndData");
        // Drops every item 252 entry, the sweep ticket, from the first main-window reply.
        main[0]["ItemDatas"] = new JArray(main[0]["ItemDatas"].Where(i => (int)i["uXID"] != 252));
        using (ReplyServer server = SampleServer("C2M_LoadMainWndData", main.ToString()))
        {
            UnityPlayer player = OnStages(server, country);
            Click(player, "m_RaidsButton");
            // In CH the raids button itself refuses; in TI the refusal comes only when a stage is
            // tapped.
            if (country == "TI")
                Click(player, "m_MapGrid/102");
            Assert.Equal(note, Alert(player));
            Assert.Empty(server.ReceivedOf<C2M_Raids>());
        }
    }

    [Fact]
    public void InTheCHCountrySweepingLeftOnTurnsOffInAnAreaNotYetCleared()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = OnMap(server, "CH");
            // Set after OnMap, which cleared it, so the area opens with sweeping already on.
            PlayerPrefs.SetInt("Raids", 1);
            Click(player, "m_MapPointArea/99998");
            Click(player, "m_MapAreaGrid/99950");
            // Sweep mode lists the one cleared stage.
            Assert.True(RunUntil(player, () => player.Find("m_RaidsCheck") != null && player.Find("m_MapGrid").transform.childCount == 1, 100));
            Click(player, "m_RaidsButton");
            Assert.True(RunUntil(player, () => player.Find("m_MapGrid/101") != null, 60));
            // Sweeping has turned itself off: stage 101 shows and the sweep check is gone.
            Assert.Null(player.Find("m_RaidsCheck"));
        }
    }

    [Fact]
    public void InTheJPCountryASpecialPointNotYetUnlockedOpensFromNeitherMap()
    {
        JArray main = Sample("C2M_LoadMainWndData");
        ((JArray)main[0]["MapDatas"]).Where(m => (int)m["uMapID"] == 103).ToList().ForEach(m => m.Remove());
        // Without stage 103 in MapDatas, the special point stays locked.
        using (ReplyServer server = SampleServer("C2M_LoadMainWndData", main.ToString()))
        {
            UnityPlayer player = OnMap(server, "JP");
            Click(player, "m_MapPointArea/99998");
            Click(player, "m_ChangeMapBtn");
            Click(player, "m_MainMapPointGrid/99998");
            // Thirty frames pass before the absence is checked, so an area list that comes late
            // would still be caught.
            player.Frames(30);
            Assert.Null(player.Find("m_MapAreaGrid/99950"));
        }
    }

    [Theory]
    [InlineData(40, "3", "Three of your own heroes already stand in the main slots.")]
    [InlineData(20, "4", null)]
    public void TheTeamEditRefusesAFourthOwnMainHeroAndTheHeroPickerAHeroOverTheCostLimit(long costLimit, string slot, string note)
    {
        JArray roles = Role("lNewHandFlag", -1L & ~(long)PlayerDBData.NEW_HAND_FLAG.FIRST_PARTY_TITLE);
        roles[0]["Roles"][0]["nCostLimit"] = costLimit;
        using (ReplyServer server = SampleServer("net_prt_role_list", roles.ToString()))
        {
            UnityPlayer player = LoggedIn(server);
            // With limit 40, slot 3 is refused outright; with limit 20, slot 4 opens the hero
            // picker.
            Click(player, "m_Grid/" + slot + "/m_EventBtn");
            if (note != null)
                Assert.Equal(note, Alert(player));
            else
            {
                // Lu Bu (cost 12) would bring the team's 9 over 20: the picker does not take him.
                Click(player, "4294967261/m_HeroBallBtn");
                // The picker stays open and no alert is raised when it turns Lu Bu down.
                Assert.NotNull(player.Find("AlertHeroSelectWnd"));
                Assert.Null(player.Find("AlertWnd"));
            }
            // Either way the slot stays empty and the cost keeps its 9.
            Assert.Equal(("", "9/" + costLimit), (Label(player, "m_Grid/" + slot + "/m_HeroName"), Label(player, "PartyWnd/m_Cost")));
        }
    }

    [Fact]
    public void InTheTICountryATeamWithTheSameHeroTwiceDoesNotSetOut()
    {
        // A second Guan Yu in the first assist slot, beside the one in the main slots.
        JArray main = Sample("C2M_LoadMainWndData");
        ((JArray)main[0]["HeroDats"]).Add(JObject.FromObject(new { lUniqID = 506, nLevel = 3, lAccID = 1001, uXID = 10002, uWeapon = 20001, uArmor = 21001 }));
        // The added hero 506 shares uXID 10002 with hero 502 and goes into the first assist slot.
        main[0]["Party"][0]["lSub1"] = 506;
        using (ReplyServer server = SampleServer("C2M_LoadMainWndData", main.ToString()))
        {
            UnityPlayer player = OnStages(server, "TI");
            Click(player, "m_MapGrid/101");
            Click(player, "m_InviteBtn");
            Click(player, "m_GoBattleBtn");
            // The duplicate is caught when setting out, after the party has formed.
            Assert.Equal("The team has the same hero twice.", Alert(player));
            // No battle request reaches the server.
            Assert.Empty(server.ReceivedOf<C2M_CreateBattle>());
        }
    }
}

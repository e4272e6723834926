/*
 * These tests drive the logged-in client through its main-window menu and check the adventure
 * window, the quest list tabs and the event window against a ReplyServer that answers from sample
 * replies. Each test reads labels and finds objects by their path in the window tree, then checks
 * which requests the server received and how the player data changed. The helpers build on each
 * other: Open logs in and opens a window, SetUpFirstSlot fills slot 0 and StartFirstSlot sends it.
 * Some tests change the shared static tables or player data directly, so the class runs in the
 * "GameData" collection, which is not run in parallel.
 */
using System;
using System.IO;
using GameServer;
using Newtonsoft.Json.Linq;
using Player;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Xunit;

/// <summary>The adventures, the quest list and the event missions, run from the main window as the player does.</summary>
[Collection("GameData")]
public class QuestJobTests
{
    /// <summary>
    /// Each wait in this class goes through StartTests.RunUntil with the same fixed limit of 300,
    /// so callers wrap it in Assert.True, and a condition that never holds fails the test with the
    /// message given there.
    /// </summary>
    static bool RunUntil(UnityPlayer player, Func<bool> done) => StartTests.RunUntil(player, done, 300);

    static string Label(UnityPlayer player, string name) => StartTests.Label(player, name);

    /// <summary>
    /// Clicks only after the object exists, so a click never lands before a window has been built.
    /// </summary>
    static void Click(UnityPlayer player, string name)
    {
        Assert.True(RunUntil(player, () => player.Find(name) != null), name);
        // Two more frames pass before the click, after the object appears and before it is used.
        player.Frames(2);
        // Any non-empty reply from the click command fails the test.
        Assert.Equal(string.Empty, player.Execute("click " + name));
    }

    /// <summary>Logs in and opens a window through the main window's menu button of that name.</summary>
    static UnityPlayer Open(ReplyServer server, string button, string window)
    {
        UnityPlayer player = StartTests.LoggedIn(server);
        // Each window in this class is opened the same way: the first main menu button, then a
        // grid button named by its position. Those positions shift with the player's level, as the
        // level-4 test shows with "05" in place of "06".
        Click(player, "m_MainMenu[0]");
        Click(player, "m_MenuGrid/" + button);
        // The window name is passed as the assertion message, so a failed wait names the window
        // that never appeared.
        Assert.True(RunUntil(player, () => player.Find(window) != null), window);
        return player;
    }

    /// <summary>The sample player's role with one field changed, as the reply to net_prt_role_list.</summary>
    static string RoleWith(string field, int value)
    {
        // The sample file is read again on each call, so a change made here stays in the returned
        // text and never reaches other tests.
        JObject all = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sample-replies.json")));
        // Only the first role of the first entry is changed, for example nLevel set to 4 or
        // nItemLimit set to 8.
        all["net_prt_role_list"][0]["Roles"][0][field] = value;
        // Returns the whole net_prt_role_list array as JSON text, which SampleServer takes as the
        // replacement reply for that request.
        return all["net_prt_role_list"].ToString();
    }

    /// <summary>Slot 0 gets the stage and the first hero of the list (501, level 12) in the set-up window.</summary>
    static void SetUpFirstSlot(UnityPlayer player, string stage)
    {
        Click(player, "00/m_AdvantureSetArea");
        Click(player, "AdvantureSetWnd/m_MapObjGrid/" + stage);
        Click(player, "m_HeroSelect");
        Click(player, "m_HeroBallBtn");
        Click(player, "m_OKBtn");
        // The slot's go-or-collect button appearing is the sign that the set-up window has closed
        // and slot 0 holds its stage and hero.
        Assert.True(RunUntil(player, () => player.Find("00/m_GoOrGetBtn") != null));
    }

    static void StartFirstSlot(UnityPlayer player)
    {
        // "SelectStageObj" is the free stage, shown as "Forest Walk(1H)" once set;
        // "SelectStageObj#1" is the paid one.
        SetUpFirstSlot(player, "SelectStageObj");
        Click(player, "00/m_GoOrGetBtn");
        // The sample player starts with one of two slots in use (1/2), so a started slot 0 shows
        // 2/2.
        Assert.True(RunUntil(player, () => Label(player, "m_AdvantureNum") == "2/2"));
    }

    [Fact]
    public void AnAdventureStartsOnAChosenStageAndAFinishedOneIsCollected()
    {
        using (ReplyServer server = StartTests.SampleServer())
        {
            UnityPlayer player = Open(server, "04", "AdvantureWnd");
            // Checks the starting state: slot 0 empty, slot 1 finished and ready to collect, one
            // slot in use.
            Assert.Equal(("Choose a stage", "Collect", "1/2"), (Label(player, "00/m_Title"), Label(player, "01/m_GoOrGetBtnName"), Label(player, "m_AdvantureNum")));
            StartFirstSlot(player);
            C2M_StartAdvanture start = Assert.Single(server.ReceivedOf<C2M_StartAdvanture>());
            // The start request names slot 0, hero 501 and stage group 1, one entry each.
            Assert.Equal(new byte[] { 0 }, start.cIndexs);
            Assert.Equal(new long[] { 501 }, start.lHeroUniqIDs);
            Assert.Equal(new[] { 1 }, start.nGroupIDs);
            Assert.NotNull(player.Find("00/m_WaitFinishShow"));
            Assert.Equal("Forest Walk(1H)", Label(player, "00/m_Title"));

            // Collecting slot 1 frees it, sends its index 1, and the reward raises item 705 to 3
            // in the player data.
            Click(player, "01/m_GoOrGetBtn");
            Assert.True(RunUntil(player, () => Label(player, "m_AdvantureNum") == "1/2"));
            Assert.Equal(new byte[] { 1 }, Assert.Single(server.ReceivedOf<C2M_FinishAdvanture>()).cIndexs);
            Assert.Equal("Choose a stage", Label(player, "01/m_Title"));
            Assert.Equal(3u, GData.PlayerParams.m_ItemDatas[705].uNum);
        }
    }

    [Theory]
    [InlineData("m_AddSpeedBtn", "Finish now for 10Points?", "Collect", "2/2")]
    [InlineData("m_CancelBtn", "Cancel this adventure?", "Go", "1/2")]
    public void ARunningAdventureIsSpedUpOrCancelledOnceConfirmed(string button, string question, string slotButton, string count)
    {
        using (ReplyServer server = StartTests.SampleServer())
        {
            UnityPlayer player = Open(server, "04", "AdvantureWnd");
            StartFirstSlot(player);
            Click(player, "00/" + button);
            Assert.True(RunUntil(player, () => player.Find("AlertYesNo/m_Text") != null));
            Assert.Equal(question, Label(player, "AlertYesNo/m_Text"));
            Click(player, "AlertYesNo/m_Yes");
            Assert.True(RunUntil(player, () => Label(player, "00/m_GoOrGetBtnName") == slotButton));
            Assert.Equal(count, Label(player, "m_AdvantureNum"));
            // Each button sends its own request type, so the test checks the matching one for slot
            // 0.
            if (button == "m_AddSpeedBtn")
                Assert.Equal(0, Assert.Single(server.ReceivedOf<C2M_UsePointFinishAdvanture>()).cIndexs);
            else
                Assert.Equal(0, Assert.Single(server.ReceivedOf<C2M_RemoveAdvanture>()).cIndex);
        }
    }

    [Theory]
    [InlineData("00/m_GoOrGetBtn")]
    [InlineData("m_AllGoBtn")]
    public void APaidStageStartsOnlyOnceConfirmed(string button)
    {
        using (ReplyServer server = StartTests.SampleServer())
        {
            UnityPlayer player = Open(server, "04", "AdvantureWnd");
            SetUpFirstSlot(player, "SelectStageObj#1");
            Assert.Equal("Sea Voyage(4H)", Label(player, "00/m_Title"));
            Click(player, button);
            Assert.True(RunUntil(player, () => player.Find("AlertYesNo") != null));
            Assert.StartsWith("Start ", Label(player, "AlertYesNo/m_Text"));
            // Nothing may be sent while the question is still open.
            Assert.Empty(server.ReceivedOf<C2M_StartAdvanture>());
            Click(player, "AlertYesNo/m_Yes");
            Assert.True(RunUntil(player, () => server.ReceivedOf<C2M_StartAdvanture>().Count == 1));
            // The paid stage is group 2, against group 1 for the free one.
            Assert.Equal(new[] { 2 }, server.ReceivedOf<C2M_StartAdvanture>()[0].nGroupIDs);
        }
    }

    [Fact]
    public void TheSetUpWindowTipsTheRewardClickedAndSetsUpASlotWhoseHeroHasNoTableRow()
    {
        using (ReplyServer server = StartTests.SampleServer())
        {
            UnityPlayer player = Open(server, "04", "AdvantureWnd");
            // Changes the shared static table for the rest of the run; with no item row for Forest
            // Walk's first reward, reward picture 1 is the one that has a tip.
            TELRELIN.GameData._ADVANTRUE_.GetData(1).uItemID = 1; // no item row: Forest Walk shows its second reward only
            Click(player, "00/m_AdvantureSetArea");
            Click(player, "AdvantureSetWnd/m_MapObjGrid/SelectStageObj");
            Click(player, "m_HeroSelect");
            Click(player, "m_HeroBallBtn");
            // The tip window opens over the set-up window and is closed through its background
            // before OK is pressed.
            Click(player, "m_RewardPics[1]");
            Assert.True(RunUntil(player, () => player.Find("ItemTipWnd/m_ItemName") != null));
            Assert.Equal("Green Whetstone", Label(player, "ItemTipWnd/m_ItemName"));
            Click(player, "ItemTipWnd/m_BackgroundClick");
            Click(player, "m_OKBtn");
            Assert.True(RunUntil(player, () => player.Find("AdvantureSetWnd") == null));

            // With the hero's uXID pointing at no table row, reopening the set-up window must
            // still show the slot's stage and accept OK without changing the title.
            GData.PlayerParams.m_HeroDatas[501].uXID = 1; // the slot's hero now has no table row
            Click(player, "00/m_AdvantureSetArea");
            Assert.True(RunUntil(player, () => player.Find("AdvantureSetWnd/m_MapObjGrid/SelectStageObj") != null));
            Assert.Equal("Forest Walk", Label(player, "AdvantureSetWnd/m_Title"));
            Click(player, "m_OKBtn");
            Assert.True(RunUntil(player, () => player.Find("AdvantureSetWnd") == null));
            Assert.Equal("Forest Walk(1H)", Label(player, "00/m_Title"));
        }
    }

    [Theory]
    [InlineData("01/m_GoOrGetBtn")]
    [InlineData("m_AllGetBtn")]
    public void WithTheBagFullNothingIsCollected(string button)
    {
        // The sample player holds 8 items.
        using (ReplyServer server = StartTests.SampleServer("net_prt_role_list", RoleWith("nItemLimit", 8)))
        {
            UnityPlayer player = Open(server, "04", "AdvantureWnd");
            // Both collecting one slot and collecting all stop at the alert: no finish request is
            // sent and the slot count stays 1/2.
            Click(player, button);
            Assert.True(RunUntil(player, () => player.Find("AlertWnd") != null));
            Assert.Equal("Your item bag is full.", Label(player, "AlertWnd/m_Text"));
            Assert.Empty(server.ReceivedOf<C2M_FinishAdvanture>());
            Assert.Equal("1/2", Label(player, "m_AdvantureNum"));
        }
    }

    [Fact]
    public void AFinishedQuestIsTakenFromTheDailyAndEventList()
    {
        using (ReplyServer server = StartTests.SampleServer())
        {
            UnityPlayer player = Open(server, "02", "QuestWndList");
            // The wait checks that the label exists before reading it, since the counter appears
            // only once the quest data has arrived.
            Assert.True(RunUntil(player, () => player.Find("MenuBtn01/m_CounterLabel") != null && Label(player, "MenuBtn01/m_CounterLabel") == "1"));
            Click(player, "MenuBtn01");
            Assert.True(RunUntil(player, () => player.Find("QuestWnd/m_QuestGrid/80011") != null));
            // In the daily list, quest 80001 is already taken and 80011 is done (1/1) but not yet
            // taken.
            Assert.Equal(("Log in today", "Taken", "1/1"), (Label(player, "80001/m_Name"), Label(player, "80001/m_Count"), Label(player, "80011/m_Count")));
            Click(player, "80011/m_FinishBtn");
            Assert.True(RunUntil(player, () => Label(player, "80011/m_Count") == "Taken"));
            Assert.Equal(new uint[] { 80011 }, Assert.Single(server.ReceivedOf<C2M_FinishQuest>()).uQuestIDs);
            // Taking the only ready quest removes its button and the tab's counter object.
            Assert.Null(player.Find("80011/m_FinishBtn"));
            Assert.Null(player.Find("MenuBtn01/m_CounterObj"));
        }
    }

    [Fact]
    public void OnlyAFinishedMainQuestOffersItsButton()
    {
        using (ReplyServer server = StartTests.SampleServer())
        {
            UnityPlayer player = Open(server, "02", "QuestWndList");
            Click(player, "MenuBtn01#1");
            Assert.True(RunUntil(player, () => player.Find("QuestWnd/m_QuestGrid/2") != null));
            // Main quest 1 is part-done (1/3) and shows no button; quest 2 is full (500/500) and
            // does; the daily quest 80011 is not in this tab.
            Assert.Equal(("1/3", "500/500"), (Label(player, "m_QuestGrid/1/m_Count"), Label(player, "m_QuestGrid/2/m_Count")));
            Assert.Null(player.Find("m_QuestGrid/1/m_FinishBtn"));
            Assert.NotNull(player.Find("m_QuestGrid/2/m_FinishBtn"));
            Assert.Null(player.Find("m_QuestGrid/80011"));
        }
    }

    [Fact]
    public void AFinishedAchievementIsTakenWithItsOwnRequest()
    {
        using (ReplyServer server = StartTests.SampleServer())
        {
            UnityPlayer player = Open(server, "02", "QuestWndList");
            Click(player, "MenuBtn01#3");
            Assert.True(RunUntil(player, () => player.Find("QuestWnd/m_QuestGrid/50002") != null));
            Assert.Equal(("Hero Collector", "4/10", "1/1"), (Label(player, "50001/m_Name"), Label(player, "50001/m_Count"), Label(player, "50002/m_Count")));
            Assert.Null(player.Find("50001/m_FinishBtn"));
            Click(player, "50002/m_FinishBtn");
            Assert.True(RunUntil(player, () => Label(player, "50002/m_Count") == "Taken"));
            // Achievements use C2M_FinishAchievement and never C2M_FinishQuest; the reward shows
            // as nMoney 52500.
            Assert.Equal(new uint[] { 50002 }, Assert.Single(server.ReceivedOf<C2M_FinishAchievement>()).uQuestIDs);
            Assert.Empty(server.ReceivedOf<C2M_FinishQuest>());
            Assert.Equal(52500, GData.PlayerParams.m_SelfData.nMoney);
        }
    }

    [Fact]
    public void AFinishedEventBookRowIsTakenWithItsOwnRequest()
    {
        using (ReplyServer server = StartTests.SampleServer())
        {
            UnityPlayer player = Open(server, "02", "QuestWndList");
            Click(player, "MenuBtn01#4");
            Assert.True(RunUntil(player, () => player.Find("EventBookWnd/m_QuestGrid/60002") != null));
            Assert.Equal(("Anniversary Visit", "1/1", "2/5"), (Label(player, "60001/m_Name"), Label(player, "60001/m_Count"), Label(player, "60002/m_Count")));
            Assert.Null(player.Find("60002/m_FinishBtn"));
            Click(player, "60001/m_FinishBtn");
            Assert.True(RunUntil(player, () => Label(player, "60001/m_Count") == "Taken"));
            // Event book rows use C2M_FinishEventBook; the reward shows as item 1012 with a count
            // of 4.
            Assert.Equal(new uint[] { 60001 }, Assert.Single(server.ReceivedOf<C2M_FinishEventBook>()).uQuestIDs);
            Assert.Empty(server.ReceivedOf<C2M_FinishQuest>());
            Assert.Equal(4u, GData.PlayerParams.FindItem(1012).uNum);
        }
    }

    [Fact]
    public void AnEventRewardIsTakenAndAMissionJumpsToItsScreen()
    {
        using (ReplyServer server = StartTests.SampleServer())
        {
            UnityPlayer player = Open(server, "06", "ActivityWnd");
            Assert.Equal(("Log in today", "1/1", "Reward 1"), (Label(player, "m_MissonText[0]"), Label(player, "m_MissonCount[0]"), Label(player, "m_BtnText[0]")));
            Click(player, "m_BtnIcon[0]");
            Assert.True(RunUntil(player, () => Label(player, "m_BtnText[0]") == "Taken"));
            // The event window's reward row 0 is the same daily quest 80011 and is taken with
            // C2M_FinishQuest.
            Assert.Equal(new uint[] { 80011 }, Assert.Single(server.ReceivedOf<C2M_FinishQuest>()).uQuestIDs);

            // Mission 3 opens the adventure window instead of asking for anything.
            Click(player, "m_MissionIcon[3]");
            Assert.True(RunUntil(player, () => player.Find("AdvantureWnd") != null));
        }
    }

    [Fact]
    public void AnUnfinishedRewardAndAStartedMissionDoNothing()
    {
        using (ReplyServer server = StartTests.SampleServer())
        {
            UnityPlayer player = Open(server, "06", "ActivityWnd");
            Click(player, "m_BtnIcon[1]");
            Click(player, "m_MissionIcon[0]");
            // Nothing is meant to happen here, so there is no condition to wait for; ten frames
            // pass before the checks.
            player.Frames(10);
            Assert.Empty(server.ReceivedOf<C2M_FinishQuest>());
            Assert.NotNull(player.Find("EventWnd/ActivityWnd"));
            Assert.Null(player.Find("AdvantureWnd"));
        }
    }

    [Fact]
    public void BelowLevelFiveTheAdventureMissionOnlySaysWhenItOpens()
    {
        // Below level 5 the main window has no adventure button; the event button is the sixth.
        using (ReplyServer server = StartTests.SampleServer("net_prt_role_list", RoleWith("nLevel", 4)))
        {
            UnityPlayer player = Open(server, "05", "ActivityWnd");
            // Below level 5 the same mission shows an alert and opens no adventure window.
            Click(player, "m_MissionIcon[3]");
            Assert.True(RunUntil(player, () => player.Find("AlertWnd") != null));
            Assert.Equal("Opens at level 5.", Label(player, "AlertWnd/m_Text"));
            Assert.Null(player.Find("AdvantureWnd"));
        }
    }

    [Fact]
    public void ARefusedStartOnlySaysSo()
    {
        // The reply to C2M_StartAdvanture is replaced by one M2C_StartAdvantureFunc message with
        // result 1.
        using (ReplyServer server = StartTests.SampleServer("C2M_StartAdvanture", "[{\"ID\": \"M2C_StartAdvantureFunc\", \"result\": 1}]"))
        {
            UnityPlayer player = Open(server, "04", "AdvantureWnd");
            SetUpFirstSlot(player, "SelectStageObj");
            Click(player, "00/m_GoOrGetBtn");
            Assert.True(RunUntil(player, () => player.Find("AlertWnd") != null));
            Assert.Equal("The request failed.", Label(player, "AlertWnd/m_Text"));
            // After a refused start, slot 0 keeps "Go" and the count stays 1/2, so the client
            // makes no change of its own.
            Assert.Equal(("Go", "1/2"), (Label(player, "00/m_GoOrGetBtnName"), Label(player, "m_AdvantureNum")));
        }
    }
}

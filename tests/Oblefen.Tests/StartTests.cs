/*
 * Drives the game's start-up through a UnityPlayer frame by frame and checks what appears on
 * screen. It covers the logo or warning screen for each country, the loading window, the title,
 * log-in against a ReplyServer that answers requests from sample-replies.json, the main screen and
 * its tabs, and the failure paths: a disconnect, no server and a missing XML table. RunUntil is
 * the shared wait that every helper and test builds on. Started points Engine.ResourcesRoot at the
 * copied resources before Start, LoggedIn adds the start click and the wait for the main task, and
 * tests that need a server open it with SampleServer inside a using block. The class is in the
 * GameData collection, so its tests, which change static state such as GData, _GAMEDATA_ and
 * Engine, do not run alongside the other tests in that collection.
 */
using System;
using System.IO;
using GameServer;
using Newtonsoft.Json.Linq;
using Player;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Tasks.Base;
using UnityEngine;
using Xunit;

/// <summary>The start as the player runs it: the start scene, its stages, and log-in through the server stand-in.</summary>
[Collection("GameData")]
public class StartTests
{
    /// <summary>
    /// Checks done before each frame, so a condition that already holds costs no frame. After
    /// maxFrames frames it checks once more, so the effect of the last frame still counts. It
    /// returns false on timeout and leaves the assert to the caller; with maxFrames 0 it only
    /// checks once.
    /// </summary>
    internal static bool RunUntil(UnityPlayer player, Func<bool> done, int maxFrames)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (done())
                return true;
            player.Frames(1);
        }
        return done();
    }

    internal static UnityPlayer Started(string country, string channel = "NULL")
    {
        // Set before Start so that loading reads the tables from the Resources folder copied next
        // to the test binaries.
        Engine.ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
        UnityPlayer player = new UnityPlayer(country, channel);
        player.Start();
        return player;
    }

    /// <summary>
    /// Waits up to 300 frames for the main task, which only appears once log-in has finished. It
    /// asserts instead of returning a flag, so a failed log-in stops the test at this point.
    /// </summary>
    internal static UnityPlayer LoggedIn(ReplyServer server, string country = "FY", string channel = "NULL")
    {
        UnityPlayer player = Started(country, channel);
        ClickStart(player);
        Assert.True(RunUntil(player, () => GData.GetTask(TaskType.MainTask) != null, 300));
        return player;
    }

    /// <summary>
    /// Loads every canned reply, keyed by request name. Passing request and replies replaces that
    /// key's reply list, for example net_prt_role_list with a single net_prt_disconnect, to steer
    /// log-in into a failure path. The caller owns the started server and must dispose it.
    /// </summary>
    internal static ReplyServer SampleServer(string request = null, string replies = null)
    {
        JObject all = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sample-replies.json")));
        // replies must be JSON array text; the indexer overwrites any entry already stored under
        // that request name.
        if (request != null)
            all[request] = JArray.Parse(replies);
        ReplyServer server = new ReplyServer(all, GameServer.Program.ShippedPort());
        server.Start();
        return server;
    }

    internal static void ClickStart(UnityPlayer player)
    {
        // The budget is 300 frames because the start button only shows after the loading and title
        // stages.
        Click(player, "StartBtn", 300);
    }

    /// <summary>Waits for the object (the first word: a button message may follow), lets its window's
    /// Start wire the button, and clicks it.</summary>
    internal static void Click(UnityPlayer player, string name, int maxFrames = 100)
    {
        // The wait uses only the first word of name, while the click command below receives the
        // whole string, including any message after the space.
        Assert.True(RunUntil(player, () => player.Find(name.Split(' ')[0]) != null, maxFrames), name);
        player.Frames(2);
        player.Execute("click " + name);
    }

    [Fact]
    public void StartLogsInThroughTheServerStandInToTheMainScreen()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = LoggedIn(server);
            // Log-in must send exactly one account check and one map log-in, and must leave the
            // title task released.
            Assert.Single(server.ReceivedOf<C2A_CheckAccount>());
            Assert.Single(server.ReceivedOf<C2M_MapLogin>());
            Assert.Null(GData.GetTask(TaskType.TitleTask));
            Assert.Equal("Xuande", GData.PlayerParams.m_SelfData.pName);
            // The labels are filled in after the main screen exists, so the wait is for m_EXP to
            // have text, not just for the object to exist.
            Assert.True(RunUntil(player, () => player.Find("MainScreen/m_EXP") != null && Label(player, "MainScreen/m_EXP") != "", 60));
            // All four labels are compared in one tuple; the EXP label reads current/needed, here
            // 1000/7000.
            Assert.Equal(("Xuande", "35", "52000", "1000/7000"), (Label(player, "MainScreen/m_PlayerName"), Label(player, "MainScreen/m_Level"), Label(player, "MainScreen/m_Money"), Label(player, "MainScreen/m_EXP")));
            Assert.Null(MainScreen.self.m_BattleWnd);
        }
    }

    internal static string Label(UnityPlayer player, string name)
    {
        // Throws if the object or its UILabel is missing, so callers wait for the object first, as
        // the EXP wait does.
        return player.Find(name).GetComponent<UILabel>().text;
    }

    [Fact]
    public void EachTabOpensItsWindow()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = LoggedIn(server);
            // The position in this array matches the menu button index: m_MainMenu[i] must open
            // windows[i] under MainScreen.
            string[] windows = { "MainWndCn", "MapWnd_MK2", "HeroWnd", "ShopStreetWnd", "SocialWnd" };
            for (int i = 0; i < windows.Length; i++)
            {
                // The lambdas capture the loop variable i; this holds because RunUntil calls them
                // before the loop moves on.
                Assert.True(RunUntil(player, () => player.Find("m_MainMenu[" + i + "]") != null, 100));
                player.Execute("click m_MainMenu[" + i + "]");
                Assert.True(RunUntil(player, () => player.Find("MainScreen/" + windows[i]) != null, 60), windows[i]);
            }
        }
    }

    [Fact]
    public void TheLoadingScreenCountsTheTablesAndClosesAtTheTitle()
    {
        // Clearing the flag makes the tables load again even if an earlier test in the collection
        // loaded them, so the loading window has something to count.
        TELRELIN.GameData._GAMEDATA_.m_bLoadXmlEnd = false;
        UnityPlayer player = Started("FY");
        Assert.True(RunUntil(player, () => player.Find("PreLoadingWnd/m_Numlabel") != null
            && player.Find("PreLoadingWnd/m_Numlabel").GetComponent<UILabel>().text.StartsWith("Loading "), 100));
        // The total in the label must equal the number of table names, while the count loaded so
        // far may be any number, e.g. "Loading 3/N" where N is TableNames.Length.
        Assert.Matches(@"^Loading \d+/" + TELRELIN.GameData._GAMEDATA_.TableNames.Length + "$", player.Find("PreLoadingWnd/m_Numlabel").GetComponent<UILabel>().text);
        Assert.True(RunUntil(player, () => player.Find("TitleWnd") != null, 300));
        // The loading window must be gone once the title has appeared.
        Assert.Null(player.Find("PreLoadingWnd"));
    }

    [Fact]
    public void TheServersDisconnectEndsTheLogInAndOkStartsAgain()
    {
        // The role-list request gets a disconnect instead of a role list, so log-in stops before
        // the map log-in.
        using (ReplyServer server = SampleServer("net_prt_role_list", "[{\"ID\": \"net_prt_disconnect\"}]"))
        {
            UnityPlayer player = Started("FY");
            ClickStart(player);
            Assert.True(RunUntil(player, () => player.Find("AlertWndNoNetwork") != null, 300));
            // The title task is already released when the alert shows, and no map log-in went out.
            Assert.Null(GData.GetTask(TaskType.TitleTask));
            Assert.Empty(server.ReceivedOf<C2M_MapLogin>());
            // Two frames let the alert wire its OK button; clicking it returns to the start
            // button.
            player.Frames(2);
            player.Execute("click m_OK");
            Assert.True(RunUntil(player, () => player.Find("StartBtn") != null, 300));
            Assert.Null(player.Find("AlertWndNoNetwork"));
        }
    }

    [Fact]
    public void WithNoServerTheStartButtonIsOfferedAgain()
    {
        // No ReplyServer is open, so the connection fails.
        UnityPlayer player = Started("FY");
        ClickStart(player);
        Assert.True(RunUntil(player, () => player.Find("AlertWndNoNetwork") != null, 300));
        // The start button is removed while the alert is up.
        Assert.Null(player.Find("StartBtn"));
        player.Frames(2);
        player.Execute("click m_OK");
        // The start button is checked right after the click, without any frames, so OK restores it
        // at once.
        Assert.NotNull(player.Find("StartBtn"));
        Assert.Null(GData.GetTask(TaskType.MainTask));
    }

    [Fact]
    public void AMapLogInWithAnotherDataVersionReloadsTheDataFirst()
    {
        // The map log-in reply carries data version 1.0.1, which the test takes to differ from the
        // loaded data, so the client must reload the tables before it creates the main task.
        using (ReplyServer server = SampleServer("net_prt_map_login", "[{\"ID\": \"net_prt_map_login\", \"version\": \"1.0.1\"}]"))
        {
            UnityPlayer player = Started("FY");
            ClickStart(player);
            // The load flag dropping proves that the reload began, and the main task must not
            // exist yet at that point.
            Assert.True(RunUntil(player, () => !TELRELIN.GameData._GAMEDATA_.m_bLoadXmlEnd, 300));
            Assert.Null(GData.GetTask(TaskType.MainTask));
            Assert.True(RunUntil(player, () => GData.GetTask(TaskType.MainTask) != null, 300));
            Assert.True(TELRELIN.GameData._GAMEDATA_.m_bLoadXmlEnd);
            // The map log-in is sent only once; the client does not send it again after the
            // reload.
            Assert.Single(server.ReceivedOf<C2M_MapLogin>());
        }
    }

    [Theory]
    [InlineData("TW", "Logo")]
    [InlineData("JP", "Warning")]
    [InlineData("CH", "Warning")]
    public void CountriesShowTheirScreenBeforeInitialising(string country, string screen)
    {
        // TW shows Logo, while JP and CH show Warning; in each case the screen appears before the
        // title.
        UnityPlayer player = Started(country);
        Assert.True(RunUntil(player, () => player.Find(screen) != null, 100));
        Assert.Null(player.Find("TitleWnd"));
        Assert.True(RunUntil(player, () => player.Find("TitleWnd") != null, 300));
    }

    [Fact]
    public void OtherCountriesGoStraightToTheTitle()
    {
        UnityPlayer player = Started("FY");
        Assert.True(RunUntil(player, () => player.Find("TitleWnd") != null, 300));
        Assert.Null(player.Find("Logo"));
        Assert.Null(player.Find("Warning"));
    }

    [Fact]
    public void FailedXmlLoadOffersARetry()
    {
        // A unique temporary copy of Resources lets the test delete one XML file without touching
        // the shared folder.
        string root = Path.Combine(Path.GetTempPath(), "oblefen-res-" + Guid.NewGuid().ToString("N"));
        CopyFolder(Path.Combine(AppContext.BaseDirectory, "Resources"), root);
        string heroes = Path.Combine(root, "ResDATA", "XML", "_HERODATA_.xml");
        string good = File.ReadAllText(heroes);
        // Without _HERODATA_.xml the load fails, and an alert is shown instead of the title.
        File.Delete(heroes);
        try
        {
            TELRELIN.GameData._GAMEDATA_.m_bLoadXmlEnd = false;
            UnityPlayer player = new UnityPlayer("FY", "NULL");
            // Set after the player is built but before Start; the finally block restores the
            // shared path so later tests load normally.
            Engine.ResourcesRoot = root;
            player.Start();
            Assert.True(RunUntil(player, () => player.Find("AlertWndNoNetwork") != null, 300));
            Assert.Null(player.Find("TitleWnd"));

            // Putting the file back before clicking OK lets the retried load succeed.
            File.WriteAllText(heroes, good);
            player.Frames(2);
            player.Execute("click m_OK");
            Assert.True(RunUntil(player, () => player.Find("TitleWnd") != null, 300));
        }
        finally
        {
            Engine.ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
            Directory.Delete(root, true);
        }
    }

    /// <summary>
    /// Maps each path into to by replacing from in it. Directory.CreateDirectory also creates
    /// missing parent folders, and to is created explicitly so that a source with no subfolders
    /// still gets its target folder.
    /// </summary>
    static void CopyFolder(string from, string to)
    {
        foreach (string dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
            Directory.CreateDirectory(dir.Replace(from, to));
        Directory.CreateDirectory(to);
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            File.Copy(file, file.Replace(from, to));
    }

    [Fact]
    public void ExitGameDoesNothingBeforeTheMainTask()
    {
        UnityPlayer player = Started("FY");
        Assert.True(RunUntil(player, () => player.Find("TitleWnd") != null, 300));
        // Before the main task exists, ExitGame must neither restart nor quit.
        player.Main.ExitGame();
        Assert.False(Engine.RestartRequested);
        Assert.False(Engine.QuitRequested);
    }

    [Theory]
    [InlineData("NULL", false)]
    [InlineData("NULL", true)]
    [InlineData("LJ", false)]
    public void ExitGameRestartsQuitsOrAsksFirst(string channel, bool quit)
    {
        using (ReplyServer server = SampleServer())
        {
            // The channel counts only in the countries that have channels (GData.GetChannels).
            UnityPlayer player = LoggedIn(server, channel == "LJ" ? "TW" : "FY", channel);
            // m_DoQuitGame is static, so the finally block resets it to keep it from leaking into
            // other tests.
            GameMainObject.m_DoQuitGame = quit;
            try
            {
                player.Main.ExitGame();
                // With channel NULL, ExitGame restarts unless m_DoQuitGame is set, in which case
                // it quits. With channel LJ it does neither and opens an AlertWnd to ask first.
                // For example, ("NULL", true) gives restart false, quit true and no alert.
                Assert.Equal(channel == "NULL" && !quit, Engine.RestartRequested);
                Assert.Equal(channel == "NULL" && quit, Engine.QuitRequested);
                Assert.Equal(channel == "LJ", player.Find("AlertWnd") != null);
            }
            finally
            {
                GameMainObject.m_DoQuitGame = false;
            }
        }
    }
}

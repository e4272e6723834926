/*
 * Runs the main screen, its main window and the network session through UnityPlayer against a
 * ReplyServer that answers from sample-replies.json. RoleWith rewrites one field of the log-in
 * role and returns the role-list replies as JSON text, and SampleServer or Server then uses that
 * text in place of the request's replies. Server accepts several swaps at once. AtMainWindow logs
 * in and opens the main window, then waits for its slide flag to clear, since a key pressed during
 * the slide is ignored. The session tests drop the connection by disposing the server, and tests
 * that write PlayerPrefs or the quit flag reset them in finally.
 */
using System;
using System.IO;
using System.Linq;
using GameServer;
using Newtonsoft.Json.Linq;
using Player;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Tasks.Base;
using UnityEngine;
using Xunit;
using static StartTests;

/// <summary>The main screen's jobs as the player runs them: status, renaming, main window, back key, mail, gift box, settings and the network session.</summary>
[Collection("GameData")]
public class MainScreenJobTests
{
    /// <summary>The sample's log-in reply with one field of the player's role swapped.</summary>
    static string RoleWith(string field, JToken value)
    {
        // The file is read again on each call, so each edit starts from the untouched sample.
        JObject all = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sample-replies.json")));
        JArray replies = (JArray)all["net_prt_role_list"];
        // Only the first role of the first reply changes; the other replies in the list stay as
        // they are.
        replies[0]["Roles"][0][field] = value;
        // The whole reply array is returned, so a swap replaces every reply to net_prt_role_list.
        return replies.ToString();
    }

    /// <summary>The sample replies with several requests' replies swapped.</summary>
    static ReplyServer Server(params (string request, string replies)[] swaps)
    {
        // Each call parses a fresh copy of the sample replies.
        JObject all = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sample-replies.json")));
        // Each swap replaces the whole reply list of its request. If the same request appears
        // twice, the later swap wins.
        foreach ((string request, string replies) in swaps)
            all[request] = JArray.Parse(replies);
        // The swaps are in place before the server is built and started.
        ReplyServer server = new ReplyServer(all, GameServer.Program.ShippedPort());
        server.Start();
        return server;
    }

    static UnityPlayer AtMainWindow(ReplyServer server)
    {
        // Log-in comes first, then the main window is opened from m_MainMenu[0].
        UnityPlayer player = LoggedIn(server);
        Click(player, "m_MainMenu[0]");
        // Button 06 is the last of the seven, so its presence means the grid has been laid out.
        Assert.True(RunUntil(player, () => player.Find("MainWndCn/m_MenuGrid/06") != null, 100));
        // Callers start only after the slide flag clears.
        Assert.True(RunUntil(player, () => !MainScreen.m_bAnime, 100));
        return player;
    }

    [Fact]
    public void TheMainScreenShowsTheStaminaWithItsCountdownAndTheLeadersFace()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = LoggedIn(server);
            // The stamina label is read only once it has text.
            Assert.True(RunUntil(player, () => player.Find("MainScreen/m_AP") != null && Label(player, "MainScreen/m_AP") != "", 100));
            // 45 of 60; [-] is NGUI's color-end markup inside the label.
            Assert.Equal("45[-]/60", Label(player, "MainScreen/m_AP"));
            // The countdown matches m:ss with minutes from 0 to 3.
            Assert.Matches(@"^[0-3]:\d\d$", Label(player, "MainScreen/m_CountDownTime"));
            Assert.Equal("1001", player.Find("MainScreen/m_LeaderFace").GetComponent<UISprite>().spriteName);
            // Without the rename flag, the main screen has no rename button.
            Assert.Null(player.Find("MainScreen/m_Rename"));
        }
    }

    [Fact]
    public void AnAccountThatMustRenameRenamesFromTheMainScreen()
    {
        // With this lFlag value the main screen shows the rename button. After a rename the flag
        // reads 0.
        using (ReplyServer server = SampleServer("net_prt_role_list", RoleWith("lFlag", 0x2000000000000000L)))
        {
            UnityPlayer player = LoggedIn(server);
            // The message is written into the name; Click joins name and message with a space, so
            // this matches passing OnRename separately.
            Click(player, "m_Rename OnRename");
            Assert.True(RunUntil(player, () => player.Find("InputWnd") != null, 30));
            player.Execute("type InputWnd/m_Input Yide");
            Click(player, "InputWnd/m_OK");
            // The new name reaches the main screen's label.
            Assert.True(RunUntil(player, () => Label(player, "MainScreen/m_PlayerName") == "Yide", 200));
            Assert.Equal("Yide", server.ReceivedOf<C2M_Rename>().Single().new_name);
            Assert.Null(player.Find("MainScreen/m_Rename"));
            Assert.Null(player.Find("InputWnd"));
            // After the rename the whole flag field is 0.
            Assert.Equal(0L, GData.PlayerParams.m_SelfData.lFlag);
        }
    }

    [Fact]
    public void RenamingRefusesABadNameWithoutAskingTheServer()
    {
        using (ReplyServer server = SampleServer("net_prt_role_list", RoleWith("lFlag", 0x2000000000000000L)))
        {
            UnityPlayer player = LoggedIn(server);
            Click(player, "m_Rename OnRename");
            // Each pair is a candidate name and the string id of the note it must bring up. The
            // ids are read through _STRINGDATA_, so the check follows the game's text table. The
            // empty name and two other names share id 5605.
            foreach ((string name, string note) in new[] { ("Yi;de", "52"), ("Xuandeyide", "55"), ("", "5605"), ("damn", "5605"), ("GMyide", "5605") })
            {
                player.Execute("type InputWnd/m_Input " + name);
                Click(player, "InputWnd/m_OK");
                // The name is the failure message, so a failing case identifies itself.
                Assert.True(RunUntil(player, () => player.Find("AlertWnd") != null, 30), name);
                Assert.Equal(TELRELIN.GameData._STRINGDATA_.GetString(uint.Parse(note)), Label(player, "AlertWnd/m_Text"));
                Click(player, "AlertWnd/m_OK");
                // The alert is closed and gone before the next name is typed.
                Assert.True(RunUntil(player, () => player.Find("AlertWnd") == null, 30));
            }
            // No case reached the server.
            Assert.Empty(server.ReceivedOf<C2M_Rename>());
            // The rename button is still there for another try.
            Assert.NotNull(player.Find("MainScreen/m_Rename"));
        }
    }

    [Theory]
    [InlineData(1, 8)]
    [InlineData(2, 5216)]
    [InlineData(3, 5259)]
    public void ARefusedRenameShowsItsNoteAndKeepsTheName(int result, uint note)
    {
        // The role keeps the rename flag, and the rename reply is swapped for one carrying the
        // given result.
        using (ReplyServer server = Server(("net_prt_role_list", RoleWith("lFlag", 0x2000000000000000L)),
            ("C2M_Rename", "[{\"ID\": \"net_prt_rename\", \"result\": " + result + ", \"new_name\": \"Yide\"}]")))
        {
            UnityPlayer player = LoggedIn(server);
            Click(player, "m_Rename OnRename");
            player.Execute("type InputWnd/m_Input Yide");
            Click(player, "InputWnd/m_OK");
            Assert.True(RunUntil(player, () => player.Find("AlertWnd") != null, 100));
            // Each result number maps to the string id of its note.
            Assert.Equal(TELRELIN.GameData._STRINGDATA_.GetString(note), Label(player, "AlertWnd/m_Text"));
            // The local name stays as it was.
            Assert.Equal("Xuande", GData.PlayerParams.m_SelfData.pName);
            Assert.NotNull(player.Find("MainScreen/m_Rename"));
            // The input window stays open after the refusal.
            Assert.NotNull(player.Find("InputWnd"));
        }
    }

    [Fact]
    public void ANamelessPlayerCreatesARoleFirst()
    {
        // An empty role name sends log-in to role creation.
        using (ReplyServer server = SampleServer("net_prt_role_list", RoleWith("pName", "")))
        {
            UnityPlayer player = LoggedIn(server);
            // Waits for the creation window with its name input already holding "Mengde".
            Assert.True(RunUntil(player, () => player.Find("CreateRoleWnd/m_NameInput") != null
                && player.Find("CreateRoleWnd/m_NameInput").GetComponent<UIInput>().text == "Mengde", 100));
            // The main-window data is not requested while no role exists.
            Assert.Empty(server.ReceivedOf<C2M_LoadMainWndData>());
            Click(player, "CreateRoleWnd/m_OKBtn");
            Assert.True(RunUntil(player, () => player.Find("MainScreen/MainWndCn") != null, 100));
            // One creation request carries the prefilled name.
            Assert.Equal("Mengde", server.ReceivedOf<C2M_CreateRole>().Single().pName);
            // The main screen then shows the new role at level 1.
            Assert.Equal(("Mengde", "1"), (Label(player, "MainScreen/m_PlayerName"), Label(player, "MainScreen/m_Level")));
            Assert.Null(player.Find("CreateRoleWnd"));
        }
    }

    [Fact]
    public void TheMainWindowListsItsButtonsWithTheMailBadgeAndOpensTheSettings()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = AtMainWindow(server);
            // The seven buttons are named 00 to 06, and each title label is read in order.
            string[] titles = Enumerable.Range(0, 7).Select(i => Label(player, "m_MenuGrid/0" + i + "/m_Title")).ToArray();
            Assert.Equal(new[] { "Lord", "Items", "Quests", "Workshop", "Adventure", "Settings", "Events" }, titles);
            // The mail badge shows 2.
            Assert.True(RunUntil(player, () => player.Find("MainWndCn/m_MailCounterLabel") != null && Label(player, "MainWndCn/m_MailCounterLabel") == "2", 100));
            // At least one count request was sent for the badge.
            Assert.NotEmpty(server.ReceivedOf<C2M_GetCountByBtnMenuWnd>());
            Click(player, "m_MenuGrid/05");
            Assert.True(RunUntil(player, () => player.Find("MainScreen/SettingList") != null, 100));
            // Opening the settings list replaces the main window.
            Assert.Null(player.Find("MainWndCn"));
        }
    }

    [Fact]
    public void TheWorkshopResearchesATechWithAFreePointAndResetsThem()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = AtMainWindow(server);
            Click(player, "m_MenuGrid/03");
            Assert.True(RunUntil(player, () => player.Find("WorkShopWnd/m_PointLabel") != null, 100));
            // Window title, Drills at level 1, Forge at level 0, and two tech points.
            Assert.Equal(("Workshop", "Drills Lv.1", "Forge Lv.0", "Tech points: 2"), (Label(player, "MainScreen/m_WndTitle"), Label(player, "m_TechLabels[0]"), Label(player, "m_TechLabels[1]"), Label(player, "m_PointLabel")));
            Click(player, "m_TechLabels[1]");
            Click(player, "m_WorkShopMenu/m_ResearchBtn");
            Assert.True(RunUntil(player, () => Label(player, "m_PointLabel") == "Tech points: 1", 100));
            // Researching Forge sends tech id 2 and spends one point, taking the points from 2 to
            // 1.
            Assert.Equal(2u, server.ReceivedOf<C2M_TechResearch>().Single().uTechID);
            Assert.Equal("Forge Lv.1", Label(player, "m_TechLabels[1]"));

            // Drills is researched already: the server refuses and nothing changes.
            Click(player, "m_TechLabels[0]");
            Click(player, "m_WorkShopMenu/m_ResearchBtn");
            // Researching Drills again gets a refusal alert.
            Assert.True(RunUntil(player, () => player.Find("AlertWnd") != null, 100));
            Assert.Equal("The request failed.", Label(player, "AlertWnd/m_Text"));
            // The points are still 1 after the refusal.
            Assert.Equal("Tech points: 1", Label(player, "m_PointLabel"));
            Click(player, "AlertWnd/m_OK");

            Click(player, "WorkShopWnd/m_ResetBtn");
            // Reset gives back every point: the 1 left, plus 1 from Drills and 1 from Forge, makes
            // 3.
            Assert.True(RunUntil(player, () => Label(player, "m_PointLabel") == "Tech points: 3", 100));
            // Forge is back at level 0, and the main screen's point label shows 80.
            Assert.Equal(("Forge Lv.0", "80"), (Label(player, "m_TechLabels[1]"), Label(player, "MainScreen/m_Point")));
        }
    }

    [Theory]
    [InlineData(2, "Lord,Items,Quests,Settings,Events")]
    [InlineData(4, "Lord,Items,Quests,Workshop,Settings,Events")]
    public void TheMainWindowLeavesOutTheButtonsAboveThePlayersLevel(int level, string titles)
    {
        // Only the role's level changes.
        using (ReplyServer server = SampleServer("net_prt_role_list", RoleWith("nLevel", level)))
        {
            UnityPlayer player = LoggedIn(server);
            Click(player, "m_MainMenu[0]");
            Assert.True(RunUntil(player, () => player.Find("MainWndCn/m_MenuGrid/00") != null, 100));
            // Buttons above the player's level are not created, so the titles are collected only
            // from slots that exist. Level 2 lacks both Workshop and Adventure, and level 4 lacks
            // only Adventure.
            Assert.Equal(titles, string.Join(",", Enumerable.Range(0, 7).Where(i => player.Find("m_MenuGrid/0" + i) != null).Select(i => Label(player, "m_MenuGrid/0" + i + "/m_Title"))));
        }
    }

    [Fact]
    public void SettingsSwitchTheMusicOffAndListTheHelp()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = AtMainWindow(server);
            Click(player, "m_MenuGrid/05");
            Click(player, "SettingList/m_SystemSettingBtn");
            // Waits for the music off area inside the system settings.
            Assert.True(RunUntil(player, () => player.Find("SystemSettingWnd/m_BGMBtn/m_OffArea") != null, 100));
            try
            {
                Click(player, "SystemSettingWnd/m_BGMBtn/m_OffArea");
                Assert.Equal("OFF", player.Find("SystemSettingWnd/m_BGMBtn/m_Btn").GetComponent<UISprite>().spriteName);
                // The off area sets the switch sprite to OFF and the music volume to 0.
                Assert.Equal(0f, GData.soundManager.BgmVolume);
                // Escape goes from the system settings back to the settings list.
                player.Execute("key Escape");
                Assert.True(RunUntil(player, () => player.Find("SettingList") != null, 100));
                // The volume is stored under BGMValue. The default of 1 makes a missing key fail
                // the check.
                Assert.Equal(0f, PlayerPrefs.GetFloat("BGMValue", 1));
                Click(player, "SettingList/m_HelpBtn");
                Assert.True(RunUntil(player, () => player.Find("HelpWnd/m_Table") != null, 100));
                // The help table's first entry is titled Heroes.
                Assert.Equal("Heroes", Label(player, "HelpWnd/m_Table/001/m_Title"));
            }
            finally
            {
                // The stored volume goes back to 1 even if an assertion failed.
                PlayerPrefs.SetFloat("BGMValue", 1);
            }
        }
    }

    [Fact]
    public void TheSettingsListOpensTheAnnouncementsTheServerSends()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = AtMainWindow(server);
            // The count is taken before the click, since requests may already have been made; the
            // click must add exactly one.
            int before = server.ReceivedOf<C2M_LoadAnnounces>().Count;
            Click(player, "m_MenuGrid/05");
            Click(player, "SettingList/m_AnnounceBtn");
            // The announcement content ends with the link the reply gives.
            Assert.True(RunUntil(player, () => player.Find("AnnounceWnd/m_Content") != null && Label(player, "AnnounceWnd/m_Content").EndsWith("maintenance.html"), 100));
            Assert.Equal(before + 1, server.ReceivedOf<C2M_LoadAnnounces>().Count);
            // Opening the announcements replaces the settings list.
            Assert.Null(player.Find("SettingList"));
        }
    }

    static UnityPlayer ReadingTheGiftMail(ReplyServer server)
    {
        // Opens the mailbox, waits for at least two mails (#1 exists), then opens the first,
        // unsuffixed one. In the sample that is the gift mail.
        UnityPlayer player = AtMainWindow(server);
        Click(player, "MainWndCn/m_MailBtn");
        Assert.True(RunUntil(player, () => player.Find("MailObj#1") != null, 100));
        Click(player, "MailObj");
        // The respond button means the read view is ready.
        Assert.True(RunUntil(player, () => player.Find("MailRead/m_Respond") != null, 100));
        return player;
    }

    [Fact]
    public void AMailIsReadItsGiftTakenAndItIsDeleted()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = ReadingTheGiftMail(server);
            Assert.Equal(("Welcome gift", "A gift for a new lord.", "x1000"), (Label(player, "MailRead/m_Title"), Label(player, "MailRead/m_Content"), Label(player, "MailRead/m_Grid/GiftObj/m_Num")));
            // Opening the mail requested mail 9002.
            Assert.Equal(9002L, server.ReceivedOf<C2M_LoadMailData>().Single().lID);
            // A player's mail read next, with the gift still untaken, is answered, not claimed.
            MailWnd mailbox = player.Find("MailWnd").GetComponent<MailWnd>();
            // Waits for the mailbox animation to end before tapping another mail.
            Assert.True(RunUntil(player, () => !mailbox.m_bPlayAnim, 100));
            Click(player, "MailObj#1");
            Assert.True(RunUntil(player, () => Label(player, "MailRead/m_Title") == "Hello", 100));
            Click(player, "MailRead/m_Respond");
            // Responding to a player's mail opens the write window addressed to its sender.
            Assert.True(RunUntil(player, () => player.Find("MailWrite/m_Receiver") != null && Label(player, "MailWrite/m_Receiver") == "Yunchang", 100));
            // That response did not claim any gift.
            Assert.Empty(server.ReceivedOf<C2M_GetMailGift>());
            Assert.True(RunUntil(player, () => !mailbox.m_bPlayAnim, 100));
            Click(player, "MailObj");
            // Back on the gift mail, waits until its title shows.
            Assert.True(RunUntil(player, () => player.Find("MailRead/m_Title") != null && Label(player, "MailRead/m_Title") == "Welcome gift", 100));
            Click(player, "MailRead/m_Respond");
            // Responding here claims the gift: money goes from 52000, the amount the refusal test
            // checks, to 53000.
            Assert.True(RunUntil(player, () => Label(player, "MainScreen/m_Money") == "53000", 100));
            Assert.Equal(9002L, server.ReceivedOf<C2M_GetMailGift>().Single().lID);
            // Item 1012 is at 4 after the claim.
            Assert.Equal(4u, GData.PlayerParams.FindItem(1012).uNum);
            // Once the gift is claimed the respond button is gone.
            Assert.Null(player.Find("MailRead/m_Respond"));
            Click(player, "MailRead/m_Delete");
            // Deleting leaves a single mail, so #1 disappears.
            Assert.True(RunUntil(player, () => player.Find("MailObj#1") == null, 100));
            Assert.Equal(9002L, server.ReceivedOf<C2M_DeleteMail>().Single().lID);
            // The mail left is the player's mail.
            Assert.Equal("Hello", Label(player, "MailObj/m_MailTitle"));
        }
    }

    [Theory]
    [InlineData(1, 5216)]
    [InlineData(3, 4917)]
    [InlineData(4, 4918)]
    [InlineData(5, 5635)]
    [InlineData(6, 4807)]
    [InlineData(7, 5634)]
    public void ARefusedMailGiftShowsItsNote(int result, uint note)
    {
        // The gift reply is swapped for one carrying the given result.
        using (ReplyServer server = SampleServer("C2M_GetMailGift", "[{\"ID\": \"M2C_GetMailGift\", \"eResult\": " + result + "}]"))
        {
            UnityPlayer player = ReadingTheGiftMail(server);
            Click(player, "MailRead/m_Respond");
            // Result 4 brings up a yes/no alert; every other row brings up a plain alert.
            string alert = result == 4 ? "AlertYesNo" : "AlertWnd";
            Assert.True(RunUntil(player, () => player.Find(alert) != null, 100));
            Assert.Equal(TELRELIN.GameData._STRINGDATA_.GetString(note), Label(player, alert + "/m_Text"));
            // A refused claim leaves the money at 52000.
            Assert.Equal(52000, GData.PlayerParams.m_SelfData.nMoney);
            // The respond button stays for another attempt.
            Assert.NotNull(player.Find("MailRead/m_Respond"));
        }
    }

    [Fact]
    public void TheGiftBoxOpensFromTheMainScreenAndShowsAGift()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = LoggedIn(server);
            // The top menu is clicked with the message that builds and opens the gift box.
            Click(player, "m_TopMenu CreateAndOpenGiftBoxWnd");
            // Waits for the twentieth gift (#19) in the list.
            Assert.True(RunUntil(player, () => player.Find("GiftBoxWnd/m_GiftList/GiftBoxObj#19") != null, 100));
            Click(player, "GiftBoxObj");
            // The first gift lays out twelve items (#0 to #11).
            Assert.True(RunUntil(player, () => player.Find("GiftBoxWnd/GiftRead/m_Grid/GiftItem#11") != null, 100));
            // Read again, the gift lays out its items anew instead of adding to them.
            Click(player, "GiftBoxObj");
            // No #12 after the second read, so the count stayed at twelve instead of doubling.
            Assert.Null(player.Find("GiftBoxWnd/GiftRead/m_Grid/GiftItem#12"));
        }
    }

    [Fact]
    public void EscapeGoesBackToTheMainWindowThenAsksToQuit()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = AtMainWindow(server);
            Click(player, "MainWndCn/m_MailBtn");
            // Waits for the mail list and for no pending connection.
            Assert.True(RunUntil(player, () => player.Find("MailObj") != null && TELRELIN.NetworkTasks.NetworkTask.m_Connecting == null, 100));
            player.Execute("key Escape");
            // The first Escape starts the main window sliding back.
            Assert.True(MainScreen.m_bAnime);
            player.Execute("key Escape"); // ignored while the menu slides in
            // Waits until the window is back and the slide has ended.
            Assert.True(RunUntil(player, () => player.Find("MainWndCn") != null && !MainScreen.m_bAnime, 100));
            Assert.Null(player.Find("AlertYesNo"));
            // The mailbox closed, and no quit question was asked.
            Assert.Null(player.Find("MailWnd"));
            Assert.True(RunUntil(player, () => TELRELIN.NetworkTasks.NetworkTask.m_Connecting == null, 100));
            player.Execute("key Escape");
            // At the main window, Escape asks to quit.
            Assert.True(RunUntil(player, () => player.Find("AlertYesNo") != null, 100));
            Assert.Equal("Quit the game?", Label(player, "AlertYesNo/m_Text"));
            try
            {
                Click(player, "AlertYesNo/m_Yes");
                // Yes requests the quit from the engine.
                Assert.True(Engine.QuitRequested);
            }
            finally
            {
                // The game's quit flag is cleared so the request does not carry into later tests.
                GameMainObject.m_DoQuitGame = false;
            }
        }
    }

    static Oblefen.Tasks.MainTask Main()
    {
        // The current main task, or null when none is registered.
        return (Oblefen.Tasks.MainTask)GData.GetTask(TaskType.MainTask);
    }

    [Fact]
    public void ADroppedConnectionOffersTheResendWindowWhichLogsInAgain()
    {
        UnityPlayer player;
        using (ReplyServer server = SampleServer())
        {
            // Log-in against the first server, which is disposed at the end of this block and so
            // drops the connection.
            player = LoggedIn(server);
            // Waits until the main screen is filled and no request is pending, so the drop happens
            // with nothing in flight.
            Assert.True(RunUntil(player, () => player.Find("MainScreen/m_EXP") != null && Label(player, "MainScreen/m_EXP") != "" && TELRELIN.NetworkTasks.NetworkTask.m_Connecting == null, 100));
        }
        // The main task notices the lost connection.
        Assert.True(RunUntil(player, () => !Main().bConnected, 100));
        // The old task is kept so the reconnect can be seen to replace it.
        Oblefen.Tasks.MainTask before = Main();
        Click(player, "m_MainMenu[1]");
        // A click that needs the server brings up the resend window.
        Assert.True(RunUntil(player, () => player.Find("RePostPacketWnd") != null, 300));
        // The title task was not started.
        Assert.Null(GData.GetTask(TaskType.TitleTask));
        using (ReplyServer server = SampleServer())
        {
            Click(player, "RePostPacketWnd/m_OK");
            // With a new server up, OK creates a new main task that connects.
            Assert.True(RunUntil(player, () => Main() != null && Main() != before && Main().bConnected, 300));
            // The reconnect logs in to the map once.
            Assert.Single(server.ReceivedOf<C2M_MapLogin>());
            Assert.Null(player.Find("RePostPacketWnd"));
            // The main screen shows the player's name again.
            Assert.True(RunUntil(player, () => player.Find("MainScreen/m_PlayerName") != null && Label(player, "MainScreen/m_PlayerName") == "Xuande", 300));
        }
    }

    [Fact]
    public void AnUnansweredRequestTimesOutAndTheNextOneReconnects()
    {
        // An empty reply list leaves the mail-list request unanswered.
        using (ReplyServer server = SampleServer("C2M_LoadMailList", "[]"))
        {
            UnityPlayer player = AtMainWindow(server);
            Assert.True(RunUntil(player, () => TELRELIN.NetworkTasks.NetworkTask.m_Connecting == null, 100));
            Click(player, "MainWndCn/m_MailBtn");
            // The connecting indicator appears while the request waits.
            Assert.True(RunUntil(player, () => player.Find("Connecting") != null, 30));
            player.Execute("key Escape");
            // Escape does not close the mailbox while the request waits.
            Assert.NotNull(player.Find("MailWnd"));
            Oblefen.Tasks.MainTask before = Main();
            // The wait ends when the indicator goes away.
            Assert.True(RunUntil(player, () => player.Find("Connecting") == null, 300));
            // The task that timed out is now disconnected.
            Assert.True(RunUntil(player, () => !before.bConnected, 100));
            Click(player, "m_MainMenu[0]");
            // The next click builds a new, connected main task.
            Assert.True(RunUntil(player, () => Main() != null && Main() != before && Main().bConnected, 300));
            // Two map log-ins in total: the first log-in and the reconnect.
            Assert.Equal(2, server.ReceivedOf<C2M_MapLogin>().Count);
        }
    }

    [Fact]
    public void TheServersDisconnectEndsTheSessionAndOkStartsAgain()
    {
        // The mail-list reply tells the client it is disconnected.
        using (ReplyServer server = SampleServer("C2M_LoadMailList", "[{\"ID\": \"net_prt_disconnect\"}]"))
        {
            UnityPlayer player = AtMainWindow(server);
            Click(player, "MainWndCn/m_MailBtn");
            Assert.True(RunUntil(player, () => player.Find("AlertWndNoNetwork") != null, 100));
            // The no-network alert appears, and the main task is gone.
            Assert.Null(GData.GetTask(TaskType.MainTask));
            Click(player, "AlertWndNoNetwork/m_OK");
            // OK returns to the start button.
            Assert.True(RunUntil(player, () => player.Find("StartBtn") != null, 300));
            // The main screen was torn down.
            Assert.Null(player.Find("MainScreen"));
        }
    }

    [Fact]
    public void AnUnsetGuideFlagRunsItsStepUntilTheServersSelfDataSetsIt()
    {
        // FIRST_PARTY_TITLE: the main window, shown after log-in, saves the party with its first place emptied and opens
        // the team edit; the flag comes back set in the server's self data, as no client code sets it.
        JObject self = (JObject)JArray.Parse(RoleWith("lNewHandFlag", -1L))[0]["Roles"][0];
        // The swapped save-party reply first returns the party, then self data with every flag bit
        // set (-1), which sets the guide's flag on the client.
        string saved = "[{\"ID\": \"net_prt_save_party\", \"Party\": {\"lMain2\": 502, \"lMain3\": 503}}, {\"ID\": \"M2C_SelfData\", \"SelfData\": " + self + "}]";
        // The role starts with every flag bit set except FIRST_PARTY_TITLE, so that step is the
        // only guide that runs.
        using (ReplyServer server = Server(("net_prt_role_list", RoleWith("lNewHandFlag", -1L & ~(long)PlayerDBData.NEW_HAND_FLAG.FIRST_PARTY_TITLE)), ("C2M_SaveParty", saved)))
        {
            UnityPlayer player = LoggedIn(server);
            Assert.True(RunUntil(player, () => player.Find("MainScreen/PartyWnd") != null, 100));
            // The party is saved with its first place at 0 and 502 and 503 after it.
            Assert.Equal(new long[] { 0, 502, 503, 0, 0, 0 }, server.ReceivedOf<C2M_SaveParty>().Single().HeroUniqIDs);
            // The flag is set once the self data in the reply has been applied.
            Assert.True(RunUntil(player, () => GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_PARTY_TITLE), 100));
            Click(player, "m_MainMenu[0]");
            // The main window goes on to what follows the guides (the announcements once a run, or its menu).
            Assert.True(RunUntil(player, () => (player.Find("MainScreen/MainWndCn") ?? player.Find("MainScreen/AnnounceWnd")) != null && player.Find("MainScreen/PartyWnd") == null, 100));
            // Ten frames give the guide room to run again if it were going to.
            player.Frames(10);
            // Still a single save with that party, so the guide did not repeat.
            Assert.Single(server.ReceivedOf<C2M_SaveParty>(), p => p.HeroUniqIDs.SequenceEqual(new long[] { 0, 502, 503, 0, 0, 0 }));
            Assert.Null(player.Find("MainScreen/PartyWnd"));
        }
    }
}

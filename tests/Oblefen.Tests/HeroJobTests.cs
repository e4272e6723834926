/*
 * Drives the hero screens through UnityPlayer the way a player would: it clicks named UI objects,
 * then checks labels, the client state in GData.PlayerParams and the requests the ReplyServer
 * recorded. Each test builds a server from sample-replies.json, either unchanged through
 * SampleServer or through Sample, which first hands the parsed JSON to an editing lambda. HeroMenu
 * logs in, opens the hero tab and taps one hero's ball, so most tests start from that hero's menu.
 * Click, Shows and Note each wait for their object before acting or reading. Tests that write
 * PlayerPrefs put the value back in finally, because it outlives the test.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using GameServer;
using Player;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using Xunit;
using static StartTests;

/// <summary>The hero jobs as the player runs them from the main screen against the server stand-in.</summary>
[Collection("GameData")]
public class HeroJobTests
{
    // The sample player's heroes (Liu Bei 501, the main hero, is not used here).
    const long GUAN_YU = 502, ZHANG_FEI = 503, LU_BU = 505;

    /// <summary>
    /// Waits for the object and fails with its name as the message if it never appears. Two more
    /// frames pass before the click command is sent. An optional message is appended after the name
    /// so that a particular handler such as OnSubmit receives the click.
    /// </summary>
    static void Click(UnityPlayer player, string name, string message = "")
    {
        Assert.True(RunUntil(player, () => player.Find(name) != null, 100), name);
        player.Frames(2);
        player.Execute("click " + name + " " + message);
    }

    /// <summary>
    /// Waits until the object exists and its label equals text. On failure the message holds the
    /// label actually read, or "missing" when the object never appeared, which separates an absent
    /// window from a wrong value.
    /// </summary>
    static void Shows(UnityPlayer player, string name, string text)
    {
        Assert.True(RunUntil(player, () => player.Find(name) != null && Label(player, name) == text, 100),
            name + ": " + (player.Find(name) != null ? Label(player, name) : "missing"));
    }

    /// <summary>The sample replies with a change made to them.</summary>
    static ReplyServer Sample(Action<JObject> change)
    {
        // The file is parsed again on each call, so the edits one test makes never reach another
        // test's server.
        JObject all = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sample-replies.json")));
        // The edit runs before the server is built, so the server answers with the changed replies
        // from the first request on.
        change(all);
        ReplyServer server = new ReplyServer(all, GameServer.Program.ShippedPort());
        server.Start();
        return server;
    }

    /// <summary>
    /// The first role of the first role-list reply, which is the player's own data at log-in. Tests
    /// change fields here such as nMoney and nInteractive.
    /// </summary>
    static JObject Self(JObject all) { return (JObject)all["net_prt_role_list"][0]["Roles"][0]; }

    /// <summary>
    /// The first main-window data reply. It holds the HeroFeelings and ItemDatas that the affection
    /// tests change.
    /// </summary>
    static JObject MainData(JObject all) { return (JObject)all["C2M_LoadMainWndData"][0]; }

    /// <summary>
    /// Opens the hero tab (m_MainMenu[2]), waits for the first hero ball, then taps the ball whose
    /// HeroBall data holds the given unique id. The balls are told apart only by a #index suffix,
    /// so the ball is chosen by its data and clicked through UICamera directly.
    /// </summary>
    static UnityPlayer HeroMenu(ReplyServer server, long hero)
    {
        // Log-in comes first; the hero tab is only reachable from the main screen.
        UnityPlayer player = LoggedIn(server);
        Click(player, "m_MainMenu[2]");
        Assert.True(RunUntil(player, () => player.Find("HeroSelectWnd/m_HeroBallBtn") != null, 100));
        player.Frames(2);
        UICamera.Click(Ball(player, hero));
        // The menu counts as open once its hero-name label exists; callers read the labels right
        // after this.
        Assert.True(RunUntil(player, () => player.Find("HeroMenuWnd/m_HeroName") != null, 100));
        return player;
    }

    /// <summary>
    /// Yields name#0, name#1 and so on, and stops at the first index not found. A gap in the
    /// numbering therefore ends the sequence early.
    /// </summary>
    static System.Collections.Generic.IEnumerable<GameObject> All(UnityPlayer player, string name)
    {
        // Each found object is looked up twice, once for the test and once for the yield.
        for (int i = 0; player.Find(name + "#" + i) != null; i++)
            yield return player.Find(name + "#" + i);
    }

    /// <summary>
    /// First throws when no ball holds the id, for example a hero that was sold or eaten earlier in
    /// the same test.
    /// </summary>
    static GameObject Ball(UnityPlayer player, long uid)
    {
        // The id lives on the HeroBall component of the ball's parent, not on the button object
        // itself.
        return All(player, "HeroSelectWnd/m_HeroBallBtn").First(b => b.transform.parent.GetComponent<HeroBall>().m_HeroDBData.lUniqID == uid);
    }

    /// <summary>
    /// Waits for the alert and returns its text. Refusal tests pair this with a check that no
    /// request reached the server.
    /// </summary>
    static string Note(UnityPlayer player)
    {
        Assert.True(RunUntil(player, () => player.Find("AlertWnd/m_Text") != null, 100));
        return Label(player, "AlertWnd/m_Text");
    }

    [Fact]
    public void TheHeroTabListsTheHeroesAndKeepsTheSortChosen()
    {
        using (ReplyServer server = SampleServer())
        {
            try
            {
                UnityPlayer player = LoggedIn(server);
                Click(player, "m_MainMenu[2]");
                // "4/50" means four heroes held against a limit of fifty.
                Shows(player, "HeroSelectWnd/m_LabelHeroNum", "4/50");
                // The drag grid holds one child per hero, so the count matches the 4 in the label.
                Assert.Equal(4, player.Find("m_DragPanelGrid").transform.childCount);
                // m_LabelTip opens the sort choices before a sort button can be tapped.
                Click(player, "m_LabelTip");
                Click(player, "m_SortHeroByRankDownBtn");
                // Lower rank first, then higher level: the balls' names are their places.
                Assert.Equal(new[] { "000001995", "000002988", "000002992", "000009966" }, All(player, "HeroSelectWnd/m_HeroBallBtn").Select(b => b.transform.parent.name).OrderBy(n => n));
                // Under this sort, hero 503 sorts first: its ball's parent carries the smallest
                // place name.
                Assert.Equal("000001995", Ball(player, 503).transform.parent.name);
                // The chosen sort is stored in PlayerPrefs, and this sort is expected as 8. The
                // finally block sets the key back to 0 so later tests do not inherit it.
                Assert.Equal(8, PlayerPrefs.GetInt(SVR_DEFINE.PPKEYS_HERO_SELECT_SORT));
                Click(player, "m_MainMenu[0]");
                // Leaving for the main window and coming back rebuilds the tab from the stored
                // sort.
                Click(player, "m_MainMenu[2]");
                // The rebuilt tab's tip must be string 1171, which shows that the stored choice
                // was read back.
                Shows(player, "HeroSelectWnd/m_LabelTip", _STRINGDATA_.GetString(1171));
                // A long press opens the hero's detail instead of its menu.
                UICamera.Press(Ball(player, 502), true);
                // The detail window opens while the press is still held, before the release.
                Shows(player, "HeroDetailWnd/m_HeroName", "Guan Yu");
                UICamera.Press(Ball(player, 502), false);
                // Three frames after the release let any tap handling run.
                player.Frames(3);
                // No hero menu appeared, so the long press was not also taken as a tap.
                Assert.Null(player.Find("HeroMenuWnd"));
            }
            finally
            {
                // The sort key is written back even when an assertion failed.
                PlayerPrefs.SetInt(SVR_DEFINE.PPKEYS_HERO_SELECT_SORT, 0);
            }
        }
    }

    [Fact]
    public void TheHeroMenuShowsTheHeroAndSellingRemovesIt()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = HeroMenu(server, ZHANG_FEI);
            // Name, level and cost labels for hero 503 as the sample gives them.
            Assert.Equal(("Zhang Fei", "Lv.5", "Cost:4"), (Label(player, "HeroMenuWnd/m_HeroName"), Label(player, "HeroMenuWnd/m_HeroLv"), Label(player, "HeroMenuWnd/m_HeroCost")));
            // m_Btns[5] asks for confirmation before anything is sent; m_Yes then sends the sale.
            Click(player, "HeroMenuWnd/m_Btns[5]");
            Click(player, "AlertYesNo/m_Yes");
            // Waits until 503 is gone from the client's hero table.
            Assert.True(RunUntil(player, () => !GData.PlayerParams.m_HeroDatas.ContainsKey(503), 100));
            // The sale request carries an array of ids, here 503 alone.
            Assert.Equal(new long[] { 503 }, server.ReceivedOf<C2M_FireHero>().Single().lUniqID);
            // The count drops from 4/50 to 3/50.
            Shows(player, "HeroSelectWnd/m_LabelHeroNum", "3/50");
        }
    }

    [Fact]
    public void TheDetailShowsTheHeroAndLocksIt()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = HeroMenu(server, GUAN_YU);
            // m_Btns[4] opens the detail window.
            Click(player, "HeroMenuWnd/m_Btns[4]");
            Shows(player, "HeroDetailWnd/m_HeroName", "Guan Yu");
            // Level 8, experience 200 of 800, and the first skill's name.
            Assert.Equal(("8", "200/800", "Front: Charge"), (Label(player, "HeroDetailWnd/m_Level"), Label(player, "HeroDetailWnd/m_ExpNum"), Label(player, "HeroDetailWnd/m_SkillName[0]")));
            // Seventeen voice lines; those from the eighth on wait for hero level 10.
            Assert.Equal(17, player.Find("HeroDetailWnd/m_VoiceGrid").transform.childCount);
            // Voice entries are named by a three-digit index. 000, the first, has no lock. 007,
            // the eighth, is locked because the hero is level 8, below the 10 it needs.
            Assert.Equal((false, true), (player.Find("m_VoiceGrid/000/m_Lock") != null, player.Find("m_VoiceGrid/007/m_Lock") != null));
            Click(player, "HeroDetailWnd/m_DialogBtn");
            // The dialog button opens TalkWnd inside the detail window.
            Assert.True(RunUntil(player, () => player.Find("HeroDetailWnd/TalkWnd") != null, 100));
            Click(player, "HeroDetailWnd/m_LockBtn");
            // The lock icon's sprite changes to hero_lock_btn once the lock takes effect.
            Assert.True(RunUntil(player, () => player.Find("m_LockIcon").GetComponent<UISprite>().spriteName == "hero_lock_btn", 100));
            C2M_LockHero sent = server.ReceivedOf<C2M_LockHero>().Single();
            // The lock request carries hero 502 and true.
            Assert.Equal((502L, true), (sent.lUniqID, sent.bLock));
        }
    }

    [Fact]
    public void TheProfileChangesTheMainHeroAndTheMessage()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = LoggedIn(server);
            Click(player, "m_MainMenu[0]");
            // m_MenuGrid/00 in the main window opens the profile window, which shows the same 4/50
            // count as the hero tab.
            Click(player, "m_MenuGrid/00");
            Shows(player, "ChangeMainHeroWnd/m_HeroNum", "4/50");
            // The rename button is absent under the default log-in; the JP test below finds it.
            Assert.Null(player.Find("ChangeMainHeroWnd/m_Rename"));
            Click(player, "m_OpenSelectHeroWndBtn");
            // In the sample, the first ball in the select window is hero 502, so picking it makes
            // 502 the main hero.
            Click(player, "AlertHeroSelectWnd/m_HeroBallBtn#0");
            Assert.True(RunUntil(player, () => GData.PlayerParams.GetMainHero().lUniqID == 502, 100));
            // Exactly one main-hero request was sent, carrying 502.
            Assert.Equal(502, server.ReceivedOf<C2M_ChangeMainHero>().Single().lUniqID);
            // Typing only fills the input field.
            player.Execute("type ChangeMainHeroWnd/m_Input Peach garden");
            // The OnSubmit message on the write button is what sends the text.
            Click(player, "m_WriteMessageBtn", "OnSubmit");
            Assert.True(RunUntil(player, () => GData.PlayerParams.m_SelfData.pMessage == "Peach garden", 100));
            // The request carries the typed text unchanged.
            Assert.Equal("Peach garden", server.ReceivedOf<C2M_ChangeMessage>().Single().pMessage);
        }
    }

    [Fact]
    public void InJapanTheProfileRenames()
    {
        using (ReplyServer server = SampleServer())
        {
            // Logs in with "JP". Under that log-in the profile offers m_Rename.
            UnityPlayer player = LoggedIn(server, "JP");
            // The main screen's menu button here shows the main hero and opens the menu (a prefab's button message).
            Click(player, "MainScreen/m_CheckboxSprite", "OpenSelectMenu");
            // The button menu's main-hero button opens the same profile window.
            Click(player, "BtnMenuWnd/m_MainHeroBtn");
            Click(player, "ChangeMainHeroWnd/m_Rename");
            // The new name goes into the input window that m_Rename opened.
            player.Execute("type InputWnd/m_Input Yide");
            Click(player, "InputWnd/m_OK");
            // The profile shows the new name once the rename has gone through.
            Shows(player, "ChangeMainHeroWnd/m_PlayerName", "Yide");
            // One rename request carries the name, and the local name is updated to match.
            Assert.Equal(("Yide", "Yide"), (server.ReceivedOf<C2M_Rename>().Single().new_name, GData.PlayerParams.m_SelfData.pName));
        }
    }

    [Fact]
    public void ARankTenHeroAwakens()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = HeroMenu(server, LU_BU);
            // On hero 505, m_Btns[3] opens the awakening window, while on 503 the same button
            // opens rank-up (see the rank-up test).
            Click(player, "HeroMenuWnd/m_Btns[3]");
            Shows(player, "HeroRankUpAwakeningWnd/m_AwakeningTypeBtnLabel[0]", "Deified");
            // Needs one of the item, one is owned, and the money cost is 5000.
            Assert.Equal(("X1", "Owned:1", "Money5000"), (Label(player, "m_LabelNeedNum[0]"), Label(player, "m_LabelOwnNum[0]"), Label(player, "m_AcceptBtnCost")));
            // To the special item, which the player lacks, and back: the items held count again.
            Click(player, "m_ChangeBtn");
            Click(player, "m_ChangeBtn");
            // After switching back to the ordinary item, the accept button asks before using it.
            Click(player, "m_AwakeningAccept");
            // The confirmation names the item and the 2 held.
            Assert.Equal("Awaken (Deified) with Challenge Token?\nChallenge Token held: 2\nUse it?", Label(player, "AlertYesNo/m_Text"));
            Click(player, "AlertYesNo/m_Yes");
            // Awakening shows up as hero 505's data id changing to 10007.
            Assert.True(RunUntil(player, () => GData.PlayerParams.GetHeroDataBylUniqID(505).uXID == 10007, 100));
            // Exactly one awakening request was sent.
            Assert.Single(server.ReceivedOf<C2M_AwakeningRankUp>());
        }
    }

    [Fact]
    public void AnInteractionRaisesTheAffectionAndTheQuestGivesItsReward()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = HeroMenu(server, GUAN_YU);
            // m_Btns[7] opens the affection window for the hero.
            Click(player, "HeroMenuWnd/m_Btns[7]");
            // Five interactions remain, and the affection shows 6.0%.
            Shows(player, "PrincessWnd/m_ProduceTime", "Interactions left: 5");
            Assert.Equal("6.0%", Label(player, "PrincessWnd/m_LikePoint"));
            // m_GotoBtns[1] performs one interaction and opens its result window.
            Click(player, "PrincessWnd/m_GotoBtns[1]");
            Assert.True(RunUntil(player, () => player.Find("LikeAbilityWnd") != null, 100));
            // One interaction request for picture 1002. Afterwards favorability is 80 and
            // interactions have gone from 5 to 4.
            Assert.Equal((1002u, 80, 4), (server.ReceivedOf<C2M_PrincessMaker>().Single().uXID, GData.PlayerParams.m_HeroFeelings[1002].iFavorability, GData.PlayerParams.GetInteractive()));
            // The result window is tapped to dismiss it before the quest button is used.
            Click(player, "LikeAbilityWnd");
            Click(player, "PrincessWnd/m_GotoBtns[0]");
            // m_GotoBtns[0] opens the quest window, and its reward button claims the quest.
            Click(player, "PrincessQuestWnd/m_GetRewardBtn");
            // Claiming moves the quest progress for 1002 to 1.
            Assert.True(RunUntil(player, () => GData.PlayerParams.m_HeroFeelings[1002].uTaskProgres == 1, 100));
            C2M_ClearFavorabilityQuest sent = server.ReceivedOf<C2M_ClearFavorabilityQuest>().Single();
            // The claim request carries picture 1002 and quest 1.
            Assert.Equal((1002u, 1u), (sent.uPicXID, sent.uQuestID));
        }
    }

    [Fact]
    public void APresentGoesToTheHero()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = HeroMenu(server, GUAN_YU);
            Click(player, "HeroMenuWnd/m_Btns[7]");
            Click(player, "PrincessWnd/m_InterActiveBtn");
            // The gift button inside the interaction window opens the present list.
            Click(player, "InteractiveWnd/m_GiftBtn");
            Shows(player, "GivePresentWnd/m_LikePoint", "6.0%");
            // The present is found by its label, not by a fixed slot: the first active name
            // starting with "Rice Ball". If none matches, FindIndex gives -1, and the Click below
            // fails waiting for m_PresentNames[-1].
            int rice = GivePresentWnd.m_Self.m_PresentNames.ToList().FindIndex(l => l.gameObject.activeSelf && l.text.StartsWith("Rice Ball"));
            Click(player, "GivePresentWnd/m_PresentNames[" + rice + "]");
            // Giving the present moves favorability for 1002 to 70.
            Assert.True(RunUntil(player, () => GData.PlayerParams.m_HeroFeelings[1002].iFavorability == 70, 100));
            C2M_GivePresentToHero sent = server.ReceivedOf<C2M_GivePresentToHero>().Single();
            // The present request carries hero picture 1002 and item 5001.
            Assert.Equal((1002u, 5001u), (sent.uXID, sent.uItemXID));
            // The present window closes itself after the gift.
            Assert.True(RunUntil(player, () => player.Find("GivePresentWnd") == null, 100));
        }
    }

    [Fact]
    public void AHeroBoxGivesTheHeroChosen()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = LoggedIn(server);
            Click(player, "m_MainMenu[0]");
            // m_MenuGrid/01 opens the items; the test then selects item 706 and uses it.
            Click(player, "m_MenuGrid/01");
            Click(player, "706/m_Bg");
            Click(player, "m_UseBtn");
            // The box's panel clips to nothing here, so only the ball at its centre (the second) is filled.
            Click(player, "HeroAppointWnd/m_HeroBallBtn#1");
            // The chosen ball's data window names the hero it would give.
            Shows(player, "AppointHeroBoxData/m_HeroName", "Zhao Yun");
            Click(player, "AppointHeroBoxData/m_ReceiveButton");
            // Waits until hero 504 exists on the client.
            Assert.True(RunUntil(player, () => GData.PlayerParams.GetHeroDataBylUniqID(504) != null, 100));
            // The request used box 8002, and the new hero's data id is 10005.
            Assert.Equal((8002u, 10005u), (server.ReceivedOf<C2M_UseAppointHeroBox>().Single().AppointHeroBoxID, GData.PlayerParams.GetHeroDataBylUniqID(504).uXID));
            // The box was the last one held, so its count is now 0.
            Assert.Equal(0u, GData.PlayerParams.GetItemNum(8002));
        }
    }

    [Fact]
    public void TheBookShowsCollectedAndUncollectedHeroes()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = LoggedIn(server);
            Click(player, "m_MainMenu[0]");
            Click(player, "m_AtlasBtn");
            Click(player, "VientianeBookWnd/m_CollectionHeroBtn");
            // The first row's first slot is numbered No.001.
            Shows(player, "HeroFourObj/m_HeroNo1", "No.001");
            HeroFourObj row = player.Find("HeroFourObj").GetComponent<HeroFourObj>();
            // Picture 1001 in the first slot is collected, so its animation is enabled.
            Assert.Equal((1001u, true), (row.m_PicID1, row.m_Ani1.enabled));
            // No row shows picture 1004 with its animation enabled, because that hero is not
            // collected.
            Assert.False(All(player, "HeroFourObj").Select(o => o.GetComponent<HeroFourObj>()).Any(r => r.m_PicID4 == 1004 && r.m_Ani4.enabled));
            UICamera.Press(row.m_PicBtn1, true);
            UICamera.Press(row.m_PicBtn1, false);
            // A short press switches the slot's animation to the 1001a-0 frames.
            Assert.True(RunUntil(player, () => row.m_Ani1.namePrefix == "1001a-0", 30));
            UICamera.Press(row.m_PicBtn1, true);
            // Holding the press opens the detail window while still pressed.
            Assert.True(RunUntil(player, () => player.Find("HeroDetailWnd/m_Level") != null, 100));
            UICamera.Press(row.m_PicBtn1, false);
            // The detail shows the collected hero at level 1.
            Assert.Equal(("Liu Bei", "1"), (Label(player, "HeroDetailWnd/m_HeroName"), Label(player, "HeroDetailWnd/m_Level")));
        }
    }

    [Fact]
    public void LevelUpSendsTheHeroAndShowsItsNewLevel()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = HeroMenu(server, GUAN_YU);
            // m_Btns[0] opens level-up, which starts at the hero's level 8.
            Click(player, "HeroMenuWnd/m_Btns[0]");
            Shows(player, "HeroLevelUpWnd/m_Level", "8");
            Click(player, "HeroLevelUpWnd/m_LevelUpBtn");
            // One tap raises the shown level from 8 to 9.
            Shows(player, "HeroLevelUpWnd/m_Level", "9");
            // The level-up request carries hero 502.
            Assert.Equal(502, server.ReceivedOf<C2M_LevelUpHero>().Single().lUniqID);
        }
    }

    [Fact]
    public void RankUpShowsTheItemsAndSendsTheHero()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = HeroMenu(server, ZHANG_FEI);
            // Hero 503 is not at rank ten, so m_Btns[3] opens plain rank-up here.
            Click(player, "HeroMenuWnd/m_Btns[3]");
            Shows(player, "HeroRankUpWnd/m_RankUpHeroName", "Zhang Fei, Fierce");
            // The needed item is listed with the two numbers the window shows for it.
            Assert.Equal("Red Whetstone 2/1", Label(player, "HeroRankUpWnd/m_NeedItems"));
            Click(player, "HeroRankUpWnd/m_RankUpBtn");
            Shows(player, "HeroRankUpWnd/m_HeroName", "Zhang Fei, Fierce");
            // The rank-up request carries 503, and the hero's data id becomes 10008.
            Assert.Equal((503L, 10008u), (server.ReceivedOf<C2M_RankUp>().Single().lUniqID, GData.PlayerParams.GetHeroDataBylUniqID(503).uXID));
        }
    }

    [Fact]
    public void ExplodeShowsWhatTheHeroGivesAndBreaksItUp()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = HeroMenu(server, ZHANG_FEI);
            // m_Btns[6] opens the explode window.
            Click(player, "HeroMenuWnd/m_Btns[6]");
            // The preview is filled from the explode-data request before the explode button is
            // pressed.
            Shows(player, "ExplodeWnd/m_ExplodeItems", "Red Whetstone x2\nRice Ball x1");
            // Exactly one explode-data request was sent, for hero 503.
            Assert.Equal(503, server.ReceivedOf<C2M_GetExplodeData>().Single().lUniqID);
            Click(player, "ExplodeWnd/m_ExplodeBtn");
            // Exploding removes 503 from the client's hero table.
            Assert.True(RunUntil(player, () => !GData.PlayerParams.m_HeroDatas.ContainsKey(503), 100));
            Assert.Equal(new long[] { 503 }, server.ReceivedOf<C2M_Explode>().Single().lUniqID);
            // The count of item 3001 afterwards is 4.
            Assert.Equal(4u, GData.PlayerParams.GetItemNum(3001));
        }
    }

    [Fact]
    public void TheMeltingPotFromSummoningEatsTheHeroesPicked()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = LoggedIn(server);
            // m_MainMenu[3] opens summoning, and the melting pot is reached from the draw-card
            // window.
            Click(player, "m_MainMenu[3]");
            Click(player, "m_DrawCardBtn");
            Click(player, "DrawCardWnd/m_MeltingPotBtn");
            // The pot's experience starts at 0 of 1000.
            Shows(player, "MeltingPotWnd/m_PotExp", "0/1000");
            Click(player, "MeltingPotWnd/m_SelectBtn");
            // Zhang Fei is in the party, so his ball is dimmed and refuses the tap.
            foreach (long uid in new long[] { 503, 505 })
            {
                // Each ball is tapped directly, and three frames pass so the tap takes effect
                // before the next one.
                UICamera.Click(Ball(player, uid));
                player.Frames(3);
            }
            Click(player, "AlertHeroSelectWnd/m_ConfirmBtn");
            // Only 505 was taken, so one hero is selected.
            Shows(player, "MeltingPotWnd/m_SelectNum", "1");
            Click(player, "MeltingPotWnd/m_MeltBtn");
            // Melting 505 raises the pot from 0 to 200 of 1000.
            Shows(player, "MeltingPotWnd/m_PotExp", "200/1000");
            // The eat request lists only 505, not the party member 503.
            Assert.Equal(new long[] { 505 }, server.ReceivedOf<C2M_EatHero>().Single().lUniqID);
            // The eaten hero is gone from the client's hero table.
            Assert.False(GData.PlayerParams.m_HeroDatas.ContainsKey(505));
        }
    }

    [Theory]
    [InlineData(2, "EquipWnd")]
    [InlineData(8, "MadelCollectionWnd")]
    public void TheHeroMenuOpensItsOtherWindows(int button, string window)
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = HeroMenu(server, GUAN_YU);
            Click(player, "HeroMenuWnd/m_Btns[" + button + "]");
            // Each row pairs a menu button index with the window it must open: 2 opens EquipWnd
            // and 8 opens MadelCollectionWnd.
            Assert.True(RunUntil(player, () => player.Find(window) != null, 100));
        }
    }

    [Fact]
    public void BelowLevelFiveRankUpGetsNote5705()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = HeroMenu(server, ZHANG_FEI);
            // The player's level is lowered in client state only, after the menu has loaded, so
            // the button's check sees level 4.
            GData.PlayerParams.m_SelfData.nLevel = 4;
            Click(player, "HeroMenuWnd/m_Btns[3]");
            // The note appears in place of the rank-up window.
            Assert.Equal("Opens at level 5.", Note(player));
            // The rank-up window never opened.
            Assert.Null(player.Find("HeroRankUpWnd"));
        }
    }

    [Theory]
    [InlineData(100, 1, "Not enough money.")]
    [InlineData(52000, 0, "Not enough items.")]
    public void AwakeningIsRefusedWithoutTheMoneyOrTheItems(int money, int scrolls, string note)
    {
        // Each row changes the player's money and the count of item 708 before the server starts.
        using (ReplyServer server = Sample(all =>
        {
            // Row one gives 100 money with one item held, which falls short of the 5000 cost. Row
            // two gives 52000 money with no items, which fails on the items.
            Self(all)["nMoney"] = money;
            // Item 708 is located in the item-reload reply; First throws if the sample lacks it.
            all["C2M_ReloadItemData"][0]["ItemDatas"].First(i => (int)i["lUniqID"] == 708)["uNum"] = scrolls;
        }))
        {
            UnityPlayer player = HeroMenu(server, LU_BU);
            Click(player, "HeroMenuWnd/m_Btns[3]");
            // The refusal comes on accept, before any confirmation.
            Click(player, "m_AwakeningAccept");
            Assert.Equal(note, Note(player));
            // A refused awakening sends no awakening request.
            Assert.Empty(server.ReceivedOf<C2M_AwakeningRankUp>());
        }
    }

    [Theory]
    [InlineData(ZHANG_FEI, 60, 0, true, "This hero has no affection quest.")]
    [InlineData(GUAN_YU, 20, 0, true, "Affection must reach 5% first.")]
    [InlineData(GUAN_YU, 60, 2, true, "Every affection quest of this hero is done.")]
    [InlineData(GUAN_YU, 60, 0, false, "The quest is not complete yet.")]
    public void TheAffectionQuestIsRefused(long ball, int favour, int progress, bool riceBalls, string note)
    {
        using (ReplyServer server = Sample(all =>
        {
            // The first feeling entry is the one the GUAN_YU rows act on. The ZHANG_FEI row
            // reaches the note for a hero with no affection quest.
            JObject feeling = (JObject)MainData(all)["HeroFeelings"][0];
            // Favour 20 is below the level the second row's note asks for, while 60 passes that
            // check.
            feeling["iFavorability"] = favour;
            // Progress 2 makes the third row count every quest as done.
            feeling["uTaskProgres"] = progress;
            // Removing item 709 drops it from the player's items, which leaves the fourth row's
            // quest unfinished.
            if (!riceBalls)
                MainData(all)["ItemDatas"].First(i => (int)i["lUniqID"] == 709).Remove();
        }))
        {
            UnityPlayer player = HeroMenu(server, ball);
            Click(player, "HeroMenuWnd/m_Btns[7]");
            Click(player, "PrincessWnd/m_GotoBtns[0]");
            // Only the missing-item row gets as far as the reward button; the other rows are
            // refused when the quest window is asked for.
            if (!riceBalls)
                Click(player, "PrincessQuestWnd/m_GetRewardBtn");
            Assert.Equal(note, Note(player));
            // No row sends a quest-clear request.
            Assert.Empty(server.ReceivedOf<C2M_ClearFavorabilityQuest>());
        }
    }

    [Theory]
    [InlineData(1, "Interactions bought.")]
    [InlineData(0, "You hold no item for that.")]
    public void WithNoInteractionsLeftTheyAreBoughtWithAnItem(int tickets, string note)
    {
        using (ReplyServer server = Sample(all =>
        {
            // With interactions at 0, the interaction button asks to buy more first.
            Self(all)["nInteractive"] = 0;
            // Item 710 is what the purchase spends.
            MainData(all)["ItemDatas"].First(i => (int)i["lUniqID"] == 710)["uNum"] = tickets;
        }))
        {
            UnityPlayer player = HeroMenu(server, GUAN_YU);
            Click(player, "HeroMenuWnd/m_Btns[7]");
            Click(player, "PrincessWnd/m_GotoBtns[1]");
            // Yes is pressed in both rows, and the note then tells the outcome.
            Click(player, "AlertYesNo/m_Yes");
            Assert.Equal(note, Note(player));
            // Neither row performs an interaction.
            Assert.Empty(server.ReceivedOf<C2M_PrincessMaker>());
            // With one item, one purchase request is sent; with none, no request is sent.
            Assert.Equal(tickets, server.ReceivedOf<C2M_BuyInteractiveTimes>().Count);
            // A successful purchase sets interactions to 6, while a refused one leaves them at 0.
            Assert.Equal(tickets == 1 ? 6 : 0, GData.PlayerParams.GetInteractive());
        }
    }

    [Theory]
    [InlineData("it's mine", "The text holds a character that cannot be used.")]
    [InlineData("you idiot", "The text holds a word that cannot be used.")]
    public void TheProfileRefusesAMessageWithWordsThatCannotBeUsed(string message, string note)
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = LoggedIn(server);
            Click(player, "m_MainMenu[0]");
            Click(player, "m_MenuGrid/00");
            // The input is tapped before typing.
            Click(player, "ChangeMainHeroWnd/m_Input");
            player.Execute("type ChangeMainHeroWnd/m_Input " + message);
            // The refused text is caught on submit.
            Click(player, "m_WriteMessageBtn", "OnSubmit");
            Assert.Equal(note, Note(player));
            // No message request reaches the server for either row.
            Assert.Empty(server.ReceivedOf<C2M_ChangeMessage>());
        }
    }

    [Fact]
    public void ALongPressOnAnUncollectedHeroInTheBookAlerts()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = LoggedIn(server);
            Click(player, "m_MainMenu[0]");
            Click(player, "m_AtlasBtn");
            Click(player, "VientianeBookWnd/m_CollectionHeroBtn");
            // Finds the row whose fourth slot holds picture 1004; First throws if no row has it.
            HeroFourObj row = All(player, "HeroFourObj").Select(o => o.GetComponent<HeroFourObj>()).First(r => r.m_PicID4 == 1004);
            // The slot's animation is off because the hero is uncollected.
            Assert.False(row.m_Ani4.enabled);
            UICamera.Press(row.m_PicBtn4, true);
            // Pressing and holding an uncollected slot raises an alert instead of the detail.
            Assert.Equal("Zhuge Liang is not in your collection yet.", Note(player));
            UICamera.Press(row.m_PicBtn4, false);
            // No detail window opened.
            Assert.Null(player.Find("HeroDetailWnd"));
        }
    }
}

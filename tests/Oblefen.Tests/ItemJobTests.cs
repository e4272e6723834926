/*
 * Drives the game client's item, equipment and crafting screens through a UnityPlayer logged in
 * against a ReplyServer that answers from sample-replies.json, which a test may edit first. Each
 * test starts a server and walks the UI through chained helpers: LoggedIn, then ItemOpened,
 * DropOpened, WeaponUpgradeOpened or RecipeWithHeroOpened. It clicks objects by path, then checks
 * labels, the requests the server recorded through ReceivedOf, and the player state in
 * GData.PlayerParams. The helpers assert as they go, so a failed step stops the test at the screen
 * that did not open. The class sits in the GameData collection, and xUnit does not run tests of
 * one collection in parallel.
 */
using System;
using System.IO;
using System.Linq;
using GameServer;
using Newtonsoft.Json.Linq;
using Player;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Xunit;

/// <summary>The item, equipment and crafting jobs, as the player drives them from the main screen.</summary>
[Collection("GameData")]
public class ItemJobTests
{
    /// <summary>
    /// Waits up to 300 frames for the named object and fails with the name as the message. It then
    /// lets one frame pass before sending the click command.
    /// </summary>
    static void Click(UnityPlayer player, string name)
    {
        Assert.True(StartTests.RunUntil(player, () => player.Find(name) != null, 300), name);
        player.Frames(1);
        player.Execute("click " + name);
    }

    /// <summary>
    /// Unlike Click, this returns whether the object appeared within 100 frames instead of
    /// asserting, so callers wrap it in Assert.True or use it as a condition.
    /// </summary>
    static bool Shows(UnityPlayer player, string name)
    {
        return StartTests.RunUntil(player, () => player.Find(name) != null, 100);
    }

    /// <summary>The sample replies, edited.</summary>
    static ReplyServer Edited(Action<JObject> edit)
    {
        // The sample file is parsed again on every call, so one test's edit never reaches another
        // test's server.
        JObject all = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sample-replies.json")));
        // The edit runs before the server is built, so the server only ever answers with the
        // edited replies.
        edit(all);
        ReplyServer server = new ReplyServer(all, GameServer.Program.ShippedPort());
        // The server is started here and handed back undisposed; the caller's using block owns it.
        server.Start();
        return server;
    }

    /// <summary>The sample replies with one request's first reply edited.</summary>
    static ReplyServer Edited(string request, Action<JObject> edit)
    {
        // Each request maps to an array of replies, and only element 0 reaches the edit. For
        // example, Edited("net_prt_role_list", r => r["Roles"][0]["nVIPPoint"] = 500) changes the
        // first role of the first reply.
        return Edited(all => edit((JObject)all[request][0]));
    }

    static UnityPlayer LoggedIn(ReplyServer server, string country = "FY")
    {
        MainWnd.m_bOpenAnnounceWnd = false; // the once-a-run announcement would cover the main window
        UnityPlayer player = StartTests.LoggedIn(server, country);
        Assert.True(Shows(player, "m_MenuGrid/01")); // the main window, which opens itself after the log-in
        return player;
    }

    /// <summary>Logs in, opens the main window's item button and, once the bag shows the reloaded
    /// stack of that item, clicks its icon.</summary>
    static UnityPlayer ItemOpened(ReplyServer server, long uniqID, uint itemID, string country = "FY")
    {
        UnityPlayer player = LoggedIn(server, country);
        Click(player, "m_MenuGrid/01");
        // Waiting on the slot's item id, not just on the slot, makes sure the reloaded bag data is
        // in place before the icon is clicked; the ?. keeps the condition false until the slot
        // exists.
        Assert.True(StartTests.RunUntil(player, () => player.Find("ItemMenu/m_Grid/" + uniqID)?.GetComponent<ItemObj>().m_ItemData.id == itemID, 200));
        // The icon's background is found under the stack's unique id, e.g. "709/m_Bg".
        Click(player, uniqID + "/m_Bg");
        Assert.True(Shows(player, "ItemDataWnd"));
        return player;
    }

    [Fact]
    public void TheBagSellsAStackFromItsDetail()
    {
        using (ReplyServer server = StartTests.SampleServer())
        {
            // Stack 709 holds item 5001, shown below as Rice Ball.
            UnityPlayer player = ItemOpened(server, 709, 5001);
            // Opening the bag sends exactly one reload request.
            Assert.Single(server.ReceivedOf<C2M_ReloadItemData>());
            // Five in the stack at 50 each gives the total of 250.
            Assert.Equal(("Rice Ball", "50", "250"), (StartTests.Label(player, "m_ItemName"), StartTests.Label(player, "m_PriceSingle"), StartTests.Label(player, "m_PriceTotle")));
            Click(player, "m_MinusBtn");
            Click(player, "m_MinusBtn");
            // Two minus clicks take the sell count from 5 to 3, and the total follows as 3 × 50 =
            // 150.
            Assert.Equal(("3", "150"), (StartTests.Label(player, "m_SellNumLabel"), StartTests.Label(player, "m_PriceTotle")));
            // Two plus clicks bring the count back to the full 5 before selling.
            Click(player, "m_PlusBtn");
            Click(player, "m_PlusBtn");
            Click(player, "m_SellBtn");
            Assert.Equal("Sell 5 Rice Ball for 250 money?", StartTests.Label(player, "AlertYesNo/m_Text"));
            Click(player, "m_Yes");
            Assert.True(StartTests.RunUntil(player, () => player.Find("ItemDataWnd") == null, 100));
            C2M_SellItem sold = server.ReceivedOf<C2M_SellItem>().Single();
            Assert.Equal((709L, 5u), (sold.lItemUniqueID, sold.uSellNum));
            // The sale's 250 lifts the money from the sample's 52000 to 52250.
            Assert.Equal("52250", StartTests.Label(player, "MainScreen/m_Money"));
            // Selling the whole stack removes its slot from the bag grid.
            Assert.Null(player.Find("ItemMenu/m_Grid/709"));
        }
    }

    [Fact]
    public void UsingAStaminaItemOverItsCapAsksFirstThenEatsIt()
    {
        using (ReplyServer server = StartTests.SampleServer())
        {
            UnityPlayer player = ItemOpened(server, 709, 5001);
            Click(player, "m_UseBtn");
            // The sample's stamina is 45 of 60 (the stamina window in the map tests reads 45/60),
            // so this item's gain would pass the cap and the client asks first.
            Assert.Equal("Stamina will go over its limit. Use it anyway?", StartTests.Label(player, "AlertYesNo/m_Text"));
            Click(player, "m_Yes");
            Assert.True(StartTests.RunUntil(player, () => StartTests.Label(player, "ItemDataWnd/m_SellNumLabel") == "4", 100));
            Assert.Equal(709L, server.ReceivedOf<C2M_UseItem>().Single().lUniqID);
            // The item still counts in full: 45 plus its 20 gives 65, over the cap of 60.
            Assert.Equal(65, GData.PlayerParams.m_SelfData.nAP);
            // One of the five is eaten, so both the detail and the bag slot read 4.
            Assert.Equal("4", StartTests.Label(player, "ItemMenu/m_Grid/709/m_ItemNum"));
        }
    }

    [Fact]
    public void ExperienceInjectionFillsTheMeltingPot()
    {
        using (ReplyServer server = StartTests.SampleServer())
        {
            // Stack 711 holds three of item 6101, opened with the TW country code.
            UnityPlayer player = ItemOpened(server, 711, 6101, "TW");
            Click(player, "m_InjectionBtn");
            // Three pills give 300 experience, 100 each, and the pot goes from 0 of its 1000 to
            // 300.
            Assert.Equal("Inject 3 Spirit Pill for 300 experience? Melting pot 0/1000, then 300.", StartTests.Label(player, "AlertYesNo/m_Text"));
            Click(player, "m_Yes");
            Assert.True(StartTests.RunUntil(player, () => player.Find("ItemDataWnd") == null, 100));
            C2M_InjectionItem injected = server.ReceivedOf<C2M_InjectionItem>().Single();
            // The whole stack of 3 is injected in one request.
            Assert.Equal((711L, 3), (injected.lItemUniqueID, injected.iInjectionNum));
            Assert.Equal(300, GData.PlayerParams.m_SelfData.nMeltingPotExp);
        }
    }

    [Fact]
    public void InjectionStaysHiddenBelowVipThree()
    {
        // Lowering the first role's VIP points to 500 is enough to keep the button out.
        using (ReplyServer server = Edited("net_prt_role_list", r => r["Roles"][0]["nVIPPoint"] = 500))
        {
            UnityPlayer player = ItemOpened(server, 711, 6101, "TW");
            // The button is absent from the scene, not merely disabled.
            Assert.Null(player.Find("m_InjectionBtn"));
        }
    }

    /// <summary>The item, a stack 710 in the bag, is refused: a box with the bag full, a hero with the
    /// hero storage full, stamina at full stamina, a gift box without its ingredients, a bag
    /// expansion (shop product 212, bought up to its limit 0) at its limit.</summary>
    [Theory]
    [InlineData(8005u, "nItemLimit", 10, "AlertWnd", "Your item bag is full.")]
    [InlineData(8006u, "nHeroLimit", 4, "AlertYesNo", "Your hero storage is full. Go to the melting pot?")]
    [InlineData(5001u, "nAP", 60, "AlertWnd", "Stamina is full.")]
    [InlineData(8001u, null, 0, "AlertWnd", "You lack the items it needs.")]
    [InlineData(8007u, "nAddItemLimit", 0, "AlertWnd", "You have reached the limit.")]
    public void UsingAnItemIsRefusedByItsRule(uint itemID, string field, int value, string alert, string note)
    {
        // Every row adds stack 712 holding one of the item under test, sets one role field if one
        // is named, and adds shop product 212 for item 8007 with limit 0.
        using (ReplyServer server = Edited(all =>
        {
            ((JArray)all["C2M_ReloadItemData"][0]["ItemDatas"]).Add(JObject.FromObject(new { lUniqID = 712, uXID = itemID, uNum = 1 }));
            // The gift box row passes a null field and leaves the role as sampled, so its refusal
            // comes from the missing ingredients alone.
            if (field != null)
                all["net_prt_role_list"][0]["Roles"][0][field] = value;
            ((JArray)all["C2M_LoadMainWndData"][0]["ShopDatas"]).Add(JObject.FromObject(new { uShopProductID = 212, uShopItemID = 8007, uShopProductLimit = 0 }));
        }))
        {
            UnityPlayer player = ItemOpened(server, 712, itemID);
            Click(player, "m_UseBtn");
            // The hero storage row answers with a yes/no alert and the others with a one-button
            // alert, so the label path is built from the alert name.
            Assert.Equal(note, StartTests.Label(player, alert + "/m_Text"));
            // The refusal happens in the client: no use request reaches the server.
            Assert.Empty(server.ReceivedOf<C2M_UseItem>());
        }
    }

    /// <summary>Opens where Red Whetstone drops: the cleared stages 101 and 102 (201 is not cleared,
    /// and 104, put first in its list, has no map row).</summary>
    static UnityPlayer DropOpened(ReplyServer server)
    {
        // Stack 705 holds item 3001, Red Whetstone.
        UnityPlayer player = ItemOpened(server, 705, 3001);
        // This changes the loaded item table in memory. Stage 104 goes to the front of Red
        // Whetstone's drop list, so the drop window must skip a listed stage that has no map row.
        TELRELIN.GameData._ITEMDATA_.GetData(3001).cDropMap.Insert(0, 104);
        Click(player, "m_ItemDropBtn");
        // Row 1 is the first row the drop grid shows.
        Assert.True(Shows(player, "ItemDropWnd/m_MapGrid/1"));
        return player;
    }

    [Fact]
    public void WhereAnItemDropsListsItsClearedStagesAndSweepsOne()
    {
        using (ReplyServer server = StartTests.SampleServer())
        {
            UnityPlayer player = DropOpened(server);
            // Two rows: 104 sits first in the list but adds no row, and 201 is left out as
            // uncleared.
            Assert.Equal(2, player.Find("ItemDropWnd/m_MapGrid").transform.childCount);
            Assert.Null(player.Find("ItemDropWnd/m_NoDropHint"));
            Click(player, "ItemDropWnd/m_MapGrid/1");
            // The sample bag holds three sweep tickets.
            Assert.Equal("Use Sweep Ticket to sweep? You have 3.", StartTests.Label(player, "AlertYesNo/m_Text"));
            Click(player, "m_Yes");
            // Crafting below shows this stack owned as 2, so reading 3 means the sweep reply added
            // one and has been applied.
            Assert.True(StartTests.RunUntil(player, () => StartTests.Label(player, "ItemMenu/m_Grid/705/m_ItemNum") == "3", 100));
            C2M_Raids raids = server.ReceivedOf<C2M_Raids>().Single();
            // Row 1 sweeps stage 101 once.
            Assert.Equal((101u, 1), (raids.mapID, raids.count));
            // Stage 101 costs 8 stamina (as the map's stage list shows), so 45 less 8 leaves 37.
            Assert.Equal(37, GData.PlayerParams.m_SelfData.nAP);
        }
    }

    [Theory]
    [InlineData("C2M_ReloadItemData", "You have no Sweep Ticket.")]
    [InlineData("net_prt_role_list", "Not enough stamina.")]
    public void SweepingIsRefusedWithoutTicketOrStamina(string request, string note)
    {
        // The stamina row sets the first role's nAP to 2. The ticket row removes every item 252
        // entry, the sweep ticket, from the first reload reply.
        Action<JObject> edit = request == "net_prt_role_list"
            ? (Action<JObject>)(r => r["Roles"][0]["nAP"] = 2)
            : r => ((JArray)r["ItemDatas"]).Where(i => (int)i["uXID"] == 252).ToList().ForEach(i => i.Remove());
        using (ReplyServer server = Edited(request, edit))
        {
            UnityPlayer player = DropOpened(server);
            Click(player, "ItemDropWnd/m_MapGrid/1");
            // Both refusals use the one-button alert and send no raid request.
            Assert.Equal(note, StartTests.Label(player, "AlertWnd/m_Text"));
            Assert.Empty(server.ReceivedOf<C2M_Raids>());
        }
    }

    [Fact]
    public void ASelectionBoxGivesTheChosenItem()
    {
        using (ReplyServer server = StartTests.SampleServer())
        {
            // Stack 707 holds selection box 8003.
            UnityPlayer player = ItemOpened(server, 707, 8003);
            Click(player, "m_UseBtn");
            Assert.True(Shows(player, "ItemAppointWnd/m_Grid/3001"));
            Assert.Equal("Rice Ball", StartTests.Label(player, "ItemAppointWnd/m_ItemName"));
            // The item shown chosen, the box's first, is the choice before any click.
            Assert.Equal(5001u, player.Find("ItemAppointWnd").GetComponent<ItemAppointWnd>().m_ChoiceItemID);
            // Clicking 5001, already the choice, keeps it chosen.
            Click(player, "ItemAppointWnd/m_Grid/5001/m_Bg");
            Click(player, "m_ReceiveButton");
            Assert.True(StartTests.RunUntil(player, () => player.Find("ItemAppointWnd") == null, 100));
            C2M_UseAppointItemBox used = server.ReceivedOf<C2M_UseAppointItemBox>().Single();
            // The request names the box by its item id 8003 and the chosen item 5001, not by the
            // stack id.
            Assert.Equal((8003u, 5001u), (used.AppointItemBoxID, used.ChoiceItemID));
            // The chosen Rice Ball joins stack 709, which grows from 5 to 6.
            Assert.Equal("6", StartTests.Label(player, "ItemMenu/m_Grid/709/m_ItemNum"));
            // The only box is used up, so its slot goes.
            Assert.Null(player.Find("ItemMenu/m_Grid/707"));
        }
    }

    /// <summary>Logs in and opens Liu Bei's weapon upgrade: the hero tab, his ball, the hero menu's
    /// equipment button and the weapon row's upgrade button.</summary>
    static UnityPlayer WeaponUpgradeOpened(ReplyServer server)
    {
        UnityPlayer player = LoggedIn(server);
        Click(player, "m_MainMenu[2]");
        Click(player, "m_HeroBallBtn");
        Click(player, "m_Btns[2]");
        // Waiting on row 2 makes sure both rows exist before their names are read; row 1 is the
        // weapon.
        Assert.True(Shows(player, "EquipWnd/2/m_EquipName"));
        Assert.Equal(("Iron Sword", "Leather Armour"), (StartTests.Label(player, "EquipWnd/1/m_EquipName"), StartTests.Label(player, "EquipWnd/2/m_EquipName")));
        Click(player, "EquipWnd/1/m_UpgradeBtn");
        Assert.True(Shows(player, "EquipUpgradeWnd2"));
        return player;
    }

    [Fact]
    public void AnEquipmentUpgradeSpendsTheChosenMaterials()
    {
        using (ReplyServer server = StartTests.SampleServer())
        {
            UnityPlayer player = WeaponUpgradeOpened(server);
            // The four equipment status areas hold 5, 5, 5 and 3 children before the upgrade.
            Assert.Equal(new[] { 5, 5, 5, 3 }, Enumerable.Range(0, 4).Select(i => player.Find("m_HeroEquipStatusArea[" + i + "]").transform.childCount));
            // Three plus clicks leave the count at 2, the two Red Whetstones owned in stack 705.
            for (int i = 0; i < 3; i++)
                Click(player, "m_PlusBtn");
            Assert.Equal(("2", "100%", "Money400"), (StartTests.Label(player, "m_UseNum"), StartTests.Label(player, "m_SuccessOdds"), StartTests.Label(player, "m_UpgradeEquipSpend")));
            Click(player, "m_MinusBtn");
            // One material gives 50% for 238 money, where two gave 100% for 400.
            Assert.Equal(("1", "50%", "Money238"), (StartTests.Label(player, "m_UseNum"), StartTests.Label(player, "m_SuccessOdds"), StartTests.Label(player, "m_UpgradeEquipSpend")));
            Click(player, "m_MoneyBtn");
            // The money button asks for the amount shown for the current material count.
            Assert.Equal("Spend 238 Money on the upgrade?", StartTests.Label(player, "AlertYesNo/m_Text"));
            Click(player, "m_Yes");
            // Success shows as a lit mark on the first entry of status area 0.
            Assert.True(StartTests.RunUntil(player, () => player.Find("m_HeroEquipStatusArea[0]/0/m_LightOn") != null, 100));
            C2M_SmithEquip2 smith = server.ReceivedOf<C2M_SmithEquip2>().Single();
            // Hero 501, equip type 1 (the weapon row), and one piece taken from stack 705.
            Assert.Equal((501L, (byte)1, 705L, 1), (smith.lHeroUID, smith.cEquipType, smith.lUpgradeItemUIDs.Single(), smith.nUpgradeItemCounts.Single()));
            Assert.Equal(1u, GData.PlayerParams.m_HeroDatas[501].uWReinATK);
            // 52000 less the 238 spent gives 51762.
            Assert.Equal("51762", StartTests.Label(player, "MainScreen/m_Money"));
        }
    }

    [Fact]
    public void AnUpgradeWithNoMaterialsIsRefused()
    {
        // Removes every item 3001 entry from the first main-window reply, so the player owns no
        // upgrade material.
        using (ReplyServer server = Edited("C2M_LoadMainWndData", r => ((JArray)r["ItemDatas"]).Where(i => (int)i["uXID"] == 3001).ToList().ForEach(i => i.Remove())))
        {
            UnityPlayer player = WeaponUpgradeOpened(server);
            // The refusal shows as soon as the upgrade window opens.
            Assert.True(Shows(player, "AlertWnd"));
            Assert.Equal("You have no upgrade materials.", StartTests.Label(player, "AlertWnd/m_Text"));
            Click(player, "m_MoneyBtn");
            // With no materials, the money button asks nothing.
            Assert.Null(player.Find("AlertYesNo"));
        }
    }

    /// <summary>Opens crafting from the bag, picks the consumables, the Iron Sword recipe and,
    /// through the hero view, Guan Yu, one of its favoured heroes.</summary>
    static UnityPlayer RecipeWithHeroOpened(ReplyServer server)
    {
        // The crafting screen is reached from the detail of stack 705; both crafting paths click
        // m_BackgroundClick before m_CombineBtn.
        UnityPlayer player = ItemOpened(server, 705, 3001);
        Click(player, "m_BackgroundClick");
        Click(player, "m_CombineBtn");
        Click(player, "m_ItemBtns[0]");
        // Recipe row 4001, shown as Iron Sword.
        Click(player, "m_ItemListArea/4001/m_Bg");
        Assert.True(Shows(player, "CombineItemData/m_ItemName"));
        Assert.Equal("Iron Sword", StartTests.Label(player, "CombineItemData/m_ItemName"));
        Click(player, "CombineItemData/m_btn2");
        Assert.True(Shows(player, "m_CombineAfterChoice/m_Grid/3001"));
        // The recipe needs 2 of item 3001 and the player owns 2; its base odds are 50% at 100
        // money.
        Assert.Equal(("Owned 2", "x2", "50%", "100 money"), (StartTests.Label(player, "3001/m_ItemNum"), StartTests.Label(player, "3001/m_ItemNeedNum"), StartTests.Label(player, "m_CombineOdds"), StartTests.Label(player, "m_CostTotal")));
        Click(player, "m_CloadChoiceHero");
        Click(player, "CombineHeroObj#1/m_HeroBg");
        Assert.True(Shows(player, "CombineHeroData/m_CombineOdd"));
        // With Guan Yu chosen, the odds rise from 50% to 70%.
        Assert.Equal(("Guan Yu", "Odds 70%"), (StartTests.Label(player, "CombineHeroData/m_HeroName"), StartTests.Label(player, "CombineHeroData/m_CombineOdd")));
        Click(player, "CombineHeroData/m_btn1");
        Assert.True(Shows(player, "m_CombineAfterChoice/m_CombineOne"));
        return player;
    }

    [Fact]
    public void CraftingOnceSendsTheRecipeWithItsHero()
    {
        using (ReplyServer server = StartTests.SampleServer())
        {
            UnityPlayer player = RecipeWithHeroOpened(server);
            Assert.Equal("70%", StartTests.Label(player, "m_CombineOdds"));
            Click(player, "m_CombineOne");
            // 52000 less the 100-money cost gives 51900, and the money label is used as the sign
            // that the reply was applied.
            Assert.True(StartTests.RunUntil(player, () => StartTests.Label(player, "MainScreen/m_Money") == "51900", 100));
            C2M_CombineItem combined = server.ReceivedOf<C2M_CombineItem>().Single();
            // The request carries the recipe id 2 rather than the product 4001, along with Guan
            // Yu's hero id 1002 and a count of 1.
            Assert.Equal((2u, 1002u, 1), (combined.ItemID, combined.HeroID, combined.Num));
            // Both owned Red Whetstones are spent.
            Assert.Equal("Owned 0", StartTests.Label(player, "3001/m_ItemNum"));
            // One Iron Sword (4001) is now held.
            Assert.Equal(1u, GData.PlayerParams.GetItemNum(4001));
        }
    }

    [Fact]
    public void CraftingTenTimesIsRefusedWithoutTheMaterials()
    {
        using (ReplyServer server = StartTests.SampleServer())
        {
            UnityPlayer player = RecipeWithHeroOpened(server);
            // Ten crafts need 20 of item 3001 against 2 owned, so the client refuses without
            // sending anything.
            Click(player, "m_CombineTen");
            Assert.Equal("You lack the materials.", StartTests.Label(player, "AlertWnd/m_Text"));
            Assert.Empty(server.ReceivedOf<C2M_CombineItem>());
        }
    }

    [Fact]
    public void CraftingIsClosedWhileItsSwitchIsOff()
    {
        // Clears one bit of lSwitchFlag in every object whose ID is M2C_SNSwitch, wherever it sits
        // in the replies, and keeps the other bits. The test ties that bit to crafting.
        using (ReplyServer server = Edited(all => all.Descendants().OfType<JObject>().Where(m => (string)m["ID"] == "M2C_SNSwitch").ToList()
            .ForEach(m => m["lSwitchFlag"] = (long)m["lSwitchFlag"] & ~16777216L)))
        {
            UnityPlayer player = ItemOpened(server, 705, 3001);
            Click(player, "m_BackgroundClick");
            Click(player, "m_CombineBtn");
            Assert.Equal("Crafting is closed.", StartTests.Label(player, "AlertWnd/m_Text"));
            // The crafting window is never created.
            Assert.Null(player.Find("CombineWnd"));
        }
    }
}

/*
 * Drives the client through the shop screens against a scripted reply server. Each test reaches a
 * window by clicking, waits with RunUntil for an object that proves the window has filled, then
 * checks labels, the requests the server recorded, and the player's state in GData.PlayerParams.
 * SampleServer called with a request name and a JSON reply replaces the reply to that one request,
 * which is how the refusal paths are tested. The class runs in the GameData collection, which has
 * parallel runs turned off because the tests share static game tables.
 */
using System.Linq;
using GameServer;
using Player;
using TELRELIN.Network.Protocols.GameClient.BillingServer;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using Xunit;
using static StartTests;

/// <summary>The shop street, its shops, summoning and buying points, as the player reaches them from the main screen.</summary>
[Collection("GameData")]
public class ShopJobTests
{
    /// <summary>
    /// The main screen counts as ready only once the EXP label has text, which means the player
    /// data has arrived. The extra frames let the screen settle. The country code changes how the
    /// shop tab behaves.
    /// </summary>
    static UnityPlayer AtMainScreen(ReplyServer server, string country = "FY")
    {
        UnityPlayer player = LoggedIn(server, country);
        Assert.True(RunUntil(player, () => player.Find("MainScreen/m_EXP") != null && Label(player, "MainScreen/m_EXP") != "", 100));
        player.Frames(5);
        return player;
    }

    static UnityPlayer AtShopStreet(ReplyServer server)
    {
        UnityPlayer player = AtMainScreen(server);
        // For the default country, the fourth main-menu entry (index 3) opens the shop street.
        player.Execute("click m_MainMenu[3]");
        Assert.True(RunUntil(player, () => player.Find("ShopStreetWnd/m_BuyShopBtn") != null, 60));
        player.Frames(2);
        return player;
    }

    /// <summary>
    /// The shop argument names an object that only appears once the shop's contents have loaded, so
    /// callers start on a filled window.
    /// </summary>
    static UnityPlayer InShop(ReplyServer server, string button, string shop)
    {
        UnityPlayer player = AtShopStreet(server);
        player.Execute("click " + button);
        Assert.True(RunUntil(player, () => player.Find(shop) != null, 100), shop);
        player.Frames(2);
        return player;
    }

    /// <summary>
    /// Waits for the alert window and returns its text. Tests use it to read the note the client
    /// chose.
    /// </summary>
    static string Note(UnityPlayer player)
    {
        Assert.True(RunUntil(player, () => player.Find("AlertWnd/m_Text") != null, 100));
        return Label(player, "AlertWnd/m_Text");
    }

    [Fact]
    public void TheShopStreetShowsTheShopsItsSwitchesAndLevelAllowAndOpensThePointShopInItsTimeWindow()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = AtShopStreet(server);
            string[] shown = { "m_DrawCardBtn", "m_BuyShopBtn", "m_PVPShopBtn", "m_PVEShopBtn", "m_BuyPointBtn", "m_RandomShopBtn" };
            // Six shop buttons appear on the street, and the charm shop stays hidden for this
            // player.
            Assert.All(shown, b => Assert.NotNull(player.Find("ShopStreetWnd/" + b)));
            Assert.Null(player.Find("ShopStreetWnd/m_CharmShopBtn"));
            player.Execute("click m_BuyShopBtn");
            Assert.True(RunUntil(player, () => player.Find("BuyShopWnd/mGrid/ShopObj") != null, 100));
            // The point shop sends exactly one product request, with type 1.
            Assert.Equal(1, server.ReceivedOf<C2M_GetShopProduct>().Single().ProductType);
            // Reads up to five slot names and skips slots that don't exist. This shop shows four.
            string[] names = Enumerable.Range(0, 5).Select(i => player.Find("BuyShopWnd/mGrid/ShopObj#" + i + "/m_ItemName")).Where(g => g != null).Select(g => g.GetComponent<UILabel>().text).ToArray();
            Assert.Equal(new[] { "Adventure Ticket", "Rice Ball", "Full Stamina", "Oath Hero Pack" }, names);
        }
    }

    [Fact]
    public void ThePointShopShowsAnItemsTipAndSellsItThroughTheCountPicker()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = InShop(server, "m_BuyShopBtn", "BuyShopWnd/mGrid/ShopObj");
            player.Execute("click ShopObj/m_ItemBtn");
            Assert.Equal("Adventure Ticket", Label(player, "ItemTipWnd/m_ItemName"));
            Click(player, "ItemTipWnd/m_BackgroundClick");
            Assert.True(RunUntil(player, () => player.Find("ItemTipWnd") == null, 60));
            Click(player, "ShopObj/m_BuyBtn");
            // The count picker opens with one unit priced at 10.
            Assert.Equal(("Adventure Ticket", "10"), (Label(player, "SelectNumWnd/m_ItemName"), Label(player, "SelectNumWnd/m_TotalPrice")));
            player.Execute("click SelectNumWnd/m_BuyBtn");
            // Waits until the held count of item 1012 reaches 4, then checks the purchase request:
            // shop 11, currency 1, count 1.
            Assert.True(RunUntil(player, () => GData.PlayerParams.GetItemNum(1012) == 4, 100));
            C2M_BuyShopItem buy = server.ReceivedOf<C2M_BuyShopItem>().Single();
            Assert.Equal((11u, (byte)1, 1u), (buy.uShopID, buy.cCurrency, buy.uCount));
        }
    }

    [Fact]
    public void ThePointShopsHeroPackShowsItsPreviewAndTheDrawAnimationGivesTheHero()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = InShop(server, "m_BuyShopBtn", "BuyShopWnd/mGrid/ShopObj");
            // The fourth slot (#3) is the hero pack. Its buy button opens a hero preview, and
            // confirming there starts the draw animation.
            Click(player, "ShopObj#3/m_BuyBtn");
            Click(player, "BuyShopHeroData/m_BuyBtn");
            Assert.True(RunUntil(player, () => player.Find("DrawCardAnim/m_HeroName") != null, 100));
            Assert.Equal("Zhang Fei", Label(player, "DrawCardAnim/m_HeroName"));
            Assert.Equal(15u, server.ReceivedOf<C2M_BuyShopItem>().Single().uShopID);
            // The pack adds hero 504 and leaves the player with no points.
            Assert.NotNull(GData.PlayerParams.GetHeroDataBylUniqID(504));
            Assert.Equal(0, GData.PlayerParams.GetPoints());
        }
    }

    [Fact]
    public void TheRandomShopAsksForItsFlagAndShowsItsOffersMetersAndSoldSlots()
    {
        using (ReplyServer server = SampleServer())
        {
            // The random shop first asks for its flag, then asks for products with type 4.
            UnityPlayer player = InShop(server, "m_RandomShopBtn", "RandomShopWnd/m_ShopObjPos[2]/RandomShopObj");
            Assert.Single(server.ReceivedOf<C2M_GetShopFlag>());
            Assert.Equal(4, server.ReceivedOf<C2M_GetShopProduct>().Single().ProductType);
            // The blessing meter shows 12 of 30 inside the colour tag [FF0000]…[-], and the luck
            // meter shows full at 30/30.
            Assert.Equal(("[FF0000]12[-]/30", "30/30"), (Label(player, "RandomShopWnd/m_BlessingPoint"), Label(player, "RandomShopWnd/m_LuckyPoint")));
            // Slot icons are named after the offered item ids, in slot order.
            Assert.Equal(new[] { "3002", "3003", "4001", "5001", "1019" }, Enumerable.Range(0, 5).Select(i => player.Find("m_ShopObjPos[" + i + "]/RandomShopObj/m_Icon").GetComponent<UISprite>().spriteName).ToArray());
            // Slot 1 is marked sold and slot 0 is not, so slot 0 can still be bought. It costs 30,
            // and buying it brings the held count of item 3002 to 1.
            Assert.NotNull(player.Find("m_ShopObjPos[1]/RandomShopObj/m_SaleOut"));
            Assert.Null(player.Find("m_ShopObjPos[0]/RandomShopObj/m_SaleOut"));
            // The open-time counter shows a countdown to closing.
            Assert.StartsWith("Closes in ", Label(player, "RandomShopWnd/m_OpenTimeCounter"));
            Click(player, "m_ShopObjPos[0]/RandomShopObj/m_BuyBtn");
            Assert.Equal("30", Label(player, "SelectNumWnd/m_TotalPrice"));
            player.Execute("click SelectNumWnd/m_BuyBtn");
            Assert.True(RunUntil(player, () => server.ReceivedOf<C2M_BuyShopItem>().Count == 1 && GData.PlayerParams.GetItemNum(3002) == 1, 100));
            Assert.Equal(41u, server.ReceivedOf<C2M_BuyShopItem>().Single().uShopID);
        }
    }

    [Theory]
    [InlineData("m_PVPShopBtn", "PvPShopWnd", "m_PvPPoint", "300")]
    [InlineData("m_PVEShopBtn", "PvEShopWnd", "m_PvEPoint", "90")]
    public void ThePvPAndPvEShopsShowTheBalanceAndSellForBattlePoints(string button, string shop, string balance, string points)
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = InShop(server, button, shop + "/mGrid/ShopObj");
            Assert.Equal(points, Label(player, shop + "/" + balance));
            Assert.Equal(shop == "PvPShopWnd" ? 3 : 6, server.ReceivedOf<C2M_GetShopProduct>().Single().ProductType);
            // The count held before buying is recorded, so the later check expects exactly one
            // more and doesn't depend on the starting stock.
            uint item = shop == "PvPShopWnd" ? 6028u : 3001u, held = GData.PlayerParams.GetItemNum(item);
            Click(player, "ShopObj/m_BuyBtn");
            player.Execute("click SelectNumWnd/m_BuyBtn");
            Assert.True(RunUntil(player, () => server.ReceivedOf<C2M_BuyShopItem>().Count == 1, 100));
            C2M_BuyShopItem buy = server.ReceivedOf<C2M_BuyShopItem>().Single();
            Assert.Equal(shop == "PvPShopWnd" ? (31u, (byte)5) : (61u, (byte)6), (buy.uShopID, buy.cCurrency));
            // The picker closes and the held count grows by one once the purchase completes.
            Assert.True(RunUntil(player, () => player.Find("SelectNumWnd") == null && GData.PlayerParams.GetItemNum(item) == held + 1, 100));
        }
    }

    [Fact]
    public void SummoningDrawsAHeroShownByTheDrawAnimationAndTheLineUpShowsTheOdds()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = InShop(server, "m_DrawCardBtn", "DrawCardWnd/m_GoldDrawBtn");
            // The gold draw sends draw type 0 and gives hero 510 (uXID 10005), whose name the
            // animation shows.
            player.Execute("click m_GoldDrawBtn");
            Assert.True(RunUntil(player, () => player.Find("DrawCardAnim/m_HeroName") != null, 100));
            Assert.Equal("Zhao Yun", Label(player, "DrawCardAnim/m_HeroName"));
            Assert.Equal(10005u, GData.PlayerParams.GetHeroDataBylUniqID(510).uXID);
            Assert.Equal(0, server.ReceivedOf<C2M_DrawCard>().Single().drawCardType);
            Click(player, "m_NextBtn");
            Assert.True(RunUntil(player, () => player.Find("DrawCardAnim") == null, 60));
            // The point list asks for the draw list with type 2 and shows three odds entries, 50%,
            // 40% and 10%, under its own window title.
            player.Execute("click m_PointListBtn");
            Assert.True(RunUntil(player, () => player.Find("DrawHeroMenuWnd/m_DrawCardOddsGrid") != null, 100));
            Assert.Equal(2, server.ReceivedOf<C2M_GetDrawCardList>().Single().drawCardType);
            Assert.Equal(3, player.Find("DrawHeroMenuWnd/m_MenuBallGrid").transform.childCount);
            Assert.Equal(new[] { "50%", "40%", "10%" }, Enumerable.Range(0, 3).Select(i => Label(player, "m_DrawCardOddsGrid/m_Odds#" + i)).ToArray());
            Assert.Equal("Point summon heroes", Label(player, "MainScreen/m_WndTitle"));
        }
    }

    [Fact]
    public void BuyingPointsCompletesNoPurchaseSinceTheBillingAnswersUnpaid()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = InShop(server, "m_BuyPointBtn", "BuyPointWnd/m_ProductBtn[0]");
            // The first product is "60 points", and the balance reads 100.
            Assert.Equal(("60 points", "100"), (Label(player, "BuyPointWnd/m_ProductName[0]"), Label(player, "BuyPointWnd/m_Points")));
            player.Execute("click m_ProductBtn[0]");
            // The billing answers unpaid, so the client shows the failure note, sends no
            // C2M_InAppBilling, and the points stay at 100.
            Assert.Equal("The purchase was not completed.", Note(player));
            player.Frames(10);
            Assert.Empty(server.ReceivedOf<C2M_InAppBilling>());
            Assert.Equal(100, GData.PlayerParams.GetPoints());
        }
    }

    [Fact]
    public void WhereTheCountryGoesStraightToSummoningTheShopTabOpensIt()
    {
        using (ReplyServer server = SampleServer())
        {
            // For JP, the shop tab opens the summoning window directly, and the shop street never
            // appears.
            UnityPlayer player = AtMainScreen(server, "JP");
            player.Execute("click m_MainMenu[3]");
            Assert.True(RunUntil(player, () => player.Find("MainScreen/DrawCardWnd/m_GoldDrawBtn") != null, 60));
            Assert.Null(player.Find("ShopStreetWnd"));
        }
    }

    [Theory]
    [InlineData("Result_Error", "System error.")]
    [InlineData("Result_Not_Enough_Crystal", "Not enough points.")]
    [InlineData("Result_Full_Hero", "Your hero storage is full.")]
    [InlineData("Result_Limit_Level", "Your level is too low for this summon.")]
    [InlineData("Result_Not_VIP", null)]
    public void ARefusedDrawGivesNoHeroAndShowsItsNoteOrTheChargeScreen(string result, string note)
    {
        // C2M_DrawCard is answered with an M2C_DrawCard carrying the given result. Each result
        // shows its own note, except Result_Not_VIP, which opens the charge screen instead.
        using (ReplyServer server = SampleServer("C2M_DrawCard", "[{\"ID\": \"M2C_DrawCard\", \"GetAndSetResult\": \"" + result + "\"}]"))
        {
            UnityPlayer player = InShop(server, "m_DrawCardBtn", "DrawCardWnd/m_LinkDrawBtn");
            // The hero count is taken before the draw, so the test can show that a refused draw
            // adds nothing.
            int heroes = GData.PlayerParams.GetHeroHoldOn();
            player.Execute("click m_LinkDrawBtn");
            if (note != null)
                Assert.Equal(note, Note(player));
            else
                Assert.True(RunUntil(player, () => player.Find("BuyPointWnd/m_ProductBtn[0]") != null, 100));
            // The link draw sends draw type 1.
            Assert.Equal(1, server.ReceivedOf<C2M_DrawCard>().Single().drawCardType);
            Assert.Equal(heroes, GData.PlayerParams.GetHeroHoldOn());
            Assert.Null(player.Find("DrawCardAnim"));
        }
    }

    [Theory]
    [InlineData(31, 36000000000L, "Everything in the Random Shop is sold.")]
    [InlineData(2, 1L, "The Random Shop is closed now.")]
    public void TheRandomShopRefusesWhenAllIsSoldOrItIsClosed(int getFlag, long closeTime, string note)
    {
        // The flag reply sets the sold flags, the close time and five offered items. The first row
        // is fully sold, and the second has a close time of 1, which makes the shop closed.
        string flag = "[{\"ID\": \"M2C_GetShopFlag\", \"ShopFlag\": {\"lGetFlag\": " + getFlag + ", \"lCloseTime\": " + closeTime + ", \"uItemIDs\": [41, 42, 43, 44, 45]}}]";
        using (ReplyServer server = SampleServer("C2M_GetShopFlag", flag))
        {
            UnityPlayer player = AtShopStreet(server);
            player.Execute("click m_RandomShopBtn");
            Assert.Equal(note, Note(player));
            Assert.Null(player.Find("RandomShopWnd"));
            // The random-shop button stays on the street only in the sold-out row, where closeTime
            // is greater than 1. It is hidden once the shop is closed.
            Assert.Equal(closeTime > 1, player.Find("ShopStreetWnd/m_RandomShopBtn") != null);
        }
    }

    [Fact]
    public void TheRandomShopsBlessingGiftNeedsThirtyPoints()
    {
        using (ReplyServer server = SampleServer())
        {
            // With 12 of the 30 blessing points, the gift is refused on the client side, and no
            // buy request is sent.
            UnityPlayer player = InShop(server, "m_RandomShopBtn", "RandomShopWnd/m_GetGiftBtn");
            player.Execute("click m_GetGiftBtn");
            Assert.Equal("Not enough blessing points yet.", Note(player));
            Assert.Empty(server.ReceivedOf<C2M_BuyShopItem>());
        }
    }

    [Fact]
    public void TooFewPointsInThePointShopOpenTheChargeScreenWithoutBuying()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = InShop(server, "m_BuyShopBtn", "BuyShopWnd/mGrid/ShopObj");
            // The third slot (#2) costs more than the player's points, so the charge screen opens
            // and no buy request goes out.
            Click(player, "ShopObj#2/m_BuyBtn");
            Assert.True(RunUntil(player, () => player.Find("BuyPointWnd/m_ProductBtn[0]") != null, 100));
            player.Frames(10);
            Assert.Empty(server.ReceivedOf<C2M_BuyShopItem>());
        }
    }

    [Theory]
    [InlineData("m_PVPShopBtn", "Not enough PvP points.", 32u)]
    [InlineData("m_PVEShopBtn", "Not enough PvE points.", 62u)]
    public void ABattlePointShortfallShowsItsNoteAndTheServerDecides(string button, string note, uint product)
    {
        // The server sends no reply to the buy. After the yes/no prompt, the client shows the
        // shortfall note but still sends the request (product 32 or 62), which leaves the outcome
        // to the server.
        using (ReplyServer server = SampleServer("C2M_BuyShopItem", "[]"))
        {
            UnityPlayer player = InShop(server, button, "ShopObj#1/m_BuyBtn");
            player.Execute("click ShopObj#1/m_BuyBtn");
            Click(player, "AlertYesNo/m_Yes");
            Assert.Equal(note, Note(player));
            Assert.True(RunUntil(player, () => server.ReceivedOf<C2M_BuyShopItem>().Count == 1, 100));
            Assert.Equal(product, server.ReceivedOf<C2M_BuyShopItem>().Single().uShopID);
        }
    }

    [Theory]
    [InlineData("{\"productId\": \"points_60\", \"purchaseToken\": \"t1\"};sig1", true)]
    [InlineData("{\"productId\": \"points_60\"}", false)]
    public void TheStoresPurchaseListGoesToTheServerWhichAnswersUnpaid(string purchases, bool sent)
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = AtMainScreen(server);
            // The test waits for the points to load as 100, so the final check compares against a
            // known balance.
            Assert.True(RunUntil(player, () => GData.PlayerParams.GetPoints() == 100, 100));
            // SendMessage delivers the store's inventory callback as if the store had answered.
            player.Find("GameMainObject").SendMessage("onQueryInventoryFinished", purchases);
            if (sent)
                Assert.Equal("The purchase was not completed.", Note(player));
            else
                player.Frames(20);
            // The request carries the product id, the token and the signature, taken from the JSON
            // and from the text after ";".
            Assert.Equal(sent ? "points_60/t1/sig1" : null, server.ReceivedOf<C2M_InAppBilling>().Select(b => b.pProducts[0] + "/" + b.pTokens[0] + "/" + b.pSignatures[0]).SingleOrDefault());
            Assert.Equal(100, GData.PlayerParams.GetPoints());
        }
    }
}

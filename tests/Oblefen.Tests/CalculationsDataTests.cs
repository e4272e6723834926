/*
 * Checks the game's calculation helpers against the loaded game data tables: VIP level and VIP
 * limits per country, combine odds, activity points, equipment smithing, hero strength and tower
 * rewards. Each test calls one static helper with fixed inputs and compares its result or out
 * values.
 */
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Xunit;

/// <summary>
/// Sharing the GameData collection with the arena tests makes xUnit run them one after another
/// rather than in parallel.
/// </summary>
[Collection("GameData")]
public class CalculationsDataTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so the data is loaded before every test.
    /// </summary>
    public CalculationsDataTests() { ShippedGameData.Load(); }

    /// <summary>
    /// US and TW give level 0 whatever the points, while JP rises from 2 at 1999 points to 3 at
    /// 5000.
    /// </summary>
    [Theory]
    [InlineData("TW", 0, 0)]
    [InlineData("CH", 99, 0)]
    [InlineData("TI", 100, 1)]
    [InlineData("JP", 1999, 2)]
    [InlineData("JP", 5000, 3)]
    [InlineData("US", 5000, 0)]
    public void VipLevelFollowsPointsOnlyInVipCountries(string country, int points, int level)
    {
        Assert.Equal(level, CalculationsData.GetVIPLevel(country, points));
    }

    [Fact]
    public void VipLimitsComeFromTheLevelTables()
    {
        // Each limit is read for a country and VIP level, and each expected value is checked
        // against the given pair.
        Assert.Equal(3, CalculationsData.GetPvPBattleCount("TW", 3));
        Assert.Equal(2, CalculationsData.GetPvPBattleCanBuy("CH", 2));
        Assert.Equal(1, CalculationsData.GetPvEResetCount("TI", 2));
        Assert.Equal(2, CalculationsData.GetInteractive("JP", 3));
        Assert.Equal(1, CalculationsData.GetGuildBattle("JP", 3));
    }

    [Fact]
    public void CountryWithoutVipGetsNoVipLimits()
    {
        Assert.Equal(0, CalculationsData.GetPvPBattleCount("KR", 3));
        Assert.Equal(0, CalculationsData.GetPvPBattleCanBuy("KR", 3));
        Assert.Equal(0, CalculationsData.GetPvEResetCount("KR", 3));
        Assert.Equal(0, CalculationsData.GetInteractive("KR", 3));
        Assert.Equal(0, CalculationsData.GetGuildBattle("KR", 3));
    }

    [Theory]
    [InlineData(1u, true, 1004u, 2999, 50.4f)]   // limited recipe, its own hero: +20 and 0.2 per full 1000
    [InlineData(1u, true, 1001u, 2999, 0f)]      // limited recipe, another hero
    [InlineData(2u, false, 1002u, 999, 70f)]     // appointed hero adds 20
    [InlineData(2u, false, 1005u, 1000, 50.2f)]  // any other hero: base and affinity only
    public void CombineOdds(uint recipe, bool limit, uint heroID, int feel, float odds)
    {
        // The final argument compares the odds to three decimal places, which absorbs float
        // rounding in values like 50.4.
        Assert.Equal(odds, CalculationsData.GetCombineOdds(_COMBINEDATA_.GetData(recipe), limit, heroID, feel), 3);
    }

    [Fact]
    public void ActivityPointsScaleByEventHeroesAndAddFriendBonus()
    {
        // Map 301 gives 40; heroes 10001 and 10002 are event heroes (iBonus[2] = 120%), and an event
        // friend adds iBonus[5] = 50% of the base.
        Assert.Equal(48, CalculationsData.GetActivityPoint(1, new uint[] { 10001, 10002, 10003 }, 0, 301));
        // The friend adds 50% of the base 40, so 48 + 20 = 68.
        Assert.Equal(68, CalculationsData.GetActivityPoint(1, new uint[] { 10001, 10002, 10003 }, 10001, 301));
        Assert.Equal(40, CalculationsData.GetActivityPoint(1, new uint[] { 10003 }, 0, 301));
        // An unknown map (999) and event 7 both give 0.
        Assert.Equal(0, CalculationsData.GetActivityPoint(1, new uint[] { 10001 }, 0, 999));
        Assert.Equal(0, CalculationsData.GetActivityPoint(7, new uint[] { 10001 }, 0, 301));
    }

    static DB_HERO_DATA Hero() { return TransData.CreateHero(1, 10001, 0); }
    static Dictionary<DB_ITEM_DATA, int> Cost(uint xid, int count)
    {
        // One material stack of nine with the given uXID, of which `count` is spent.
        return new Dictionary<DB_ITEM_DATA, int> { { new DB_ITEM_DATA { lUniqID = 1, uXID = xid, uNum = 9 }, count } };
    }

    [Fact]
    public void SmithingWeaponWithMatchingMaterial()
    {
        // Two red whetstones on a red weapon: odds 0.5 each, 200 money each.
        Assert.True(CalculationsData.SmithEquip(1, Hero(), Cost(3001, 2), out int money, out float odds, out int rein, out var empty));
        // 2 × 200 = 400 money, and 2 × 0.5 = 1.0 odds.
        Assert.Equal(400, money);
        Assert.Equal(1f, odds, 3);
        Assert.InRange(rein, 1, 2);
        Assert.Equal(18, empty.Count);
    }

    [Fact]
    public void SmithingNeverGoesPastTheCaps()
    {
        DB_HERO_DATA hero = Hero();
        // Reinforcement stats already at their caps leave nothing to raise, so rein is 0 and
        // nothing is listed as empty.
        hero.uAReinHP = 5; hero.uAReinATK = 5; hero.uAReinDEF = 5; hero.uAReinCRIT = 3;
        Assert.True(CalculationsData.SmithEquip(2, hero, Cost(3002, 4), out _, out _, out int rein, out var empty));
        Assert.Empty(empty);
        Assert.Equal(0, rein);
    }

    [Fact]
    public void SmithingRefusesMissingEquipmentOrUnknownMaterial()
    {
        DB_HERO_DATA hero = Hero();
        hero.uWeapon = 999;
        // Weapon 999 and material 777 match nothing in the data, so both calls return false.
        Assert.False(CalculationsData.SmithEquip(1, hero, Cost(3001, 1), out _, out _, out _, out _));
        Assert.False(CalculationsData.SmithEquip(2, Hero(), Cost(777, 1), out _, out _, out _, out _));
    }

    [Theory]
    [InlineData(1000, 200, 100, 10, 258)]
    [InlineData(0, 0, 0, 50, 0)]
    [InlineData(2000, 100, 50, 1, 186)]
    public void HeroStrength(int hp, int atk, int def, int lv, int strength)
    {
        // A hero with all stats at 0 scores 0 even at level 50.
        Assert.Equal(strength, CalculationsData.GetHeroStrength(hp, atk, def, lv));
    }

    [Theory]
    [InlineData(1299, 10, 2, 16)]
    [InlineData(1299, 9, 2, 12)]
    [InlineData(1000, 10, 0, 11)]
    [InlineData(1000, 10, 1, 12)]
    [InlineData(1000, 10, 5, 10)]
    public void PointCollectionReward(int strength, int wins, int type, int reward)
    {
        // With the same strength and type, 10 wins give 16 and 9 wins give 12.
        Assert.Equal(reward, CalculationsData.GetPointCollectionReward(strength, wins, type));
    }
}

/*
 * Checks the static game-data tables after the shipped data is loaded: table parsing, lookups by
 * key and by string, word and length checks, random and unique-id helpers, experience, area, map,
 * hero, item, link-skill and adventure queries, and the stats built into ProtoHero and CHero. The
 * constructor reloads the shipped data, and each test then reads the static tables and compares
 * them against values from that data.
 */
using System.Linq;
using TELRELIN;
using TELRELIN.Battle;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Xunit;

/// <summary>
/// Tests in the same xUnit collection never run in parallel, so a test that writes to the shared
/// static tables, such as uGuildWeek below, does not race with another test that reads them.
/// </summary>
[Collection("GameData")]
public class GameDataTests
{
    /// <summary>
    /// xUnit builds a fresh instance for each test, so the shipped data is loaded again before
    /// every test.
    /// </summary>
    public GameDataTests() { ShippedGameData.Load(); }

    [Fact]
    public void LoadTableFillsRowsByFieldNameAndRefusesBadText()
    {
        // The second row carries only an id, so its other fields are left unset; ids 9 and 4 are
        // given out of order.
        Assert.True(_GAMEDATA_.LoadTable("_HELPDATA_", "<Table><Row id=\"9\" pTitle=\"T\" pContent=\"C\" /><Row id=\"4\" /></Table>"));
        Assert.Equal(2, _HELPDATA_.GetMaxCount());
        // The max key is the largest id, 9, not the row count of 2.
        Assert.Equal(9u, _HELPDATA_.GetMaxKey());
        Assert.Equal("T", _HELPDATA_.GetData(9).pTitle);
        Assert.Null(_HELPDATA_.GetData(1));
        // RangeData(0, 5) returns only row 4, because id 9 lies outside the range.
        Assert.Equal(new uint[] { 4 }, _HELPDATA_.RangeData(0, 5).Select(r => r.id));

        // Unclosed XML, a non-numeric id and an unknown table name each return false.
        Assert.False(_GAMEDATA_.LoadTable("_HELPDATA_", "<Table><Row id=\"1\""));
        Assert.False(_GAMEDATA_.LoadTable("_HELPDATA_", "<Table><Row id=\"x\" /></Table>"));
        Assert.False(_GAMEDATA_.LoadTable("_NOSUCHDATA_", "<Table />"));
        // The failed loads leave the table as the first load filled it, still with two rows.
        Assert.Equal(2, _HELPDATA_.GetMaxCount());
    }

    [Fact]
    public void StringsAndKeysByString()
    {
        Assert.Equal("Lv.{0}", _STRINGDATA_.GetString(179));
        // An unknown key gives an empty string rather than null; the signed overload does the same
        // for -1.
        Assert.Equal(string.Empty, _STRINGDATA_.GetString(123456u));
        Assert.Equal(string.Empty, _STRINGDATA_.GetString(-1));
        // This table is keyed by a string instead of a number.
        Assert.Equal(60, _GAMEDATA_<string, _IAB_>.GetData("points_60").nPoint);
        Assert.Equal("127.0.0.1", _CONNECTION_.GetData(1).pIP);
        Assert.Equal(7001, _CONNECTION_.GetData(1).wPort);
    }

    [Theory]
    [InlineData("Damnit", true, false, false)]
    [InlineData("gm_bob", false, true, false)]
    [InlineData("Bob Lee", false, false, true)]
    [InlineData("Bob", false, false, false)]
    public void WordChecks(string text, bool filter, bool reserved, bool special)
    {
        Assert.Equal(filter, _GAMEDATA_.IsFilterWord(text));
        Assert.Equal(reserved, _GAMEDATA_.IsReservedWord(text));
        Assert.Equal(special, _GAMEDATA_.IsSpecialWord_Name(text));
    }

    [Theory]
    [InlineData("abcdefghijklmnop", false)]
    [InlineData("abcdefghijklmnopq", true)]
    [InlineData("\u5289\u5099\u5289\u5099\u5289\u5099\u5289\u5099", false)]
    [InlineData("\u5289\u5099\u5289\u5099\u5289\u5099\u5289\u5099a", true)]
    public void LengthCountsWideCharactersTwice(string text, bool over)
    {
        // The limit is 16. Sixteen ASCII letters are not over and seventeen are. Eight wide
        // characters count as 8 × 2 = 16 and are not over, and one more ASCII letter makes 17,
        // which is over.
        Assert.Equal(over, _GAMEDATA_.IsStringLengthOver(text, 16));
    }

    [Theory]
    [InlineData("a'b", true)]
    [InlineData("x;--", true)]
    [InlineData("plain name", false)]
    public void SqlFilterWords(string text, bool found)
    {
        Assert.Equal(found, Utility.IsSQLFilterWord(text));
    }

    [Fact]
    public void RandomRangesIncludeBothEndsAndUniqueIdsGrow()
    {
        // Three hundred draws from 1..3 must hit both ends, so the upper bound is inclusive.
        var seen = Enumerable.Range(0, 300).Select(_ => Utility.GetRandomInt(1, 3)).Distinct().OrderBy(v => v);
        Assert.Equal(new[] { 1, 2, 3 }, seen);
        // Each read of lUnique yields a larger value than the read before it.
        Assert.True(Utility.lUnique < Utility.lUnique);
        // ToInt truncates 2.9 to 2 instead of rounding it to 3.
        Assert.Equal(2, Utility.ToInt(2.9f));
    }

    [Theory]
    [InlineData(1, 0)]
    [InlineData(3, 300)]
    [InlineData(4, 600)]
    [InlineData(99, 59500)]
    public void HeroExpIsTheTotalForTheLevel(int level, long exp)
    {
        // Level 1 needs 0. Levels 3 and 4 need 300 and 600, the running total up to that level.
        Assert.Equal(exp, _EXPDATA_.g_HeroExp.GetExp(level));
    }

    [Theory]
    [InlineData(_AREADATA_.Type.Story, false, 0u, new uint[] { 1 })]
    [InlineData(_AREADATA_.Type.Event, true, 0u, new uint[] { 1, 2 })]
    [InlineData(_AREADATA_.Type.TOWER, true, 2u, new uint[] { 50 })]
    [InlineData(_AREADATA_.Type.SP, false, 0u, new uint[0])]
    public void AreasByTypeAndMapPoint(_AREADATA_.Type type, bool withLower, uint mapPoint, uint[] areas)
    {
        // The SP type has no area in the shipped data, so the result is empty rather than null.
        Assert.Equal(areas, _AREADATA_.GetAreaData(type, withLower, mapPoint).Select(a => a.id));
    }

    [Fact]
    public void MapsByAreaAndActivity()
    {
        Assert.Equal(new uint[] { 101, 102, 103 }, _MAPDATA_.GetAreaMaps(1));
        // Area 4 has no maps and gives an empty list.
        Assert.Empty(_MAPDATA_.GetAreaMaps(4));
        Assert.Equal(3u, _MAPDATA_.MapIndex(103));
        Assert.Equal(new uint[] { 3 }, _AREADATA_.GetActivityAreaData(1).Select(a => a.id));
        Assert.Equal(new uint[] { 1001, 1002 }, _HEROGROUPDATA_.GetHeroActivity(1));
        Assert.Equal(3, _ACTIVITYDATA_.GetActivityDataByType(1).Count);
        Assert.Equal(2, _POINTCOLLECTIONDATA_.GetPointCollectionDataByType((uint)_POINTCOLLECTIONDATA_.Type.RULE).Count);
    }

    [Fact]
    public void WavesFillDropsOfMapsAndItems()
    {
        Assert.Equal(new uint[] { 3001 }, _MAPDATA_.GetData(101).cDropItem);
        // Map 201 appears in no wave, so its drop list stays null instead of becoming empty.
        Assert.Null(_MAPDATA_.GetData(201).cDropItem);
        Assert.Equal(new uint[] { 101, 102 }, _ITEMDATA_.GetData(3001).cDropMap);
    }

    [Fact]
    public void GuildMapIsOpenOnItsWeekdays()
    {
        _MAPDATA_ map = _MAPDATA_.GetData(9001);
        // With the shipped weekday setting, day 0 is open.
        Assert.True(map.CheckGuildMapID(0));
        foreach (uint id in new uint[] { 9001, 9002, 9003 })
            _MAPDATA_.GetData(id).uGuildWeek = 2; // Tuesdays only; day 0 (0001-01-01) is a Monday
        // Once uGuildWeek is 2, day 7 (a Monday) is closed and day 8 (a Tuesday) is open.
        Assert.False(map.CheckGuildMapID(7));
        Assert.True(map.CheckGuildMapID(8));
        // Map 101 is not a guild map, so the weekday check fails for it.
        Assert.False(_MAPDATA_.GetData(101).CheckGuildMapID(1));
        long tuesdayNoon = new System.DateTime(2024, 1, 2, 12, 0, 0).Ticks;
        Assert.Equal(9001u, _MAPDATA_.GetGuildMapID(tuesdayNoon, 0));
        Assert.Equal(9001u, _MAPDATA_.GetGuildMapID(tuesdayNoon + System.TimeSpan.TicksPerDay, 0)); // closed: the start button tells so
        // With a second argument of 8 no guild map is found and 0 is returned, while 0 finds map
        // 9001 on either day.
        Assert.Equal(0u, _MAPDATA_.GetGuildMapID(tuesdayNoon, 8));
    }

    [Fact]
    public void HeroLimitsAndLevelCap()
    {
        Assert.False(_HERODATA_.CanDelete(10001));
        Assert.True(_HERODATA_.CanDelete(10002));
        Assert.True(_HERODATA_.CanSell(10002));
        Assert.False(_HERODATA_.CanInTeam(5));
        _HERODATA_ hero = _HERODATA_.GetData(10002);
        // The third argument caps the result: 40 with a cap of 99, but only 15 with a cap of 15.
        Assert.Equal(40, hero.GetLvMax(3, 0, 99));
        Assert.Equal(15, hero.GetLvMax(3, 0, 15));
        Assert.Equal(130, hero.GetLvMax(10, 2, 200));
        Assert.Equal("jobicon_G", _HERODATA_.GetJobString(2));
        Assert.Equal(3, _HERODATA_.GetCharm(new DB_HERO_DATA { uXID = 10002 }));
    }

    [Theory]
    [InlineData(3001u, 1, 0f, 0.5f)]
    [InlineData(3001u, 2, 0f, 0.25f)]
    [InlineData(3003u, 3, 10f, 0.25f)]
    [InlineData(6028u, 1, 0f, 0f)]
    public void UpgradeOddsByMaterialAttributeAndReinforcement(uint item, byte attrib, float rein, float odds)
    {
        // Compared to four decimal places. Item 6028 has zero odds whatever its attribute.
        Assert.Equal(odds, _ITEMDATA_.GetData(item).GetUpgradeOdds(attrib, rein), 4);
    }

    [Fact]
    public void LinkSkillsAndAdventureLevelBands()
    {
        Assert.Equal(7u, _HEROGROUPDATA_.GetData(1001).GetHGSkill(1002));
        // Hero group 1001 has a link skill with 1002 (skill 7) but none with 1003, which gives 0.
        Assert.Equal(0u, _HEROGROUPDATA_.GetData(1001).GetHGSkill(1003));
        Assert.False(_HEROGROUPDATA_.GetData(1003).GetHGSkills(out _, out _));
        // Level 19 in group 1 falls in the bands of adventures 1 and 2, and level 20 selects
        // adventure 3.
        Assert.Equal(new uint[] { 1, 2 }, _ADVANTRUE_.GetAdvantureDatas(1, 19).Select(a => a.id));
        Assert.Equal(3u, _ADVANTRUE_.GetAdvantureData(1, 20).id);
        Assert.Null(_ADVANTRUE_.GetAdvantureData(2, 0));
        Assert.Equal(new[] { 1, 2 }, _ADVANTRUE_.AdvantureGroupList.Keys);
    }

    [Fact]
    public void ProtoHeroAddsLevelGrowthAndEquipment()
    {
        DB_HERO_DATA db = TransData.CreateHero(1, 10002, 0);
        db.nLevel = 3;
        db.uWReinHP = 2;
        var bare = new ProtoHero(10002, 3, CTeamPos.POS_0);
        var full = new ProtoHero(db);
        // Level 3: 1300 + 2 * 50 HP. Weapon: 1400 * (0.02 + 0.05) + 2 * 50 + 50; armour: 1400 * 0.05 + 100.
        Assert.Equal(1400, bare.nHPMax);
        // The weapon adds 98 + 100 + 50 = 248 and the armour 70 + 100 = 170, on top of the 1400
        // level-3 base.
        Assert.Equal(1400 + 248 + 170, full.nHPMax);
        Assert.Equal(1002u, full.GroupData.id);
        Assert.Equal(2u, full.PFSkill.SkillData.id);
        // A null DB record gives a ProtoHero without XML data instead of throwing.
        Assert.Null(new ProtoHero(null).XmlData);
    }

    [Fact]
    public void BattleHeroTakesTechBonusAndLineUpSlot()
    {
        DB_HERO_DATA db = TransData.CreateHero(1, 10002, 0);
        var plain = new CHero(db, _WORKSHOPDATA_.GetTechBonus(new uint[0]), 1, BattleCalc.TeamIndex(false));
        // Tech id 999 matches no workshop row.
        var teched = new CHero(db, _WORKSHOPDATA_.GetTechBonus(new uint[] { 1, 2, 999 }), 2, BattleCalc.TeamIndex(true));
        // Line-up slot 1 is the front lower position and slot 2 the back upper one.
        Assert.Equal(CTeamPos.TP_FRONT_DOWN, plain.TeamPos);
        Assert.True(plain.bFront);
        Assert.Equal(CTeamPos.TP_BACK_UP, teched.TeamPos);
        Assert.False(teched.bFront);
        // The tech bonus raises max HP by 5%, truncated to an int, and leaves DEF unchanged.
        Assert.Equal((int)(plain.nHPMax * 1.05f), teched.nHPMax);
        Assert.Equal(plain.nDEF, teched.nDEF);
        Assert.Equal(1, teched.nTeamIndex);
    }
}

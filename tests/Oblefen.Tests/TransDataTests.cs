/*
 * Checks TransData's static helpers against the shipped game data, which the constructor loads
 * before each test, since xUnit builds a new instance per test. The cases cover team position
 * flags, attribute ball names, the damage scale between attributes, parsing of delimited ID
 * strings, daily and monthly reset times by country, creating a new hero record, the weekday
 * bitmask, and skill and PvP buff tip text.
 */
using System;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Xunit;

[Collection("GameData")]
public class TransDataTests
{
    public TransDataTests() { ShippedGameData.Load(); }

    [Theory]
    [InlineData(CTeamPos.Main_1, true, true)]
    [InlineData(CTeamPos.Main_2, false, true)]
    [InlineData(CTeamPos.Main_3, true, true)]
    [InlineData(CTeamPos.Main_4, false, false)]
    [InlineData(CTeamPos.TEAM_ASS1, false, false)]
    public void FrontAndUpPositions(CTeamPos pos, bool front, bool up)
    {
        Assert.Equal(front, TransData.IsFront(pos));
        Assert.Equal(up, TransData.IsUp(pos));
    }

    [Theory]
    [InlineData(1, "AttribBallR")]
    [InlineData(2, "AttribBallG")]
    [InlineData(3, "AttribBallB")]
    [InlineData(0, "")]
    [InlineData(4, "")]
    public void AttributeBallNames(byte attrib, string name)
    {
        Assert.Equal(name, TransData.AttribBallName(attrib));
    }

    /// <summary>
    /// Attributes 1, 2 and 3 form a cycle in which each beats the next (1 over 2, 2 over 3, 3 over
    /// 1) for 1.25, and the reverse gives 0.75. The same attribute, or one outside 1 to 3, gives 1.
    /// </summary>
    [Theory]
    [InlineData(1, 2, 1.25f)]
    [InlineData(2, 3, 1.25f)]
    [InlineData(3, 1, 1.25f)]
    [InlineData(1, 3, 0.75f)]
    [InlineData(2, 1, 0.75f)]
    [InlineData(3, 2, 0.75f)]
    [InlineData(2, 2, 1f)]
    [InlineData(0, 1, 1f)]
    [InlineData(1, 9, 1f)]
    public void AttributeDamageScale(byte atk, byte def, float scale)
    {
        Assert.Equal(scale, TransData.AttrDmgScale(atk, def));
    }

    /// <summary>
    /// In each case the result has the given length: short input is padded with zeros, longer input
    /// is cut off, and empty parts or empty or null text give 0.
    /// </summary>
    [Theory]
    [InlineData("5,7", 4, new uint[] { 5, 7, 0, 0 })]
    [InlineData("1,2,3,4", 2, new uint[] { 1, 2 })]
    [InlineData("1,,3", 3, new uint[] { 1, 0, 3 })]
    [InlineData("", 3, new uint[] { 0, 0, 0 })]
    [InlineData(null, 2, new uint[] { 0, 0 })]
    public void IdStringsParseIntoArraysOfTheGivenLength(string text, byte length, uint[] ids)
    {
        Assert.Equal(ids, TransData.StringTransID(text, length, ','));
    }

    [Fact]
    public void BadIdPartsThrow()
    {
        // The exceptions match unsigned parsing, so non-digits and negative numbers throw.
        // StringTransUniqID parses longs, so it accepts -1 and pads to length 3.
        Assert.Throws<FormatException>(() => TransData.StringTransID("1,x", 2, ','));
        Assert.Throws<OverflowException>(() => TransData.StringTransID("-1", 1, ','));
        Assert.Equal(new long[] { -1, 2, 0 }, TransData.StringTransUniqID("-1|2", 3, '|'));
    }

    [Theory]
    [InlineData("TW", 3)]
    [InlineData("JP", 3)]
    [InlineData("TI", 0)]
    public void DailyResetIsTheLastResetHourOfTheCountry(string country, int hour)
    {
        // The result is the ticks of the most recent reset, which is today's reset hour if it has
        // passed and otherwise yesterday's, so it lies within the last day. TW and JP reset at
        // 3:00, TI at midnight.
        DateTime reset = new DateTime(TransData.GetDefaultDiaryResetTime(country));
        Assert.Equal(hour, reset.Hour);
        Assert.Equal(0, reset.Minute);
        Assert.True(reset <= DateTime.Now && DateTime.Now - reset <= TimeSpan.FromDays(1));
    }

    [Fact]
    public void MonthlyResetOnlyBeforeTheFirstResetOfAMonth()
    {
        DateTime now = DateTime.Now;
        // TW's monthly reset is due only on the 1st before 3:00. TI may report it only within the
        // first second of a day.
        Assert.Equal(now.Day == 1 && now.Hour < 3, TransData.GetMonthReset("TW"));
        Assert.False(TransData.GetMonthReset("TI") && now.TimeOfDay > TimeSpan.FromSeconds(1));
    }

    [Fact]
    public void CreateHeroMakesALevelOneRecordFromTheTable()
    {
        // Builds a level-one record for account 77 from hero table ID 10003, with weapon and
        // armour taken from the table and no reinforcement. The unique ID ends in the last
        // argument, 4, and differs between calls; an ID that is not in the table gives null.
        DB_HERO_DATA hero = TransData.CreateHero(77, 10003, 4);
        Assert.Equal(1, hero.nLevel);
        Assert.Equal(77, hero.lAccID);
        Assert.Equal(10003u, hero.uXID);
        Assert.Equal(20002u, hero.uWeapon);
        Assert.Equal(21002u, hero.uArmor);
        Assert.Equal(0u, hero.uWReinATK + hero.uAReinHP);
        Assert.Equal(4, hero.lUniqID % 10);
        Assert.NotEqual(hero.lUniqID, TransData.CreateHero(77, 10003, 4).lUniqID);
        Assert.Null(TransData.CreateHero(77, 424242, 4));
    }

    [Fact]
    public void CheckWeekTestsTodaysBit()
    {
        // DayOfWeek counts from Sunday = 0, so adding 6 mod 7 makes Monday bit 0 and Sunday bit 6;
        // Wednesday (3) gives 1 << 2 = 4. 127 sets all seven bits, so clearing today's bit must
        // fail the check.
        uint today = 1u << (((int)DateTime.Now.DayOfWeek + 6) % 7);
        Assert.True(TransData.CheckWeek(today));
        Assert.False(TransData.CheckWeek(127u & ~today));
    }

    [Fact]
    public void SkillTipShowsDamageAndBuffs()
    {
        // Skill 1: 150% on self, then buff 1 (ATK +20%+15) at 50%.
        Assert.Equal("Hits self for 150%\nATK up 20%+15 (50%)", TransData.GetSkillTip(new CSkill(1), 200, "TW"));
        // Skill 5: fixed damage 200 * 1.5 + 10 on the column, buff 1 at 25%, then buff 3 (HP -10%) at 75%.
        Assert.Equal("Hits the column for 310 damage(+10)\nATK up 20%+15 (25%)\nThen HP down 10% (75%)",
                     TransData.GetSkillTip(new CSkill(5), 200, "TW"));
        // Skill 3: a buff-only skill names its target.
        Assert.Equal("DEF up 10% on the front line(100%)", TransData.GetSkillTip(new CSkill(3), 200, "TW"));
        // An unknown skill ID gives empty text.
        Assert.Equal(string.Empty, TransData.GetSkillTip(new CSkill(999), 200, "TW"));
    }

    [Theory]
    [InlineData("TW", "DEF up 10% on all(100%)")]
    [InlineData("JP", "DEF up 10% on (100%)all")]
    public void PvPBuffTipPutsProbabilityByCountry(string country, string tip)
    {
        // JP places the probability before the target text and TW after it; buff ID 0 gives empty
        // text.
        Assert.Equal(tip, TransData.GetPvPEventBuffTip(2, "all", country));
        Assert.Equal(string.Empty, TransData.GetPvPEventBuffTip(0, "all", country));
    }
}

/*
 * Checks the player's client-side state holder: hero records kept by unique id, item stacks
 * totalled per item type, parties looked up by index, and a server clock worked out from the last
 * sync. Every test starts from its own freshly initialized instance, so no state carries over
 * between tests.
 */
using System;
using System.Threading;
using TELRELIN.Data;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Xunit;

public class PlayerParamsTests
{
    /// <summary>
    /// Initialize runs before any load call, and each test gets a separate object.
    /// </summary>
    static PlayerParams NewParams()
    {
        var p = new PlayerParams();
        p.Initialize();
        return p;
    }

    static DB_HERO_DATA Hero(long id) { return new DB_HERO_DATA { lUniqID = id }; }
    static DB_ITEM_DATA Item(long id, uint xid, uint num) { return new DB_ITEM_DATA { lUniqID = id, uXID = xid, uNum = num }; }

    [Fact]
    public void HeroesAreAddedUpdatedAndDeletedByUniqueId()
    {
        var p = NewParams();
        // Update replaces the record that has the same unique id and appends new ids: hero 2 is
        // swapped for the new object and hero 3 is added, so 2 loaded plus 1 new gives 3.
        p.LoadHeroData(new[] { Hero(1), Hero(2) });
        DB_HERO_DATA updated = Hero(2);
        p.UpdateHeroData(new[] { updated, Hero(3) });
        Assert.Equal(3, p.m_HeroDatas.Count);
        Assert.Same(updated, p.GetHeroDataBylUniqID(2));

        // Deleting ids 1 and 3 leaves only hero 2, which is the single hero that GetHeroHoldOn
        // counts.
        p.DeleteHeroData(new long[] { 1, 3 });
        Assert.Null(p.GetHeroDataBylUniqID(1));
        Assert.Equal(1, p.GetHeroHoldOn());

        // A later load replaces the whole set rather than merging, so hero 2 is gone after loading
        // only hero 5.
        p.LoadHeroData(new[] { Hero(5) });
        Assert.Null(p.GetHeroDataBylUniqID(2));
    }

    [Fact]
    public void ItemCountsFollowUseAndSale()
    {
        var p = NewParams();
        // GetItemNum sums every stack of one item type: 5 + 2 = 7 for type 252.
        p.LoadItemData(new[] { Item(10, 252, 5), Item(11, 252, 2), Item(12, 1012, 1) });
        Assert.Equal(7u, p.GetItemNum(252));

        // Reloading unique id 10 with a count of 4 overwrites that stack instead of adding to it,
        // so 4 + 2 = 6.
        p.LoadItemData(new[] { Item(10, 252, 4) });
        Assert.Equal(6u, p.GetItemNum(252));

        // A count of zero removes the stack. Type 1012 vanishes entirely, and type 252 keeps only
        // stack 10, so its total is 4.
        p.LoadItemData(new[] { Item(12, 1012, 0), Item(11, 252, 0) });
        Assert.Null(p.FindItem(1012));
        Assert.Equal(0u, p.GetItemNum(1012));
        Assert.Equal(4u, p.GetItemNum(252));
        Assert.Equal(10, p.FindItem(252).lUniqID);
    }

    /// <summary>
    /// Three parties are loaded, so indexes 0 to 2 are found and index 3, one past the end, gives
    /// null.
    /// </summary>
    [Theory]
    [InlineData(0, true)]
    [InlineData(2, true)]
    [InlineData(3, false)]
    public void PartyIsFoundByItsNumber(int num, bool found)
    {
        var p = NewParams();
        var parties = new[] { new DB_PARTY(), new DB_PARTY(), new DB_PARTY() };
        p.LoadParty(parties);
        DB_PARTY party = p.GetPartyByNum(num);
        if (found) Assert.Same(parties[num], party);
        else Assert.Null(party);
    }

    [Fact]
    public void ServerTimeIsTheLastSyncPlusTheTimeSince()
    {
        var p = NewParams();
        // A fixed past date shows that the clock follows the synced value and not the machine's
        // own time.
        long synced = new DateTime(2024, 5, 1).Ticks;
        p.SetServerTimeTicks(synced);
        Thread.Sleep(60);
        long now = p.GetServerTimeTicks();
        // The 60 ms sleep is checked against a 50 ms floor to allow for timer slack, and against a
        // generous 10 s ceiling.
        Assert.InRange(now - synced, TimeSpan.FromMilliseconds(50).Ticks, TimeSpan.FromSeconds(10).Ticks);

        // Setting an earlier sync moves the clock back, so the result always comes from the latest
        // set and is not kept increasing.
        p.SetServerTimeTicks(synced - TimeSpan.TicksPerDay);
        Assert.True(p.GetServerTimeTicks() < synced);
    }
}

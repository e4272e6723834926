/*
 * Checks game records: a role-list message round-trips its nested player records, the bits in a
 * hero's flag decide locking, PvP team membership and whether it can be fired, and the
 * action-point countdown stops at the limit.
 */
using System;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Xunit;

namespace Oblefen.Tests
{
    public class RecordsTests
    {
        [Fact]
        public void LoginFlowMessage_RoundTripsNestedRecords()
        {
            // The nested PlayerDBData carries a string and an enum-derived flag, so both have to
            // survive Pack and Unpack inside the array.
            var sent = new A2C_RoleList { Roles = new[] { new PlayerDBData { login_id = 42, pName = "Ann", lNewHandFlag = (long)PlayerDBData.NEW_HAND_FLAG.SECOND_CREATE_ROLE } } };
            sent.Pack();
            var got = new A2C_RoleList();
            got.Unpack(sent.Data);
            // A fresh A2C_RoleList gets its ID from its constructor, and the check shows it
            // matches the unpacked data.
            Assert.Equal(TELRELIN.Network.Protocols.ProtocolID.net_prt_role_list, got.ID);
            Assert.Equal("Ann", got.Roles[0].pName);
            Assert.Equal(sent.Roles[0].lNewHandFlag, got.Roles[0].lNewHandFlag);
        }

        /// <summary>
        /// With no flag set, the hero can be fired. LOCK makes it locked, a battle-position bit
        /// puts it in the PvP team, and GUILD_TEAM or MAIN_HERO block firing without counting as
        /// locked or in the team.
        /// </summary>
        [Theory]
        [InlineData(0u, false, false, true)]
        [InlineData((uint)DB_HERO_DATA.FLAG.LOCK, true, false, false)]
        [InlineData(MyDefine._BATTLE_POS1_1_, false, true, false)]
        [InlineData((uint)DB_HERO_DATA.FLAG.GUILD_TEAM, false, false, false)]
        [InlineData((uint)DB_HERO_DATA.FLAG.MAIN_HERO, false, false, false)]
        public void HeroFlags_DecideLockTeamAndFire(uint uFlag, bool locked, bool pvpTeam, bool canFire)
        {
            var hero = new DB_HERO_DATA { uFlag = uFlag };
            Assert.Equal(locked, hero.IsLock());
            Assert.Equal(pvpTeam, hero.IsPvPTeam());
            Assert.Equal(canFire, hero.CanFire());
        }

        [Theory]
        [InlineData(0, 70, 3, 110, 50)]
        [InlineData(9, 70, 3, 110, 50)]
        [InlineData(9, 200, 3, 0, 0)]
        [InlineData(10, 0, 5, 0, 0)]
        public void APCountdown_RunsUntilTheLimit(int nAP, int seconds, int minutes, int plain, int vip)
        {
            // The last AP time is one day in, and now is that plus the given seconds, with a limit
            // of 10. For the first row, 3 minutes is 180 s, and 180 − 70 = 110 for the plain
            // countdown, while the VIP countdown gives 50. At 200 s one point has arrived, so 9
            // reaches 10 and both results are 0. Starting at 10 also gives 0.
            var self = new PlayerDBData { nAP = nAP, lAPTime = TimeSpan.TicksPerDay };
            long now = TimeSpan.TicksPerDay + seconds * TimeSpan.TicksPerSecond;
            Assert.Equal(plain, self.GetAPRemain(now, 10, minutes));
            Assert.Equal(vip, self.GetAPRemainForVIP(now, 10, minutes));
        }
    }
}

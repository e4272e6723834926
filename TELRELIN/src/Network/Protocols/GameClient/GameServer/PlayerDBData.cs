/*
 * Holds the player's account values and works out, from nAP, lAPTime and a tick count, how many
 * seconds remain until the next AP point. Both public AP methods turn minutes into a period in
 * seconds and share one private calculation; the VIP one takes a minute off the period. The nested
 * enums are types, not fields, so only the fields from login_id to lServerTime are packed, in that
 * order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>The player's own account record.</summary>
    public class PlayerDBData
    {
        /// <summary>Bits of lFlag.</summary>
        [Flags]
        public enum ACCOUNT_FLAG : long
        {
            /// <summary>
            /// Bit 61 of lFlag; cast it to long before masking lFlag with it.
            /// </summary>
            NEED_RENAME_TO_CHANGE = 0x2000000000000000L,
        }

        /// <summary>Tutorial steps already shown, bits of lNewHandFlag.</summary>
        [Flags]
        public enum NEW_HAND_FLAG : ulong
        {
            /// <summary>
            /// Each member is one bit. lNewHandFlag is a signed long, so cast it to ulong before
            /// masking it with these.
            /// </summary>
            ADVANTURE_WND = 1UL,
            CHINA = 2UL,
            _4 = 4UL,
            EQUIP_WND = 8UL,
            FF_Princess = 16UL,
            FIRST_PARTY_TITLE = 32UL,
            _64 = 64UL,
            GAU = 128UL,
            GuildMissionNewHand = 256UL,
            MAP_HAND = 512UL,
            MSGER = 1024UL,
            NEW_HAND_HELPER = 2048UL,
            NEW_HAND_ISLAND = 4096UL,
            NEW_HAND_SP = 8192UL,
            NHF_4309 = 16384UL,
            NHF_BATTLE = 32768UL,
            NHF_FRIENDBATTLE = 65536UL,
            _131072 = 131072UL,
            NHF_MapWndActivity = 262144UL,
            NHF_MapWndArea = 524288UL,
            NHF_MapWndAreaFirst = 1048576UL,
            NHF_MapWndPvPFirst = 2097152UL,
            NHF_PARTY = 4194304UL,
            NHF_TEACHER_GUILD_MONEY_TREE_OPEN = 8388608UL,
            _16777216 = 16777216UL,
            OPEN_AREA = 33554432UL,
            QUALIFIER = 67108864UL,
            _134217728 = 134217728UL,
            _268435456 = 268435456UL,
            _536870912 = 536870912UL,
            _1073741824 = 1073741824UL,
            _2147483648 = 2147483648UL,
            _4294967296 = 4294967296UL,
            _8589934592 = 8589934592UL,
            SECOND_CREATE_ROLE = 17179869184UL,
            _68719476736 = 68719476736UL,
        }

        public long login_id;
        public string pName = string.Empty;
        public byte cSex;
        public int nLevel;
        public long lExp;
        public int nMoney;
        public int nLink;
        public int nCharms;
        public int nAchievement;
        public int nMeltingPotExp;
        public string pMessage = string.Empty;
        public long lFlag;
        public long lNewHandFlag;
        public int nVIPPoint;
        public uint nTechPoint;
        public int nInteractive;
        public int nMaxMeltingPotExp;
        public int nApLimit;
        public int nCostLimit;
        public int nHeroLimit;
        public int nAddHeroLimit;
        public int nItemLimit;
        public int nAddItemLimit;
        public int nFriendLimit;
        public int nFriendNum;
        public int nAdvantureLimit;
        /// <summary>AP held at lAPTime (server ticks); one more AP comes every few minutes after it.</summary>
        public int nAP;
        public long lAPTime;
        /// <summary>Server time (ticks) when this record was sent.</summary>
        public long lServerTime;

        /// <summary>Seconds until the next AP point at a rate of one per nMinutes; 0 once AP reaches nApLimit.</summary>
        public int GetAPRemain(long llTicks, int nApLimit, int nMinutes)
        {
            // The multiplication is done in long, giving a period in seconds. nMinutes must be at
            // least 1, because APRemain divides by the period.
            return APRemain(llTicks, nApLimit, nMinutes * 60L);
        }

        /// <summary>As GetAPRemain, for VIP players, who get each point a minute sooner.</summary>
        public int GetAPRemainForVIP(long llTicks, int nApLimit, int nMinutes)
        {
            // Math.Max keeps the period at 60 seconds or more: nMinutes 5 gives 240 s, while 1
            // gives 60 s, the same as the non-VIP rate.
            return APRemain(llTicks, nApLimit, Math.Max(1, nMinutes - 1) * 60L);
        }

        /// <summary>
        /// lPeriod is in seconds and must be positive. The nApLimit used here is the argument,
        /// which hides the field of the same name.
        /// </summary>
        int APRemain(long llTicks, int nApLimit, long lPeriod)
        {
            // Ticks become whole seconds and the remainder is dropped; a tick count earlier than
            // lAPTime counts as 0 s.
            long lElapsed = Math.Max(0L, (llTicks - lAPTime) / TimeSpan.TicksPerSecond);
            // Each whole elapsed period adds one point. Example: a period of 300 s with 700 s
            // elapsed adds 2, so nAP 3 against a limit of 10 stays below the cap.
            if (nAP + lElapsed / lPeriod >= nApLimit)
            {
                return 0;
            }
            // Returns the seconds left in the current period: 300 - 700 % 300 = 200. At an exact
            // multiple, such as 600 s, it returns the full 300.
            return (int)(lPeriod - lElapsed % lPeriod);
        }
    }
}

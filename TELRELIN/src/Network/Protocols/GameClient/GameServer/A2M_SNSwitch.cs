/*
 * Message of ProtocolID.A2M_SNSwitch whose enum names switches as single bits of a uint mask.
 * Several combine with OR and each is tested with AND: MAP_PVE | MAP_PVP is 24.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>Which game systems the server has switched on.</summary>
    public class A2M_SNSwitch : ProtocolBase
    {
        [Flags]
        public enum SYSTEM_SWITCH_FLAG : uint
        {
            ACT_BUY_POINT = 1u,
            E_PRINCESS_INFO = 2u,
            HERO_VOICE = 4u,
            MAP_PVE = 8u,
            MAP_PVP = 16u,
            MAP_TOWER = 32u,
            SNSF_EQUIPMENT = 64u,
            _128 = 128u,
            SNSF_EXPLODE = 256u,
            SNSF_HERORANKUP_LIMIT = 512u,
            SNSF_PRINCESS = 1024u,
            SSF_FEELINGS = 2048u,
            SSF_GUILD_MISSION = 4096u,
            SSF_GUILD_MONEY_TREE = 8192u,
            SSF_NewYearingTask = 16384u,
            SSF_Pve = 32768u,
            SYSTEM_FLAG_GM_SELLHERO = 65536u,
            fBuyPoint = 131072u,
            fCharmShop = 262144u,
            fPvEStore = 524288u,
            fPvPStore = 1048576u,
            /// <summary>
            /// Bits 2^21 to 2^23 have no name; this is the highest named bit, 2^24.
            /// </summary>
            _16777216 = 16777216u,
        }

        public A2M_SNSwitch() { ID = ProtocolID.A2M_SNSwitch; }
    }
}

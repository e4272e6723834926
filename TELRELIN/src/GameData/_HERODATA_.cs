using System;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.GameData
{
    /// <summary>One hero: its figures at level 1 and their growth, skills, rank-ups and limits.</summary>
    public class _HERODATA_ : _GAMEDATA_<uint, _HERODATA_>
    {
        /// <summary>Hero and equipment attribute (cAttrib): 1 red, 2 green, 3 blue.</summary>
        public enum JOBBING_ATTRIBUTE : byte
        {
            ATTACK = 1,
            DEFENCE = 2,
            MAGIC = 3,
        }

        /// <summary>Bits of uFlag: what may not be done with the hero.</summary>
        [Flags]
        public enum FLAG : uint
        {
            NO_DELETE = 1,
            NO_EAT = 2,
            NO_TEAM = 4,
            NO_SELL = 8,
        }

        public uint id;
        public string pName = string.Empty;
        public string pComment = string.Empty;
        /// <summary>Picture id; also the key of the hero's _HEROGROUPDATA_ row.</summary>
        public uint uPicid;
        public byte cRank;
        public byte cRankType;
        public byte cAttrib;
        public uint uCost;
        public uint uFlag;
        public uint uWeapon;
        public uint uArmor;
        public int nHP;
        public int nATK;
        public int nDEF;
        public float fCRIT;
        public float fHPUp;
        public float fATKUp;
        public float fDEFUp;
        public uint uAFSkill;
        public uint uARSkill;
        public uint uPFSkill;
        public uint uPRSkill;
        public uint uRankUp;
        public uint[] uRankUpItems = new uint[0];
        public int[] nRankUpItemNum = new int[0];
        public uint uRankUp2;
        public uint[] uRankUp2Items = new uint[0];
        public int[] uRankUp2ItemNum = new int[0];
        public uint uRankUp3;
        public uint[] uRankUp3Items = new uint[0];
        public int[] uRankUp3ItemNum = new int[0];
        public int nSellPrice;
        public int nCharm;
        public int nCommission;

        private static bool Allows(uint uXID, FLAG eFlag)
        {
            _HERODATA_ pData = GetData(uXID);
            return pData != null && (pData.uFlag & (uint)eFlag) == 0;
        }

        /// <summary>False for an unknown hero or one flagged so.</summary>
        public static bool CanDelete(uint uXID) { return Allows(uXID, FLAG.NO_DELETE); }
        public static bool CanEat(uint uXID) { return Allows(uXID, FLAG.NO_EAT); }
        public static bool CanInTeam(uint uXID) { return Allows(uXID, FLAG.NO_TEAM); }
        public static bool CanSell(uint uXID) { return Allows(uXID, FLAG.NO_SELL); }

        /// <summary>Money paid for selling the hero.</summary>
        public int SellPrice()
        {
            return nSellPrice;
        }

        /// <summary>Charm points paid for selling the hero of the record; 0 for an unknown hero.</summary>
        public static int GetCharm(DB_HERO_DATA pDBData)
        {
            _HERODATA_ pData = pDBData != null ? GetData(pDBData.uXID) : null;
            return pData != null ? pData.nCharm : 0;
        }

        /// <summary>Money for hiring this hero from a guild member: nCommission per level.</summary>
        public int GetCommission(DB_HERO_DATA pDBData)
        {
            return nCommission * (pDBData != null ? pDBData.nLevel : 1);
        }

        /// <summary>The sprite of the attribute icon: jobicon_R, jobicon_G or jobicon_B.</summary>
        public static string GetJobString(byte cAttrib)
        {
            switch ((JOBBING_ATTRIBUTE)cAttrib)
            {
                case JOBBING_ATTRIBUTE.ATTACK: return "jobicon_R";
                case JOBBING_ATTRIBUTE.DEFENCE: return "jobicon_G";
                case JOBBING_ATTRIBUTE.MAGIC: return "jobicon_B";
            }
            return string.Empty;
        }

        /// <summary>The sprite of a rank's stars: rank&lt;n&gt;, from the TI hero-ball atlas ti_rank&lt;n&gt;.</summary>
        public static string GetPicName(byte cRank, string pCountry)
        {
            return (pCountry == "TI" ? "ti_rank" : "rank") + cRank;
        }

        /// <summary>
        /// The level cap: 10 more per rank (rank 1 reaches 20), each awakening type (rank 10 and
        /// up) adds 10 more; never above the player's level.
        /// </summary>
        public int GetLvMax(byte cHeroRank, byte cHeroRankType, int nPlayerLevel)
        {
            int nMax = 10 + cHeroRank * 10;
            if (cHeroRank >= 10)
                nMax += cHeroRankType * 10;
            return Math.Min(nMax, nPlayerLevel);
        }
    }
}

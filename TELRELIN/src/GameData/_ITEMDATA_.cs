using System.Collections.Generic;

namespace TELRELIN.GameData
{
    public class _ITEMDATA_ : _GAMEDATA_<uint, _ITEMDATA_>
    {
        /// <summary>cType of an item that is a piece of equipment (nSPVal is its _EQUIPDATA_ id).</summary>
        public enum TYPE : byte
        {
            EQUIP_T = 10,
        }

        /// <summary>cType of the smithing materials, one for each equipment attribute.</summary>
        public enum ITEM_TYPE : byte
        {
            REFINE_A = 11,
            REFINE_D = 12,
            REFINE_M = 13,
        }

        public uint id;
        public string pName = string.Empty;
        public string pComment = string.Empty;
        public byte cType;
        public byte cRank;
        public string pIcon = string.Empty;
        public string pPath = string.Empty;
        public bool bCanUse;
        public int nMoneyPrice;
        /// <summary>The value of the item's use: stamina, a special-item id, an equipment id...</summary>
        public int nSPVal;
        public int iInjectExp;
        /// <summary>Maps that drop the item.</summary>
        public List<uint> cDropMap = new List<uint>();
        /// <summary>A smithing material: the chance of one success, and its cost in money.</summary>
        public float fUpgradeOdds;
        public int nUpgradeMoney;

        public float GetUpgradeCostMoneyRate()
        {
            return nUpgradeMoney;
        }

        /// <summary>
        /// The chance that one unit of this material adds a reinforcement to an equipment of
        /// attribute cAttrib already reinforced fTotalRein times: fUpgradeOdds for the matching
        /// attribute, half of it otherwise, divided by (1 + fTotalRein / 10). 0 for any other item.
        /// </summary>
        public float GetUpgradeOdds(byte cAttrib, float fTotalRein)
        {
            byte cMatch;
            switch ((ITEM_TYPE)cType)
            {
                case ITEM_TYPE.REFINE_A: cMatch = (byte)_HERODATA_.JOBBING_ATTRIBUTE.ATTACK; break;
                case ITEM_TYPE.REFINE_D: cMatch = (byte)_HERODATA_.JOBBING_ATTRIBUTE.DEFENCE; break;
                case ITEM_TYPE.REFINE_M: cMatch = (byte)_HERODATA_.JOBBING_ATTRIBUTE.MAGIC; break;
                default: return 0f;
            }
            float fOdds = cMatch == cAttrib ? fUpgradeOdds : fUpgradeOdds * 0.5f;
            return fOdds / (1f + fTotalRein / 10f);
        }
    }
}

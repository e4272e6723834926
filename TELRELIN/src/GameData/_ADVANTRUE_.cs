using System.Collections.Generic;
using System.Linq;

namespace TELRELIN.GameData
{
    /// <summary>
    /// An adventure reward row: adventure group nGroup, for heroes from level nLevel up; a level
    /// band may hold several rows, one per reward item.
    /// </summary>
    public class _ADVANTRUE_ : _GAMEDATA_<uint, _ADVANTRUE_>
    {
        /// <summary>Currency pays nCostNum money; Money (COSTTYPE_ITEM) pays item 1012 or the special product nCostNum.</summary>
        public enum CostType : byte
        {
            Currency = 0,
            Money = 1,
            COSTTYPE_ITEM = Money,
        }

        public uint id;
        public int nGroup;
        public int nLevel;
        public string pName = string.Empty;
        /// <summary>Picture of the stage (AdvantureObj.MapName).</summary>
        public int nMapType;
        /// <summary>Hours the adventure takes.</summary>
        public int nCostTime;
        public CostType cCostType;
        public int nCostNum;
        public string pExp = string.Empty;
        public uint uItemID;

        /// <summary>The rows of each group, by group, each in id order.</summary>
        public static SortedDictionary<int, List<_ADVANTRUE_>> AdvantureGroupList
        {
            get
            {
                SortedDictionary<int, List<_ADVANTRUE_>> pGroups = new SortedDictionary<int, List<_ADVANTRUE_>>();
                foreach (_ADVANTRUE_ pData in GetDataList())
                {
                    if (!pGroups.ContainsKey(pData.nGroup))
                        pGroups.Add(pData.nGroup, new List<_ADVANTRUE_>());
                    pGroups[pData.nGroup].Add(pData);
                }
                return pGroups;
            }
        }

        /// <summary>The rows of the group's highest level band not above the hero level.</summary>
        public static List<_ADVANTRUE_> GetAdvantureDatas(int nGroupID, int nHeroLevel)
        {
            List<_ADVANTRUE_> pRows = GetDataList().FindAll(r => r.nGroup == nGroupID && r.nLevel <= nHeroLevel);
            if (pRows.Count == 0)
                return pRows;
            int nBand = pRows.Max(r => r.nLevel);
            return pRows.FindAll(r => r.nLevel == nBand);
        }

        /// <summary>The first row of GetAdvantureDatas, or null.</summary>
        public static _ADVANTRUE_ GetAdvantureData(int nGroupID, int nHeroLevel)
        {
            return GetAdvantureDatas(nGroupID, nHeroLevel).FirstOrDefault();
        }
    }
}

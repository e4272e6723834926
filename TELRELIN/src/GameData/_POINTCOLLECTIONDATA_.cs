using System.Collections.Generic;

namespace TELRELIN.GameData
{
    /// <summary>A rule of a point collection: RULE rank prizes or BONUS point prizes.</summary>
    public class _POINTCOLLECTIONDATA_ : _GAMEDATA_<uint, _POINTCOLLECTIONDATA_>
    {
        /// <summary>RULE: iTargets rank cut-offs, iBonus prize items. BONUS: iTargets points, iBonus prize items.</summary>
        public enum Type : byte
        {
            RULE = 1,
            BONUS = 2,
        }

        public uint id;
        /// <summary>The collection the rule belongs to.</summary>
        public uint uCollectionID;
        public Type eType;
        public int[] iTargets = new int[0];
        public int[] iBonus = new int[0];

        /// <summary>The rules of the collection (empty when it has none).</summary>
        public static List<_POINTCOLLECTIONDATA_> GetPointCollectionDataByType(uint uCollectionID)
        {
            return GetDataList().FindAll(r => r.uCollectionID == uCollectionID);
        }
    }
}

using System.Collections.Generic;

namespace TELRELIN.GameData
{
    /// <summary>A rule of an activity: its ranking prizes, point prizes or point bonus.</summary>
    public class _ACTIVITYDATA_ : _GAMEDATA_<uint, _ACTIVITYDATA_>
    {
        /// <summary>
        /// RANK: iTargets rank cut-offs, iBonus prize items. POINT: iTargets points, iBonus prize
        /// items. POINT_BONUS: iBonus[n] percent for n event heroes in the team (1 to 5), iBonus[5]
        /// also for an event friend.
        /// </summary>
        public enum Type : byte
        {
            RANK = 1,
            POINT = 2,
            POINT_BONUS = 3,
        }

        public uint id;
        public uint uActivityID;
        public Type eType;
        public int[] iTargets = new int[0];
        public int[] iBonus = new int[0];

        /// <summary>The rules of the activity (empty when it has none).</summary>
        public static List<_ACTIVITYDATA_> GetActivityDataByType(uint uActivityID)
        {
            return GetDataList().FindAll(r => r.uActivityID == uActivityID);
        }
    }
}

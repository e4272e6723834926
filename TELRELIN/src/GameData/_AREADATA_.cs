using System.Collections.Generic;

namespace TELRELIN.GameData
{
    /// <summary>An area of maps; its maps are those whose id / 100 is the area id.</summary>
    public class _AREADATA_ : _GAMEDATA_<uint, _AREADATA_>
    {
        /// <summary>Kinds of area, in order; Story/QUEST, Event/EVENT, Activity/ACTIVITY name the same kinds.</summary>
        public enum Type : byte
        {
            Story = 0,
            QUEST = Story,
            Event = 1,
            EVENT = Event,
            Activity = 2,
            ACTIVITY = Activity,
            Temporary = 3,
            LuckyTower = 4,
            TOWER = 5,
            SP = 6,
        }

        public uint id;
        public string pName = string.Empty;
        public Type type;
        /// <summary>Background picture name, or empty.</summary>
        public string pPic = string.Empty;
        /// <summary>Map that must be cleared first, or 0.</summary>
        public uint uPreMap;
        /// <summary>Map point (_MAPPOINTDATA_) the area lies in, or 0.</summary>
        public uint uMapPoint;
        /// <summary>Activity the area belongs to, or 0.</summary>
        public uint uActivityID;
        public byte cRecommendGroup;
        public uint uRecommendHeros;

        /// <summary>
        /// The areas of kind eType, with bWithLower also those of the kinds before it (Event with
        /// bWithLower gives story and event areas); with uMapPointID other than 0 only those in that
        /// map point. In id order.
        /// </summary>
        public static List<_AREADATA_> GetAreaData(Type eType, bool bWithLower, uint uMapPointID = 0)
        {
            return GetDataList().FindAll(r => (r.type == eType || (bWithLower && r.type < eType)) &&
                                              (uMapPointID == 0 || r.uMapPoint == uMapPointID));
        }

        /// <summary>The areas of an activity, in id order.</summary>
        public static List<_AREADATA_> GetActivityAreaData(uint uActivityID)
        {
            return GetDataList().FindAll(r => r.uActivityID == uActivityID);
        }
    }
}

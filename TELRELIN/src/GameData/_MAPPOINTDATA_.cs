namespace TELRELIN.GameData
{
    /// <summary>A point on the world map that leads to areas or a game mode.</summary>
    public class _MAPPOINTDATA_ : _GAMEDATA_<uint, _MAPPOINTDATA_>
    {
        /// <summary>MAIN, ELITE and SPECIAL_QUEST name the main, special and island points.</summary>
        public enum MAP_TYPE : byte
        {
            MAP_MAIN = 1,
            MAIN = MAP_MAIN,
            MAP_SP = 2,
            ELITE = MAP_SP,
            MAP_ISLAND = 3,
            SPECIAL_QUEST = MAP_ISLAND,
            MAP_PVP = 4,
            MAP_PVE = 5,
            MAP_TOWER = 6,
            MAP_QA = 7,
            MAP_CAMPAIGN = 8,
            MAP_CASINO = 9,
            MAP_BOSS = 10,
            MERCHANT = 11,
        }

        public uint id;
        public MAP_TYPE cMapType;
        public string pMapPointName = string.Empty;
        public string pMapPointDesc = string.Empty;
        public string pMapPointPicID = string.Empty;
        /// <summary>Position on the world map: x, y.</summary>
        public int[] aBuildPlace = new int[2];
        /// <summary>Map that must be cleared first, or 0.</summary>
        public uint uPreMapID;
    }
}

using System.Collections.Generic;

namespace TELRELIN.GameData
{
    /// <summary>A wave of a map: id is map id * 100 + wave number (120301 is map 1203's first).</summary>
    public class _WAVEDATA_ : _GAMEDATA_<uint, _WAVEDATA_>
    {
        public uint id;
        public int nHeroLv;
        public uint[] uDropItems = new uint[0];

        /// <summary>Sets each map's cDropItem to the items its waves drop (null when none).</summary>
        public static void Fill_MAPDATA_()
        {
            foreach (_MAPDATA_ pMap in _MAPDATA_.GetDataList())
                pMap.cDropItem = null;
            foreach (_WAVEDATA_ pWave in GetDataList())
            {
                _MAPDATA_ pMap = _MAPDATA_.GetData(pWave.id / 100);
                if (pMap == null)
                    continue;
                foreach (uint uItem in pWave.uDropItems)
                {
                    if (uItem == 0)
                        continue;
                    if (pMap.cDropItem == null)
                        pMap.cDropItem = new List<uint>();
                    if (!pMap.cDropItem.Contains(uItem))
                        pMap.cDropItem.Add(uItem);
                }
            }
        }

        /// <summary>Sets each item's cDropMap to the maps whose waves drop it.</summary>
        public static void Fill_ITEMDATA_()
        {
            foreach (_ITEMDATA_ pItem in _ITEMDATA_.GetDataList())
                pItem.cDropMap = new List<uint>();
            foreach (_WAVEDATA_ pWave in GetDataList())
            {
                uint uMapID = pWave.id / 100;
                foreach (uint uItem in pWave.uDropItems)
                {
                    _ITEMDATA_ pItem = _ITEMDATA_.GetData(uItem);
                    if (pItem != null && !pItem.cDropMap.Contains(uMapID))
                        pItem.cDropMap.Add(uMapID);
                }
            }
        }
    }
}

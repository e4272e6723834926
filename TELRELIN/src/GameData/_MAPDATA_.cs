using System;
using System.Collections.Generic;
using System.Linq;

namespace TELRELIN.GameData
{
    /// <summary>A map (stage). Its id is area id * 100 + its index in the area (1203: area 12, stage 3).</summary>
    public class _MAPDATA_ : _GAMEDATA_<uint, _MAPDATA_>
    {
        public uint id;
        public string pName = string.Empty;
        public string pComment = string.Empty;
        public int nCostAP;
        public byte cBoss;
        public int nActivityPoint;
        public uint uGiftItem1;
        public uint uGiftItem2;
        public uint uGiftItem3;
        /// <summary>Battle rules: status effects on, and the enemies' resistances.</summary>
        public byte poison;
        public byte silent;
        public byte sleep;
        public byte nosp;
        public byte resistDizzy;
        public byte resistSilent;
        public byte resistSleep;
        /// <summary>Team restriction shown on guild maps (strings 2417 + n - 1), 0 none.</summary>
        public byte limitOption;
        /// <summary>Guild maps: the stage slot (1 based, 0 not a guild map) and the weekdays it is
        /// open (bit 0 Monday to bit 6 Sunday, as TransData.CheckWeek).</summary>
        public byte cGuildPos;
        public uint uGuildWeek;
        /// <summary>Items the map's waves drop; null until _WAVEDATA_.Fill_MAPDATA_ finds some.</summary>
        public List<uint> cDropItem;

        /// <summary>The map ids of an area, in order.</summary>
        public static uint[] GetAreaMaps(uint uAreaID)
        {
            return GetDataList().Where(r => r.id / 100 == uAreaID).Select(r => r.id).ToArray();
        }

        /// <summary>The stage number of a map within its area (1 for the first).</summary>
        public static uint MapIndex(uint uMapID)
        {
            return uMapID % 100;
        }

        /// <summary>
        /// True when this guild map is open on day nDayNumber, counted from 0001-01-01 (a Monday), as
        /// GuildMissionWnd counts it.
        /// </summary>
        public bool CheckGuildMapID(int nDayNumber)
        {
            int nDay = ((nDayNumber % 7) + 7) % 7;
            return cGuildPos > 0 && (uGuildWeek & (1u << nDay)) != 0;
        }

        /// <summary>
        /// The first (easiest) map of guild stage slot nMapPos (0 based) open on the day of the
        /// server time; the day turns at 03:00. When none is open, the slot's first map, so that
        /// the start button's check tells the player it is closed (2426). 0 when the slot has none.
        /// </summary>
        public static uint GetGuildMapID(long lServerTicks, int nMapPos)
        {
            int nDayNumber = (int)(new TimeSpan(lServerTicks) - new TimeSpan(3, 0, 0)).TotalDays;
            List<_MAPDATA_> slot = GetDataList().FindAll(r => r.cGuildPos == nMapPos + 1);
            _MAPDATA_ pData = slot.Find(r => r.CheckGuildMapID(nDayNumber)) ?? slot.FirstOrDefault();
            return pData != null ? pData.id : 0;
        }
    }
}

using System.Collections.Generic;

namespace TELRELIN.GameData
{
    /// <summary>The look and voice of a hero picture, keyed by picture id (_HERODATA_.uPicid).</summary>
    public class _HEROGROUPDATA_ : _GAMEDATA_<uint, _HEROGROUPDATA_>
    {
        public uint id;
        /// <summary>The hero shown for this picture.</summary>
        public uint uHeroXID;
        public uint uHeroNo;
        /// <summary>0 plain; 1 to 3 the hero tech groups (eHERO_GROUP); 4 and 5 civil-military officers.</summary>
        public byte cGroup;
        public uint uSDPicID;
        public string pPicPath = string.Empty;
        public int nCenterX;
        public int nCenterY;
        public int nOffsetY;
        /// <summary>Battle unit size (CHero.UnitSize).</summary>
        public byte cUnitSize;
        public uint uHeroQuestID;
        /// <summary>Activities in which this hero earns bonus points.</summary>
        public uint[] uActivityIDs = new uint[0];
        /// <summary>Link skills: uHGSkills[i] when teamed with the group uHGGroups[i].</summary>
        public uint[] uHGGroups = new uint[0];
        public uint[] uHGSkills = new uint[0];
        public string pCV = string.Empty;
        public string pVPack = string.Empty;
        public string pVList = string.Empty;
        public string pVLogin = string.Empty;
        public string pVBPre = string.Empty;
        public string pVAdv = string.Empty;
        public string pVTalk1 = string.Empty;
        public string pVTalk2 = string.Empty;
        public string pVTalk3 = string.Empty;
        public string pVSkill = string.Empty;
        public string pVDead = string.Empty;
        public string pVBOpen = string.Empty;
        public string pVStrike = string.Empty;
        public string pVBWin1 = string.Empty;
        public string pVBWin2 = string.Empty;
        public string pVBWin3 = string.Empty;
        public string pVBFail = string.Empty;
        public string pVIdle = string.Empty;
        public string pVLvup = string.Empty;

        /// <summary>The picture ids of the heroes that earn bonus points in the activity.</summary>
        public static List<uint> GetHeroActivity(uint uActivityID)
        {
            List<uint> pList = new List<uint>();
            foreach (_HEROGROUPDATA_ pData in GetDataList())
            {
                if (System.Array.IndexOf(pData.uActivityIDs, uActivityID) >= 0)
                    pList.Add(pData.id);
            }
            return pList;
        }

        /// <summary>The link skill this group gets with the other group, or 0.</summary>
        public uint GetHGSkill(uint uOtherGroupID)
        {
            int nIndex = System.Array.IndexOf(uHGGroups, uOtherGroupID);
            return nIndex >= 0 && nIndex < uHGSkills.Length ? uHGSkills[nIndex] : 0;
        }

        /// <summary>The partner groups and their link skills; false when the group has none.</summary>
        public bool GetHGSkills(out uint[] uGroups, out uint[] uSkills)
        {
            uGroups = uHGGroups;
            uSkills = uHGSkills;
            return uHGGroups.Length > 0 && uHGSkills.Length > 0;
        }
    }
}

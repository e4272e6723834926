using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Battle
{
    /// <summary>A hero standing in a battle: its ProtoHero figures raised by the workshop techs, and its slot.</summary>
    public class CHero : ProtoHero
    {
        public enum UnitSize : byte
        {
            US_NORMAL = 0,
            US_LARGER = 1,
            US_XLARGER = 2,
            US_XLARGER_NEG = 3,
            US_XLARGER_RIGHT = 4,
            US_XLARGER_LEFT = 5,
        }

        /// <summary>Slot by place in the line-up: the front pair, the back pair, then the assists.</summary>
        private static readonly CTeamPos[] m_PosOrder =
        {
            CTeamPos.TP_FRONT_UP, CTeamPos.TP_FRONT_DOWN, CTeamPos.TP_BACK_UP, CTeamPos.TP_BACK_DOWN,
            CTeamPos.TP_ASSIST_UP, CTeamPos.TP_ASSIST_DOWN,
        };

        public int nTeamIndex;
        public bool bFront;
        public UnitSize m_UnitSize = UnitSize.US_NORMAL;

        /// <param name="fTechBonus">_WORKSHOPDATA_.GetTechBonus of the owner's techs (rates by effect type).</param>
        /// <param name="nPos">Place in the line-up, 0 to 5.</param>
        /// <param name="nTeam">BattleCalc.TeamIndex of the side.</param>
        public CHero(DB_HERO_DATA pDBData, float[] fTechBonus, int nPos, int nTeam)
            : base(pDBData)
        {
            nTeamIndex = nTeam;
            TeamPos = nPos >= 0 && nPos < m_PosOrder.Length ? m_PosOrder[nPos] : CTeamPos.TEAM_POS_NONE;
            bFront = TransData.IsFront(TeamPos);
            if (GroupData != null)
                m_UnitSize = (UnitSize)GroupData.cUnitSize;
            if (fTechBonus != null && fTechBonus.Length > _WORKSHOPDATA_.TECH_DEF)
            {
                nHPMax = Utility.ToInt(nHPMax * (1f + fTechBonus[_WORKSHOPDATA_.TECH_HP]));
                nATK = Utility.ToInt(nATK * (1f + fTechBonus[_WORKSHOPDATA_.TECH_ATK]));
                nDEF = Utility.ToInt(nDEF * (1f + fTechBonus[_WORKSHOPDATA_.TECH_DEF]));
            }
        }
    }
}

/*
 * Per-picture feeling record: a uPic_XID, favorability, five numerical values A to E, closing
 * conditions and an unsigned task progress.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_HERO_FEELING
    {
        public uint uPic_XID;
        public int iFavorability;
        public int iNumericalA;
        public int iNumericalB;
        public int iNumericalC;
        public int iNumericalD;
        public int iNumericalE;
        public int iClosingConditions;
        public uint uTaskProgres;
    }
}

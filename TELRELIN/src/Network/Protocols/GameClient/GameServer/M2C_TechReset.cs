/*
 * Carries a result byte and a DB_TECH_DATA array with its count, then an M2C_PointsData packed as
 * its two ints.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_TechReset : ProtocolBase
    {
        public M2C_TechReset() { ID = ProtocolID.M2C_TechReset; }

        public byte result;
        public DB_TECH_DATA[] TechDatas = new DB_TECH_DATA[0];
        public M2C_PointsData PointsData = new M2C_PointsData();
    }
}

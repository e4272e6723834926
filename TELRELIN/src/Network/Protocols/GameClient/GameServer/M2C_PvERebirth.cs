/*
 * Carries a result byte, an M2C_PointsData written as its two ints, and a hero array with its u32
 * count.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_PvERebirth : ProtocolBase
    {
        public M2C_PvERebirth() { ID = ProtocolID.M2C_PvERebirth; }

        public byte result;
        public M2C_PointsData PointsData = new M2C_PointsData();
        public DB_HERO_DATA[] HeroDatas = new DB_HERO_DATA[0];
    }
}

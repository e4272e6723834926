/*
 * Carries a result byte followed by an M2C_PointsData, packed as its two ints only.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_PvEReset : ProtocolBase
    {
        public M2C_PvEReset() { ID = ProtocolID.M2C_PvEReset; }

        public byte result;
        public M2C_PointsData PointsData = new M2C_PointsData();
    }
}

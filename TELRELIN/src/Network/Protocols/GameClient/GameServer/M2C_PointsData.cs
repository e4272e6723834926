/*
 * Carries two ints, iPoints then iFreepoints; when nested in another message it writes only these
 * two.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_PointsData : ProtocolBase
    {
        public M2C_PointsData() { ID = ProtocolID.M2C_Points; }

        public int iPoints;
        public int iFreepoints;
    }
}

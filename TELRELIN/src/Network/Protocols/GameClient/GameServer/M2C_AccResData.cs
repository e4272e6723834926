/*
 * Reply whose constructor sets ID to ProtocolID.M2C_AccRes, not a name matching the class,
 * carrying money, link, charms, PvP and PvE point values.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_AccResData : ProtocolBase
    {
        public M2C_AccResData() { ID = ProtocolID.M2C_AccRes; }

        public int nMoney;
        public int nLink;
        public int nCharms;
        public int iPvPPoint;
        public int iPvEPoint;
    }
}

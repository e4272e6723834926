/*
 * Carries the Announces array, written as a u32 count followed by each DB_Announces_DATA record.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_LoadAnnounces : ProtocolBase
    {
        public M2C_LoadAnnounces() { ID = ProtocolID.M2C_LoadAnnounces; }

        public DB_Announces_DATA[] Announces = new DB_Announces_DATA[0];
    }
}

/*
 * Message with a byte result and a single DB_HERO_DATA, which is a new instance at construction.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_ChangeSpecialName : ProtocolBase
    {
        public M2C_ChangeSpecialName() { ID = ProtocolID.M2C_ChangeSpecialName; }

        public byte result;
        public DB_HERO_DATA heroData = new DB_HERO_DATA();
    }
}

/*
 * Carries one DB_MAIL record, packed inline as its own fields with no count.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_LoadMailData : ProtocolBase
    {
        public M2C_LoadMailData() { ID = ProtocolID.M2C_LoadMailData; }

        public DB_MAIL aDBMail = new DB_MAIL();
    }
}

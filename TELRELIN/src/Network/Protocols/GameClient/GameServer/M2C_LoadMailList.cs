/*
 * Carries an array of DB_MAIL_TITLE records, preceded on the wire by a single u32 count.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_LoadMailList : ProtocolBase
    {
        public M2C_LoadMailList() { ID = ProtocolID.M2C_LoadMailList; }

        public DB_MAIL_TITLE[] aMailTitles = new DB_MAIL_TITLE[0];
    }
}

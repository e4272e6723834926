/*
 * Carries a result byte followed by a DB_ITEM_DATA array with its u32 count.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_UseAppointItemBox : ProtocolBase
    {
        public M2C_UseAppointItemBox() { ID = ProtocolID.M2C_UseAppointItemBox; }

        public byte result;
        public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[0];
    }
}

/*
 * Message with a byte result, an M2C_AccResData block and a DB_ITEM_DATA array, both non-null at
 * construction.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetGuildCommission : ProtocolBase
    {
        public M2C_GetGuildCommission() { ID = ProtocolID.M2C_GetGuildCommission; }

        public byte result;
        public M2C_AccResData AccResData = new M2C_AccResData();
        public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[0];
    }
}

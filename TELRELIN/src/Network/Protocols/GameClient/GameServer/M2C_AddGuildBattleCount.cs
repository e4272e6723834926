/*
 * Reply tagged ProtocolID.M2C_AddGuildBattleCount carrying a result byte, an int count and an
 * array of new item records, empty by default.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_AddGuildBattleCount : ProtocolBase
    {
        public M2C_AddGuildBattleCount() { ID = ProtocolID.M2C_AddGuildBattleCount; }

        public byte aResult;
        public int iCount;
        public DB_ITEM_DATA[] newItemDatas = new DB_ITEM_DATA[0];
    }
}

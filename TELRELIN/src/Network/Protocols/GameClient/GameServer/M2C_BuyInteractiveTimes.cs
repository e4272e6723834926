/*
 * Message with a byte result, a DB_ITEM_DATA array of new items that starts empty, and a fresh
 * M2C_SelfData block.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_BuyInteractiveTimes : ProtocolBase
    {
        public M2C_BuyInteractiveTimes() { ID = ProtocolID.M2C_BuyInteractiveTimes; }

        public byte result;
        public DB_ITEM_DATA[] newItemDatas = new DB_ITEM_DATA[0];
        public M2C_SelfData mySelfData = new M2C_SelfData();
    }
}

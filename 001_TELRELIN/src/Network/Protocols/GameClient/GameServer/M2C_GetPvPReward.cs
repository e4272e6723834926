namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetPvPReward : ProtocolBase
    {
        public M2C_GetPvPReward() { ID = ProtocolID.M2C_GetPvPReward; }

        public byte result;
        public DB_SHOP_ITEM_DATA[] aProductDatas = new DB_SHOP_ITEM_DATA[0];
    }
}

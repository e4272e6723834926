namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_InjectionItem : ProtocolBase
    {
        public M2C_InjectionItem() { ID = ProtocolID.M2C_InjectionItem; }

        public byte result;
        public DB_HERO_DATA heroData = new DB_HERO_DATA();
        public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[0];
    }
}

/*
 * Message with a byte result, a byte array cIndexs, DB_ADVANTURE_DATA, DB_HERO_DATA and
 * DB_ITEM_DATA arrays, and an M2C_AccResData block. All arrays start empty.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_FinishAdvantureFunc : ProtocolBase
    {
        public M2C_FinishAdvantureFunc() { ID = ProtocolID.M2C_FinishAdvantureFunc; }

        public byte result;
        public byte[] cIndexs = new byte[0];
        public DB_ADVANTURE_DATA[] AdvantureDatas = new DB_ADVANTURE_DATA[0];
        public DB_HERO_DATA[] HeroDatas = new DB_HERO_DATA[0];
        public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[0];
        public M2C_AccResData AccResData = new M2C_AccResData();
    }
}

/*
 * Message with a byte eResult, a DB_MAIL record, M2C_AccResData and M2C_PointsData blocks, and
 * item and hero update arrays. Every reference field starts non-null, with the arrays empty.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetMailGift : ProtocolBase
    {
        public M2C_GetMailGift() { ID = ProtocolID.M2C_GetMailGift; }

        public byte eResult;
        public DB_MAIL aDBMail = new DB_MAIL();
        public M2C_AccResData aAccResData = new M2C_AccResData();
        public M2C_PointsData aPointsData = new M2C_PointsData();
        public DB_ITEM_DATA[] aUpdateItem = new DB_ITEM_DATA[0];
        public DB_HERO_DATA[] aUpdateHeroDatas = new DB_HERO_DATA[0];
    }
}

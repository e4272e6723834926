/*
 * Same layout as M2C_GetActivityAccItem: a byte result, a DB_ACTIVITY_DATA record, a uint item
 * field, M2C_AccResData and M2C_PointsData blocks, and item and hero arrays that start empty.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetActivityPointBox : ProtocolBase
    {
        public M2C_GetActivityPointBox() { ID = ProtocolID.M2C_GetActivityPointBox; }

        public byte result;
        public DB_ACTIVITY_DATA ActivityData = new DB_ACTIVITY_DATA();
        /// <summary>The item given for the claimed reward.</summary>
        public uint uItemID;
        public M2C_AccResData AccResData = new M2C_AccResData();
        public M2C_PointsData PointsData = new M2C_PointsData();
        public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[0];
        public DB_HERO_DATA[] HeroDatas = new DB_HERO_DATA[0];
    }
}

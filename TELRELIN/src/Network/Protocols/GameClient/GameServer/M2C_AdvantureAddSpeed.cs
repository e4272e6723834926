/*
 * Reply tagged ProtocolID.M2C_AdvantureAddSpeed carrying a result byte, an advanture slot record,
 * an M2C_PointsData record and an array of item records.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_AdvantureAddSpeed : ProtocolBase
    {
        public M2C_AdvantureAddSpeed() { ID = ProtocolID.M2C_AdvantureAddSpeed; }

        public byte result;
        /// <summary>
        /// This record and PointsData start as fresh instances and ItemDatas as an empty array, so
        /// none is null unless reassigned.
        /// </summary>
        public DB_ADVANTURE_DATA AdvantureData = new DB_ADVANTURE_DATA();
        public M2C_PointsData PointsData = new M2C_PointsData();
        public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[0];
    }
}

/*
 * Carries an array of DB_ACTIVITYSWITCH_DATA, packed as a u32 count and then each element.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_LoadActivityMap : ProtocolBase
    {
        public M2C_LoadActivityMap() { ID = ProtocolID.M2C_LoadActivityMap; }

        public DB_ACTIVITYSWITCH_DATA[] ActivityDatas = new DB_ACTIVITYSWITCH_DATA[0];
    }
}

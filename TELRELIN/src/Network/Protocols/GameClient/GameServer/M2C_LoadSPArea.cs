/*
 * Carries an array of DB_SPMAP_DATA records, preceded on the wire by a u32 count.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_LoadSPArea : ProtocolBase
    {
        public M2C_LoadSPArea() { ID = ProtocolID.M2C_LoadSPArea; }

        public DB_SPMAP_DATA[] aSPMapDatas = new DB_SPMAP_DATA[0];
    }
}

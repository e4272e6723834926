/*
 * Carries a result byte and a DB_HERO_DATA array; the array is preceded by its u32 count.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_PvEChangeDef : ProtocolBase
    {
        public M2C_PvEChangeDef() { ID = ProtocolID.M2C_PvEChangeDef; }

        public byte result;
        public DB_HERO_DATA[] HeroDatas = new DB_HERO_DATA[0];
    }
}

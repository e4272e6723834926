/*
 * Message with a byte result and a DB_TECH_DATA array; M2C_GetTechData carries the same array
 * without a result.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetGuildTechDBData : ProtocolBase
    {
        public M2C_GetGuildTechDBData() { ID = ProtocolID.M2C_GetGuildTechDBData; }

        public byte result;
        public DB_TECH_DATA[] TechDatas = new DB_TECH_DATA[0];
    }
}

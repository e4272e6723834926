/*
 * Message whose only payload is a DB_TECH_DATA array, empty by default.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetTechData : ProtocolBase
    {
        public M2C_GetTechData() { ID = ProtocolID.M2C_GetTechData; }

        public DB_TECH_DATA[] TechDatas = new DB_TECH_DATA[0];
    }
}

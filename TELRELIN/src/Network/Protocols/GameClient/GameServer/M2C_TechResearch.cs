/*
 * Carries a result byte and a DB_TECH_DATA array with its count, under net_prt_tech_research.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_TechResearch : ProtocolBase
    {
        public M2C_TechResearch() { ID = ProtocolID.net_prt_tech_research; }

        public byte result;
        public DB_TECH_DATA[] TechDatas = new DB_TECH_DATA[0];
    }
}

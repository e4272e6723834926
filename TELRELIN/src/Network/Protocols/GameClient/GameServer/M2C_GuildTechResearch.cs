/*
 * Message with a byte result, a DB_TECH_DATA array and an M2C_AccResData block, both created
 * non-null.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GuildTechResearch : ProtocolBase
    {
        public M2C_GuildTechResearch() { ID = ProtocolID.M2C_GuildTechResearch; }

        public byte result;
        public DB_TECH_DATA[] TechDatas = new DB_TECH_DATA[0];
        public M2C_AccResData AccResData = new M2C_AccResData();
    }
}

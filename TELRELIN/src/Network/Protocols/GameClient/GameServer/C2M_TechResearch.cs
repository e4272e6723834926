/*
 * Request tagged ProtocolID.C2M_TechResearch naming one tech by its uTechID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_TechResearch : ProtocolBase
    {
        public C2M_TechResearch() { ID = ProtocolID.C2M_TechResearch; }
        public uint uTechID;
    }
}

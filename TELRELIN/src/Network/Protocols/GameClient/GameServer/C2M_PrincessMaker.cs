/*
 * Request tagged ProtocolID.C2M_PrincessMaker carrying a uXID and one byte action code.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_PrincessMaker : ProtocolBase
    {
        public C2M_PrincessMaker() { ID = ProtocolID.C2M_PrincessMaker; }
        public uint uXID;
        public byte bAction;
    }
}

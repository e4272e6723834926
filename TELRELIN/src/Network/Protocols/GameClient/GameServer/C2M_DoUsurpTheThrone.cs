/*
 * Field-less request; ProtocolID.C2M_DoUsurpTheThrone is all it holds.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_DoUsurpTheThrone : ProtocolBase
    {
        public C2M_DoUsurpTheThrone() { ID = ProtocolID.C2M_DoUsurpTheThrone; }
    }
}

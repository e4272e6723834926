/*
 * Request tagged ProtocolID.C2M_Rename carrying new_name, an empty string by default.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_Rename : ProtocolBase
    {
        public C2M_Rename() { ID = ProtocolID.C2M_Rename; }
        public string new_name = string.Empty;
    }
}

/*
 * Carries a result byte and the new_name string, under the ID net_prt_rename.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_Rename : ProtocolBase
    {
        public M2C_Rename() { ID = ProtocolID.net_prt_rename; }

        public byte result;
        public string new_name = string.Empty;
    }
}

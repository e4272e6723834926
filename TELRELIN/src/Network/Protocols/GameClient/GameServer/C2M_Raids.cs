/*
 * Request tagged ProtocolID.C2M_Raids carrying a map ID and an int count.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_Raids : ProtocolBase
    {
        public C2M_Raids() { ID = ProtocolID.C2M_Raids; }
        public uint mapID;
        public int count;
    }
}

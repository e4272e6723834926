/*
 * Request tagged ProtocolID.C2M_ReloadItemData with no payload beyond its ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_ReloadItemData : ProtocolBase
    {
        public C2M_ReloadItemData() { ID = ProtocolID.C2M_ReloadItemData; }
    }
}

/*
 * Request tagged ProtocolID.C2M_LoadMailData naming one mail by its lID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_LoadMailData : ProtocolBase
    {
        public C2M_LoadMailData() { ID = ProtocolID.C2M_LoadMailData; }
        public long lID;
    }
}

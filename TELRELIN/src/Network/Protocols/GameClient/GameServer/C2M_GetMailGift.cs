/*
 * Request tagged ProtocolID.C2M_GetMailGift naming one mail by its lID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetMailGift : ProtocolBase
    {
        public C2M_GetMailGift() { ID = ProtocolID.C2M_GetMailGift; }
        public long lID;
    }
}

/*
 * Request tagged ProtocolID.C2M_GetDrawCardList carrying one byte, drawCardType, which defaults to
 * 0.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetDrawCardList : ProtocolBase
    {
        public C2M_GetDrawCardList() { ID = ProtocolID.C2M_GetDrawCardList; }
        public byte drawCardType;
    }
}

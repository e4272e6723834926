/*
 * Request with a single byte, drawCardType, under ProtocolID.C2M_DrawCard.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_DrawCard : ProtocolBase
    {
        public C2M_DrawCard() { ID = ProtocolID.C2M_DrawCard; }
        public byte drawCardType;
    }
}

/*
 * Message with a byte drawCardType, a DrawCardInfo array and an int array probs, both arrays empty
 * by default.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetDrawCardList : ProtocolBase
    {
        public M2C_GetDrawCardList() { ID = ProtocolID.M2C_GetDrawCardList; }

        public byte drawCardType;
        public DrawCardInfo[] drawCardList = new DrawCardInfo[0];
        public int[] probs = new int[0];
    }
}

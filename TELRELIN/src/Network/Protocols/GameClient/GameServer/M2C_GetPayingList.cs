/*
 * Message whose only payload is a string array of product IDs, empty by default.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetPayingList : ProtocolBase
    {
        public M2C_GetPayingList() { ID = ProtocolID.M2C_GetPayingList; }

        public string[] pProductIDs = new string[0];
    }
}

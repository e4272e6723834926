/*
 * Request tagged ProtocolID.C2M_UseItem naming an item by unique ID and an unsigned use count.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_UseItem : ProtocolBase
    {
        public C2M_UseItem() { ID = ProtocolID.C2M_UseItem; }
        public long lUniqID;
        public uint uUseNum;
    }
}

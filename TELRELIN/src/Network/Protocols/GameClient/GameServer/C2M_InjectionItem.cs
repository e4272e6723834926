/*
 * Request tagged ProtocolID.C2M_InjectionItem naming an item by unique ID and an int injection
 * count.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_InjectionItem : ProtocolBase
    {
        public C2M_InjectionItem() { ID = ProtocolID.C2M_InjectionItem; }
        public long lItemUniqueID;
        public int iInjectionNum;
    }
}

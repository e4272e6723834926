/*
 * Request with item and hero IDs as uint and a signed int Num.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_CombineItem : ProtocolBase
    {
        public C2M_CombineItem() { ID = ProtocolID.C2M_CombineItem; }
        public uint ItemID;
        public uint HeroID;
        public int Num;
    }
}

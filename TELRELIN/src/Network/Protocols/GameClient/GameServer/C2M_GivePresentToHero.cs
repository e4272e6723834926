/*
 * Request tagged ProtocolID.C2M_GivePresentToHero carrying two IDs: the hero's uXID and the item's
 * uItemXID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GivePresentToHero : ProtocolBase
    {
        public C2M_GivePresentToHero() { ID = ProtocolID.C2M_GivePresentToHero; }
        public uint uXID;
        public uint uItemXID;
    }
}

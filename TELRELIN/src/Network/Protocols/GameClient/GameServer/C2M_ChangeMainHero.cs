/*
 * Request carrying one long unique ID under ProtocolID.C2M_ChangeMainHero.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_ChangeMainHero : ProtocolBase
    {
        public C2M_ChangeMainHero() { ID = ProtocolID.C2M_ChangeMainHero; }
        public long lUniqID;
    }
}

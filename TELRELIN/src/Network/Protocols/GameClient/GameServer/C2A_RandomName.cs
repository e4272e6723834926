/*
 * Request under net_prt_random_name whose only field is a sex byte.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2A_RandomName : ProtocolBase
    {
        public C2A_RandomName() { ID = ProtocolID.net_prt_random_name; }
        public byte cSex;
    }
}

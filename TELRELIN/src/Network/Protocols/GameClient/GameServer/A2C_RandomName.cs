/*
 * Reply under net_prt_random_name carrying one name, which starts as string.Empty.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2C_RandomName : ProtocolBase
    {
        public A2C_RandomName() { ID = ProtocolID.net_prt_random_name; }
        public string pName = string.Empty;
    }
}

/*
 * Request under net_prt_enter_game with the login ID and a server ID uSid.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2A_EnterGame : ProtocolBase
    {
        public C2A_EnterGame() { ID = ProtocolID.net_prt_enter_game; }
        public long lLoginID;
        public uint uSid;
    }
}

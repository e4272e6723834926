/*
 * Reply under net_prt_enter_game, shared with C2A_EnterGame; holds one result byte.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2C_EnterGame : ProtocolBase
    {
        public A2C_EnterGame() { ID = ProtocolID.net_prt_enter_game; }
        public byte cResult;
    }
}

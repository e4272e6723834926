/*
 * Request tagged ProtocolID.C2M_QuitBattle carrying one byte type, bType.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_QuitBattle : ProtocolBase
    {
        public C2M_QuitBattle() { ID = ProtocolID.C2M_QuitBattle; }
        public byte bType;
    }
}

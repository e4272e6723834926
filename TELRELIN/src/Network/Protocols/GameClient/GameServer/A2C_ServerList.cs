namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>Open servers (IDs of _CONNECTION_ rows) and their load state.</summary>
    public class A2C_ServerList : ProtocolBase
    {
        public A2C_ServerList() { ID = ProtocolID.net_prt_server_list; }
        public uint[] uSids = new uint[0];
        public byte[] cStates = new byte[0];
    }
}

/*
 * Carries two uint arrays, LogHeros then uHeroPicIDs, each preceded by its own count.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_UpdateLogHeros : ProtocolBase
    {
        public M2C_UpdateLogHeros() { ID = ProtocolID.M2C_UpdateLogHeros; }

        public uint[] LogHeros = new uint[0];
        public uint[] uHeroPicIDs = new uint[0];
    }
}

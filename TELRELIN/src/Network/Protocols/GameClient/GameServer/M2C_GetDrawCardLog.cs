/*
 * Message holding two uint arrays, LogHeros and uHeroPicIDs, the same pair that M2C_DrawCard
 * carries.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetDrawCardLog : ProtocolBase
    {
        public M2C_GetDrawCardLog() { ID = ProtocolID.M2C_GetDrawCardLog; }

        public uint[] LogHeros = new uint[0];
        public uint[] uHeroPicIDs = new uint[0];
    }
}

/*
 * Request tagged ProtocolID.C2M_GetPvPAndPvEData with no payload beyond its ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetPvPAndPvEData : ProtocolBase
    {
        public C2M_GetPvPAndPvEData() { ID = ProtocolID.C2M_GetPvPAndPvEData; }
    }
}

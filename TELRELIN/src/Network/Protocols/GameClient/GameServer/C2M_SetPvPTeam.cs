/*
 * Request tagged ProtocolID.C2M_SetPvPTeam carrying one PVP_BATTLE_DATA record, a fresh instance
 * by default rather than null.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_SetPvPTeam : ProtocolBase
    {
        public C2M_SetPvPTeam() { ID = ProtocolID.C2M_SetPvPTeam; }
        public PVP_BATTLE_DATA playerPvPData = new PVP_BATTLE_DATA();
    }
}

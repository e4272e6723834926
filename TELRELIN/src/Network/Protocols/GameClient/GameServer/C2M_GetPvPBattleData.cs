/*
 * Request tagged ProtocolID.C2M_GetPvPBattleData carrying one PVP_BATTLE_DATA record, which is a
 * fresh instance by default rather than null.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetPvPBattleData : ProtocolBase
    {
        public C2M_GetPvPBattleData() { ID = ProtocolID.C2M_GetPvPBattleData; }
        public PVP_BATTLE_DATA playerPvPData = new PVP_BATTLE_DATA();
    }
}

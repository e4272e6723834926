/*
 * Message with one PVP_BATTLE_DATA, playerPvPData, and a PVP_BATTLE_DATA array of defenders that
 * starts empty.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetPvPBattleData : ProtocolBase
    {
        public M2C_GetPvPBattleData() { ID = ProtocolID.M2C_GetPvPBattleData; }

        public PVP_BATTLE_DATA playerPvPData = new PVP_BATTLE_DATA();
        public PVP_BATTLE_DATA[] cDefenders = new PVP_BATTLE_DATA[0];
    }
}

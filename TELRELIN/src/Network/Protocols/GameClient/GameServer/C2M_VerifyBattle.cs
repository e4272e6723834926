/*
 * Carries the same fields as C2M_GuildVerifyBattle, plus a battle start time, and sets its own
 * protocol ID in the constructor.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_VerifyBattle : ProtocolBase
    {
        public C2M_VerifyBattle() { ID = ProtocolID.C2M_VerifyBattle; }
        public uint uMapID;
        public int nSeed;
        public long lBattleStartTime;
        /// <summary>The items the waves dropped (those M2C_CreateBattle.cGetWaveDataItems marks).</summary>
        public uint[] uDropItems = new uint[0];
    }
}

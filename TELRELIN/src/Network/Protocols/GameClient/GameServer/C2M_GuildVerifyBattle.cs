namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GuildVerifyBattle : ProtocolBase
    {
        public C2M_GuildVerifyBattle() { ID = ProtocolID.C2M_GuildVerifyBattle; }
        public uint uMapID;
        public int nSeed;
        /// <summary>The items the waves dropped (those M2C_CreateBattle.cGetWaveDataItems marks).</summary>
        public uint[] uDropItems = new uint[0];
    }
}

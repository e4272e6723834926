namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>Reply to feeding heroes into the melting pot: the heroes eaten and the pot's new experience.</summary>
    public class M2C_EatHero : ProtocolBase
    {
        public M2C_EatHero() { ID = ProtocolID.net_prt_eat_hero; }

        public byte result;
        public long[] HerolUniqIDs = new long[0];
        public int nMeltingPotExp;
    }
}

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_SHOP_FLAG
    {
        /// <summary>Bought random-pack slots, one bit per DBShopFlagID.</summary>
        public long lGetFlag;
        public long lCloseTime;
        public int nBlessingPoint;
        public int nLuckyPoint;
        /// <summary>Product IDs of the random-pack slots, indexed by DBShopFlagID.</summary>
        public uint[] uItemIDs = new uint[0];
    }
}

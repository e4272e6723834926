namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>How many times one charge product or gift has been taken.</summary>
    public class DB_CHARGE_DATA
    {
        public uint uID;
        public int nCount;
    }
}

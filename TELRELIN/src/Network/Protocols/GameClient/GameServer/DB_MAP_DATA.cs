namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>The clear rate the player has reached on one map.</summary>
    public class DB_MAP_DATA
    {
        public uint uMapID;
        public byte cRate;
    }
}

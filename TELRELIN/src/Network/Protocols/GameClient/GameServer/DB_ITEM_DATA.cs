/*
 * One item stack: its unique ID, its uXID and an unsigned count.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_ITEM_DATA
    {
        public long lUniqID;
        public uint uXID;
        public uint uNum;
    }
}

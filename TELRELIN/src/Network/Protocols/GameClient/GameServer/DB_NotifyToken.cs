/*
 * An empty class with no fields, methods or protocol ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_NotifyToken
    {

    }
}

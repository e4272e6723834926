/*
 * One tech entry holding only its uTechID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_TECH_DATA
    {
        public uint uTechID;
    }
}

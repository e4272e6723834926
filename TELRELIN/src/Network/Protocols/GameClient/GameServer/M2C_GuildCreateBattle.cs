/*
 * Wraps an int iResult and a nested M2C_CreateBattle, whose own constructor gives it the
 * M2C_CreateBattle ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GuildCreateBattle : ProtocolBase
    {
        public M2C_GuildCreateBattle() { ID = ProtocolID.M2C_GuildCreateBattle; }

        public int iResult;
        public M2C_CreateBattle pBattle = new M2C_CreateBattle();
    }
}

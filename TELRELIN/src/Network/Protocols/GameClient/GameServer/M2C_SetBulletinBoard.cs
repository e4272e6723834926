/*
 * Carries a result byte and a GuildObj record, which is packed inline after it.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_SetBulletinBoard : ProtocolBase
    {
        public M2C_SetBulletinBoard() { ID = ProtocolID.M2C_SetBulletinBoard; }

        public byte aResult;
        public GuildObj myGuildInfo = new GuildObj();
    }
}

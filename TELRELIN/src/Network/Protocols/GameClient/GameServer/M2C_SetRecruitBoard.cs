/*
 * Has the same layout as M2C_SetBulletinBoard, a result byte and a GuildObj, under another ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_SetRecruitBoard : ProtocolBase
    {
        public M2C_SetRecruitBoard() { ID = ProtocolID.M2C_SetRecruitBoard; }

        public byte aResult;
        public GuildObj myGuildInfo = new GuildObj();
    }
}

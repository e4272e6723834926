/*
 * Message carrying three int counts, nNewMailCount, nGuildApplyCount and nGuildMagCount, with no
 * result field.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetCountByBtnMenuWnd : ProtocolBase
    {
        public M2C_GetCountByBtnMenuWnd() { ID = ProtocolID.M2C_GetCountByBtnMenuWnd; }

        public int nNewMailCount;
        public int nGuildApplyCount;
        public int nGuildMagCount;
    }
}

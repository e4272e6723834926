/*
 * Message with a byte cResult, an M2C_SelfData block and an M2C_LoadMainWndData block named
 * UpdateData, both created fresh.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_CreateRole : ProtocolBase
    {
        public M2C_CreateRole() { ID = ProtocolID.M2C_CreateRole; }

        public byte cResult;
        public M2C_SelfData SelfData = new M2C_SelfData();
        public M2C_LoadMainWndData UpdateData = new M2C_LoadMainWndData();
    }
}

/*
 * Reply sharing net_prt_check_account with C2A_CheckAccount; it carries a result and a long login
 * ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2C_CheckAccount : ProtocolBase
    {
        public A2C_CheckAccount() { ID = ProtocolID.net_prt_check_account; }
        /// <summary>0 on success.</summary>
        public byte cResult;
        public long lLoginID;
    }
}

/*
 * Has no fields, so its packed form is only the u32 ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.ManageServer
{
    public class M2C_Account_Lock : ProtocolBase
    {
        public M2C_Account_Lock() { ID = ProtocolID.M2C_Account_Lock; }
    }
}

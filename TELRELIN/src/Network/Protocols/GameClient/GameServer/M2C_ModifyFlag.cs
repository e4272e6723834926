/*
 * Carries one long, lFlag, packed as eight little-endian bytes.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_ModifyFlag : ProtocolBase
    {
        public M2C_ModifyFlag() { ID = ProtocolID.M2C_ModifyFlag; }

        public long lFlag;
    }
}

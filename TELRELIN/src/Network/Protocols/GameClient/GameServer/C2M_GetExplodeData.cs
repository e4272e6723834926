/*
 * Request tagged ProtocolID.C2M_GetExplodeData naming one object by unique ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetExplodeData : ProtocolBase
    {
        public C2M_GetExplodeData() { ID = ProtocolID.C2M_GetExplodeData; }
        public long lUniqID;
    }
}

/*
 * Request tagged ProtocolID.C2M_SetRecruitBoard carrying the board text, an empty string by
 * default.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_SetRecruitBoard : ProtocolBase
    {
        public C2M_SetRecruitBoard() { ID = ProtocolID.C2M_SetRecruitBoard; }
        public string sContents = string.Empty;
    }
}

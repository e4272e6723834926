/*
 * Request tagged ProtocolID.C2M_SetBulletinBoard carrying the board text, sContents, which is an
 * empty string by default.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_SetBulletinBoard : ProtocolBase
    {
        public C2M_SetBulletinBoard() { ID = ProtocolID.C2M_SetBulletinBoard; }
        public string sContents = string.Empty;
    }
}

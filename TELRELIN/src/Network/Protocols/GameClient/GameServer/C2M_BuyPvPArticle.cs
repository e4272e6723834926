/*
 * Like C2M_BuyPvEArticle with article and count, plus a PVP_BATTLE_DATA created with each message.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_BuyPvPArticle : ProtocolBase
    {
        public C2M_BuyPvPArticle() { ID = ProtocolID.C2M_BuyPvPArticle; }
        public int iArticleID;
        public int iCount;
        public PVP_BATTLE_DATA playerPvPData = new PVP_BATTLE_DATA();
    }
}

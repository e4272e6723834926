/*
 * Purchase request with article ID and count as signed ints, under C2M_BuyPvEArticle.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_BuyPvEArticle : ProtocolBase
    {
        public C2M_BuyPvEArticle() { ID = ProtocolID.C2M_BuyPvEArticle; }
        public int iArticleID;
        public int iCount;
    }
}

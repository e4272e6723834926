/*
 * Rank-up request naming the hero by a long unique ID, the rank-up kind and a special-item flag.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_AwakeningRankUp : ProtocolBase
    {
        public enum AwakeningRankUpType : byte
        {
            eRUT_RankUp2,
            eRUT_RankUp3,
            eRUT_MAX,
        }

        public C2M_AwakeningRankUp() { ID = ProtocolID.C2M_AwakeningRankUp; }
        public long lRankUpHeroUID;
        /// <summary>
        /// Starts at eRUT_MAX (2), one past the two rank-up kinds, until a caller sets it.
        /// </summary>
        public AwakeningRankUpType GetAndSetType = AwakeningRankUpType.eRUT_MAX;
        public bool bUseSpecilItem;
    }
}

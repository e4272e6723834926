/*
 * Message whose only payload is a List of PVP_REVIEW_DATA, a growable list rather than the fixed
 * arrays most messages here use.
 */
using System.Collections.Generic;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetPvPReview : ProtocolBase
    {
        public M2C_GetPvPReview() { ID = ProtocolID.M2C_GetPvPReview; }

        public List<PVP_REVIEW_DATA> cPvPReviewDatas = new List<PVP_REVIEW_DATA>();
    }
}

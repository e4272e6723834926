/*
 * Carries a result byte, then an M2C_AccResData and a MemberObj, each packed inline field by field
 * with no prefix.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_PlayMoneyTree : ProtocolBase
    {
        public M2C_PlayMoneyTree() { ID = ProtocolID.net_prt_deal_tree; }

        public byte aResult;
        public M2C_AccResData accResData = new M2C_AccResData();
        public MemberObj memberObj = new MemberObj();
    }
}

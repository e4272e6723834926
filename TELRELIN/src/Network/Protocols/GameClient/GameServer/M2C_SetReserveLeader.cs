/*
 * Carries a result byte and a MemberObj array, the same layout as M2C_RecallReserveLeader.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_SetReserveLeader : ProtocolBase
    {
        public M2C_SetReserveLeader() { ID = ProtocolID.M2C_SetReserveLeader; }

        public byte result;
        public MemberObj[] cMemberObjs = new MemberObj[0];
    }
}

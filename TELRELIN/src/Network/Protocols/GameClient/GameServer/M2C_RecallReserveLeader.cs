/*
 * Carries a result byte and a MemberObj array; the array is preceded by a u32 count.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_RecallReserveLeader : ProtocolBase
    {
        public M2C_RecallReserveLeader() { ID = ProtocolID.M2C_RecallReserveLeader; }

        public byte result;
        public MemberObj[] cMemberObjs = new MemberObj[0];
    }
}

/*
 * Carries a result byte and a long tick value, lBirthDayTicks, in that order.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_SaveBirthDayTicks : ProtocolBase
    {
        public M2C_SaveBirthDayTicks() { ID = ProtocolID.M2C_SaveBirthDayTicks; }

        public byte result;
        public long lBirthDayTicks;
    }
}

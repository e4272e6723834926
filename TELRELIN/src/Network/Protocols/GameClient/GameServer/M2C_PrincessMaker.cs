/*
 * Carries a result byte and a bAction byte, then a DB_HERO_FEELING record and an M2C_SelfData,
 * both packed inline without prefixes.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_PrincessMaker : ProtocolBase
    {
        public M2C_PrincessMaker() { ID = ProtocolID.M2C_PrincessMaker; }

        public byte result;
        public byte bAction;
        public DB_HERO_FEELING cHerofeeling = new DB_HERO_FEELING();
        public M2C_SelfData mySelfData = new M2C_SelfData();
    }
}

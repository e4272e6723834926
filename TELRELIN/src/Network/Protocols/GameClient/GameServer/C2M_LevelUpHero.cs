/*
 * Request tagged ProtocolID.C2M_LevelUpHero naming one hero by unique ID and choosing a
 * byte-backed level-up type.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_LevelUpHero : ProtocolBase
    {
        public enum HeroLeveUpType : byte
        {
            HLU_Normal,
            HLU_Max,
        }

        public C2M_LevelUpHero() { ID = ProtocolID.C2M_LevelUpHero; }
        public long lUniqID;
        /// <summary>
        /// Unless it is set, this holds HLU_Normal, the enum's zero value.
        /// </summary>
        public HeroLeveUpType cType;
    }
}

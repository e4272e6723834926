/*
 * Request tagged ProtocolID.C2M_StartPvPBattle carrying a login ID, an array of the player's hero
 * records and the defender's PvP team data.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_StartPvPBattle : ProtocolBase
    {
        public C2M_StartPvPBattle() { ID = ProtocolID.C2M_StartPvPBattle; }
        public long login_id;
        /// <summary>
        /// Starts as an empty array, and defenderPvPData as a fresh instance, so neither is null
        /// unless reassigned.
        /// </summary>
        public DB_HERO_DATA[] playerHeroData = new DB_HERO_DATA[0];
        public PVP_BATTLE_DATA defenderPvPData = new PVP_BATTLE_DATA();
    }
}

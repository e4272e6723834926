/*
 * Message with a typed result, drawn DB_HERO_DATA entries and two uint arrays, LogHeros and
 * uHeroPicIDs, all empty by default.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_DrawCard : ProtocolBase
    {
        /// <summary>
        /// Backed by byte, so the members count up from 0: Result_Success is 0 and
        /// Result_Limit_Level is 5.
        /// </summary>
        public enum RESULT : byte
        {
            Result_Success,
            Result_Error,
            Result_Not_Enough_Crystal,
            Result_Full_Hero,
            Result_Not_VIP,
            Result_Limit_Level,
        }

        public M2C_DrawCard() { ID = ProtocolID.M2C_DrawCard; }

        public RESULT GetAndSetResult;
        public DB_HERO_DATA[] dbHeroData = new DB_HERO_DATA[0];
        public uint[] LogHeros = new uint[0];
        public uint[] uHeroPicIDs = new uint[0];
    }
}

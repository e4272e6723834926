namespace TELRELIN.GameData
{
    public class _BUFFDATA_ : _GAMEDATA_<uint, _BUFFDATA_>
    {
        /// <summary>cBuffType values the client tells apart; its text is string 4520 + type.</summary>
        public enum BuffType
        {
            RESIST_DIZZY = 4,
            RESIST_STONE = 5,
            RESIST_SILENT = 6,
            RESIST_SLEEP = 7,
            RECO_SOUL = 9,
        }

        public uint id;
        public byte cBuffType;
        public float fBuffScale;
        public float fBuffAdd;
    }
}

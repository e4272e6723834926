namespace TELRELIN.GameData
{
    /// <summary>Words the name and message checks of _GAMEDATA_ look for.</summary>
    public class _WORDDATA_ : _GAMEDATA_<uint, _WORDDATA_>
    {
        public enum WordType : byte
        {
            FILTER = 0,
            RESERVED = 1,
            SPECIAL_NAME = 2,
        }

        public uint id;
        public WordType eType;
        public string pWord = string.Empty;
    }
}

namespace TELRELIN.GameData
{
    /// <summary>A workshop tech (the player's own or the guild's): it adds fValue to the bonus of its effect type.</summary>
    public class _WORKSHOPDATA_ : _GAMEDATA_<uint, _WORKSHOPDATA_>
    {
        /// <summary>Effect types (bonus indexes): HP, ATK and DEF rates of every hero, the
        /// experience rate of injected items, extra friend places.</summary>
        public const int TECH_HP = 1;
        public const int TECH_ATK = 2;
        public const int TECH_DEF = 3;
        public const int TECH_INJECT_EXP = 9;
        public const int TECH_FRIEND_LIMIT = 10;
        public const int TECH_EFFECT_COUNT = 16;

        public uint id;
        public string pName = string.Empty;
        public byte cEffectType;
        public float fValue;

        /// <summary>The summed bonus of the techs, by effect type (TECH_EFFECT_COUNT entries); unknown ids add nothing.</summary>
        public static float[] GetTechBonus(uint[] uTechIDs)
        {
            float[] fBonus = new float[TECH_EFFECT_COUNT];
            if (uTechIDs == null)
                return fBonus;
            foreach (uint uID in uTechIDs)
            {
                _WORKSHOPDATA_ pData = GetData(uID);
                if (pData != null && pData.cEffectType < TECH_EFFECT_COUNT)
                    fBonus[pData.cEffectType] += pData.fValue;
            }
            return fBonus;
        }
    }
}

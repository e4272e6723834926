using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.GameData
{
    /// <summary>
    /// A hero's figures worked out from its _HERODATA_ row and level, plus, when built from a
    /// record, its weapon and armour with their reinforcement. Special-name bonuses are not in.
    /// </summary>
    public class ProtoHero
    {
        public uint uXID;
        public int nLevel;
        public CTeamPos TeamPos = CTeamPos.TEAM_POS_NONE;
        public _HERODATA_ XmlData;
        public _HEROGROUPDATA_ GroupData;

        public int nHPMax;
        public int nATK;
        public int nDEF;
        public float fCRIT;

        public CSkill PFSkill;
        public CSkill PRSkill;

        public uint uWeapon;
        public uint uWReinHP;
        public uint uWReinATK;
        public uint uWReinDEF;
        public uint uWReinCRIT;
        public uint uArmor;
        public uint uAReinHP;
        public uint uAReinATK;
        public uint uAReinDEF;
        public uint uAReinCRIT;

        /// <summary>The bare hero of this id at this level, without equipment.</summary>
        public ProtoHero(uint uHeroXID, int nHeroLevel, CTeamPos eTeamPos)
        {
            uXID = uHeroXID;
            nLevel = nHeroLevel;
            TeamPos = eTeamPos;
            Calculate();
        }

        /// <summary>The hero of a record with its equipment; a null record gives an empty hero.</summary>
        public ProtoHero(DB_HERO_DATA pDBData)
        {
            if (pDBData != null)
            {
                uXID = pDBData.uXID;
                nLevel = pDBData.nLevel;
                uWeapon = pDBData.uWeapon;
                uWReinHP = pDBData.uWReinHP;
                uWReinATK = pDBData.uWReinATK;
                uWReinDEF = pDBData.uWReinDEF;
                uWReinCRIT = pDBData.uWReinCRIT;
                uArmor = pDBData.uArmor;
                uAReinHP = pDBData.uAReinHP;
                uAReinATK = pDBData.uAReinATK;
                uAReinDEF = pDBData.uAReinDEF;
                uAReinCRIT = pDBData.uAReinCRIT;
            }
            Calculate();
        }

        private void Calculate()
        {
            XmlData = _HERODATA_.GetData(uXID);
            if (XmlData == null)
                return;
            GroupData = _HEROGROUPDATA_.GetData(XmlData.uPicid);
            PFSkill = new CSkill(XmlData.uPFSkill);
            PRSkill = new CSkill(XmlData.uPRSkill);

            // Base figures grow linearly from level 1.
            int nLv = nLevel > 1 ? nLevel - 1 : 0;
            int nBaseHP = Utility.ToInt(XmlData.nHP + XmlData.fHPUp * nLv);
            int nBaseATK = Utility.ToInt(XmlData.nATK + XmlData.fATKUp * nLv);
            int nBaseDEF = Utility.ToInt(XmlData.nDEF + XmlData.fDEFUp * nLv);
            float fBaseCRIT = XmlData.fCRIT;

            nHPMax = nBaseHP;
            nATK = nBaseATK;
            nDEF = nBaseDEF;
            fCRIT = fBaseCRIT;
            AddEquip(_EQUIPDATA_.GetData(uWeapon), uWReinHP, uWReinATK, uWReinDEF, uWReinCRIT, nBaseHP, nBaseATK, nBaseDEF, fBaseCRIT);
            AddEquip(_EQUIPDATA_.GetData(uArmor), uAReinHP, uAReinATK, uAReinDEF, uAReinCRIT, nBaseHP, nBaseATK, nBaseDEF, fBaseCRIT);
        }

        /// <summary>
        /// One piece adds base * (1% per reinforcement + its rate) + 50 HP or 5 ATK/DEF per
        /// reinforcement + its flat value; crit adds base crit * 1% and 1% per reinforcement plus its
        /// own crit.
        /// </summary>
        private void AddEquip(_EQUIPDATA_ pEquip, uint uHP, uint uATK, uint uDEF, uint uCRIT,
                              int nBaseHP, int nBaseATK, int nBaseDEF, float fBaseCRIT)
        {
            if (pEquip == null)
                return;
            nHPMax += Utility.ToInt(nBaseHP * (uHP * 0.01f + pEquip.fHPRate) + uHP * 50f + pEquip.nHP);
            nATK += Utility.ToInt(nBaseATK * (uATK * 0.01f + pEquip.fATKRate) + uATK * 5f + pEquip.nATK);
            nDEF += Utility.ToInt(nBaseDEF * (uDEF * 0.01f + pEquip.fDEFRate) + uDEF * 5f + pEquip.nDEF);
            fCRIT += fBaseCRIT * (uCRIT * 0.01f) + uCRIT * 0.01f + pEquip.fCRIT;
        }
    }
}

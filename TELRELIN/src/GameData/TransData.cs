/*
 * Static helpers for game data: team-slot position tests, colour-attribute names and damage
 * multipliers, parsing of delimited ID strings into fixed-length arrays, daily and monthly reset
 * checks, a weekday bitmask test, creation of a fresh hero record from its template, and localized
 * skill and buff tooltip text. Apart from reading DateTime.Now, Utility.lUnique and the _GAMEDATA_
 * and _STRINGDATA_ tables, the methods keep no state. GetSkillTip and GetPvPEventBuffTip both
 * build their buff lines through the private GetSkill_BuffTip. The tooltip methods choose their
 * wording by fixed _STRINGDATA_ ids plus an offset taken from the skill or buff data.
 */
using System;
using System.Text;

using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using static TELRELIN.Utility;

namespace TELRELIN.GameData
{
    public static class TransData
    {
        /// <summary>
        /// True only for Main_1 and Main_3; every other CTeamPos value, including Main_2, gives
        /// false.
        /// </summary>
        public static bool IsFront(CTeamPos aActPos)
        {
            if (aActPos == CTeamPos.Main_1 ||
                aActPos == CTeamPos.Main_3)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True for the three Main_1 to Main_3 slots; any other CTeamPos value gives false.
        /// </summary>
        public static bool IsUp(CTeamPos aActPos)
        {
            if (aActPos == CTeamPos.Main_1 ||
                aActPos == CTeamPos.Main_2 ||
                aActPos == CTeamPos.Main_3)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps the red, green and blue attribute bytes to their ball names; any other byte returns
        /// an empty string, so callers get no name for an unknown attribute.
        /// </summary>
        public static string AttribBallName(byte t_cAttrib) 
        {
            string pStr = string.Empty;
            if (t_cAttrib == (byte)MONSTERATTRIB.MA_RED)
            {
                pStr = "AttribBallR";
            }
            else if (t_cAttrib == (byte)MONSTERATTRIB.MA_GREEN)
            {
                pStr = "AttribBallG";
            }
            else if (t_cAttrib == (byte)MONSTERATTRIB.MA_BLUE)
            {
                pStr = "AttribBallB";
            }
            return pStr;
        }

        /// <summary>
        /// Attributes form a cycle in which red beats green, green beats blue and blue beats red.
        /// The advantaged side gets 1.25, the reverse pairing gets 0.75, and equal or unrecognised
        /// defenders get 1.0. For example, blue attacking red returns 1.25 and red attacking blue
        /// returns 0.75.
        /// </summary>
        public static float AttrDmgScale(byte cAtkAttr, byte cDefAttr) 
        {
            switch (cAtkAttr) 
            {
                case (byte)MONSTERATTRIB.MA_RED:
                    {
                        if (cDefAttr == (byte)MONSTERATTRIB.MA_GREEN)
                        {
                            return 1.25f;
                        }
                        else if (cDefAttr == (byte)MONSTERATTRIB.MA_BLUE)
                        {
                            return 0.75f;
                        }
                        else
                        {
                            return 1.0f;
                        }
                    }

                case (byte)MONSTERATTRIB.MA_GREEN:
                    {
                        if (cDefAttr == (byte)MONSTERATTRIB.MA_BLUE)
                        {
                            return 1.25f;
                        }
                        else if (cDefAttr == (byte)MONSTERATTRIB.MA_RED)
                        {
                            return 0.75f;
                        }
                        else
                        {
                            return 1.0f;
                        }
                    }

                case (byte)MONSTERATTRIB.MA_BLUE:
                    {
                        if (cDefAttr == (byte)MONSTERATTRIB.MA_RED)
                        {
                            return 1.25f;
                        }
                        else if (cDefAttr == (byte)MONSTERATTRIB.MA_GREEN)
                        {
                            return 0.75f;
                        }
                        else
                        {
                            return 1.0f;
                        }
                    }
                // An attacker byte outside the three colours is neutral whatever the defender is.
                default:
                    return 1.0f;
            }
                
        }

        /// <summary>
        /// Always returns exactly length entries. With "5,,7", length 4 and ',' the result is
        /// [5,0,7,0]: the empty token becomes 0 and the missing fourth slot is padded with 0.
        /// Tokens past length are ignored. A token that uint.Parse rejects, such as "-1" or "ab",
        /// throws. A length of 0 returns an empty array.
        /// </summary>
        public static uint[] StringTransID(string pString, byte length, char splitop)
        {
            // A null or empty input is rebuilt as length zeros joined by splitop, so the parse
            // below yields an all-zero array.
            if (pString == null || pString == string.Empty)
            {
                pString = string.Empty;
                for (int i = 0; i < length; i++)
                {
                    if (i > 0)
                    {
                        pString += splitop;
                    }
                    pString += "0";
                }
            }

            string[] pIDArray = pString.Split(splitop);
            uint[] pIDs = new uint[length];

            int nIndex = 0;
            for (nIndex = 0; nIndex < pIDArray.Length && nIndex < length; nIndex++)
            {
                // An empty token, from two separators side by side or a trailing separator, is
                // stored as 0 rather than parsed.
                if (pIDArray[nIndex] != null &&
                    pIDArray[nIndex] != string.Empty)
                {
                    pIDs[nIndex] = uint.Parse(pIDArray[nIndex]);
                }
                else
                {
                    pIDs[nIndex] = 0;
                }
            }

            // Pads when the string held fewer tokens than length; nIndex keeps its value from the
            // loop above, so padding starts at the first unfilled slot.
            for (int i = nIndex; i < length; i++)
            {
                pIDs[i] = 0;
            }

            return pIDs;
        }

        /// <summary>
        /// Same parsing and padding as StringTransID, but values go through long.Parse, so negative
        /// numbers and the full 64-bit range are accepted.
        /// </summary>
        public static long[] StringTransUniqID(string pString, byte length, char splitop)
        {
            if (pString == null || pString == string.Empty)
            {
                pString = string.Empty;
                for (int i = 0; i < length; i++)
                {
                    if (i > 0)
                    {
                        pString += splitop;
                    }
                    pString += "0";
                }
            }

            string[] pIDArray = pString.Split(splitop);
            long[] pIDs = new long[length];

            int nIndex = 0;
            for (nIndex = 0; nIndex < pIDArray.Length && nIndex < length; nIndex++)
            {
                if (pIDArray[nIndex] != null &&
                    pIDArray[nIndex] != string.Empty)
                {
                    pIDs[nIndex] = long.Parse(pIDArray[nIndex]);
                }
                else
                {
                    pIDs[nIndex] = 0;
                }
            }

            for (int i = nIndex; i < length; i++)
            {
                pIDs[i] = 0;
            }

            return pIDs;

        }

        //************************
        // Return Last Daily Resource Reset Time
        //***********************
        public static long GetDefaultDiaryResetTime(string country)
        {
            // The reset happens at 03:00 local time by default, and at midnight for the "TI"
            // country code.
            int resetHour = 3;
            if (country == "TI")
            {
                resetHour = 0;
            }
            // DateTime ticks are 100 ns each, so one hour is 3600 × 10,000,000 ticks and
            // 864000000000 ticks is one day.
            long todayReset = DateTime.Today.Ticks + (resetHour * 3600L * 10000000L);  //today's reset hour
            long resetTime = 0;
            // Finds the next reset and then steps back one day to get the most recent one. With a
            // reset at 3, at 10:00 on the 5th the next reset is 03:00 on the 6th, so the method
            // returns 03:00 on the 5th. At 01:00 on the 5th it returns 03:00 on the 4th. A time
            // exactly at the reset tick counts as not yet passed.
            if (DateTime.Now.Ticks > todayReset)
            {
                resetTime = DateTime.Today.Ticks + (resetHour * 3600L * 10000000L) + (864000000000); //tomorrow's reset hour
            }
            else
            {
                resetTime = todayReset;
            }
            return resetTime - 864000000000;
        }

        /// <summary>
        /// True when the current local time and the most recent daily reset fall in different
        /// months or years. With a 03:00 reset, at 01:00 on the first of a month the last reset was
        /// on the previous day, so the result is true; from 03:00 on that day it is false.
        /// </summary>
        public static bool GetMonthReset(string country)
        {
            System.DateTime curTime = System.DateTime.Now;
            DateTime reset = new DateTime(GetDefaultDiaryResetTime(country));
            if (curTime.Year == reset.Year)
            {
                if (curTime.Month != reset.Month)
                    return true;
            }
            else
                return true;
            return false;
        }

        /// <summary>
        /// Truncates toward zero to two decimals through integer steps. For example, 1.2389 becomes
        /// 1238.9, then the int 1238, then 123 by integer division, and 1.23 as a float. For -1.239
        /// the result is -1.23.
        /// </summary>
        public static float FloatTwo(float fNum)
        {
            return (int)(fNum * 1000) / 10 / 100f;
        }

        /// <summary>
        /// Returns null when no hero template exists for uHeroID. Otherwise the new record starts
        /// at level 1 with zero experience, flags, GP and delete time, and takes its weapon and
        /// armor from the template with every reinforcement value at zero.
        /// </summary>
        public static DB_HERO_DATA CreateHero(long login_id, uint uHeroID, byte cMapChannal)
        {
            _HERODATA_ pHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(uHeroID);
            if (pHeroData == null)
            {
                return null;
            }
            DB_HERO_DATA pHero = new DB_HERO_DATA();

            // The channel is added as the lowest decimal digit of the id. With lUnique 12345 and
            // channel 2, the id is 123452. Only channels 0–9 keep their own digit.
            pHero.lUniqID = Utility.lUnique * 10 + cMapChannal;
            pHero.nLevel = 1;
            pHero.lAccID = login_id;
            pHero.lExp = 0;
            pHero.uFlag = 0;
            pHero.uXID = uHeroID;
            pHero.lDeleteTime = 0;
            pHero.uGP = 0;

            pHero.uWeapon = pHeroData.uWeapon;
            pHero.uWReinHP = 0;
            pHero.uWReinATK = 0;
            pHero.uWReinDEF = 0;
            pHero.uWReinCRIT = 0;

            pHero.uArmor = pHeroData.uArmor;
            pHero.uAReinHP = 0;
            pHero.uAReinATK = 0;
            pHero.uAReinDEF = 0;
            pHero.uAReinCRIT = 0;
            return pHero;
        }

        /// <summary>
        /// Bit n of flag enables one weekday, from Monday at bit 0 (value 1) to Sunday at bit 6
        /// (value 64). Only today's bit is tested, using local time. For example, flag 65 is true
        /// on Mondays and Sundays only.
        /// </summary>
        public static bool CheckWeek(uint flag)
        {
            DateTime now = DateTime.Now;
            bool result = false;
            switch (now.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    {
                        if ((flag & 1) == 1)
                        {
                            result = true;
                        }
                        break;

                    }
                case DayOfWeek.Thursday:
                    {
                        if ((flag & 8) == 8)
                        {
                            result = true;
                        }
                        break;
                    }
                case DayOfWeek.Wednesday:
                    {
                        if ((flag & 4) == 4)
                        {
                            result = true;
                        }
                        break;
                    }
                case DayOfWeek.Tuesday:
                    {
                        if ((flag & 2) == 2)
                        {
                            result = true;
                        }
                        break;
                    }
                case DayOfWeek.Friday:
                    {
                        if ((flag & 16) == 16)
                        {
                            result = true;
                        }
                        break;
                    }
                case DayOfWeek.Saturday:
                    {
                        if ((flag & 32) == 32)
                        {
                            result = true;
                        }
                        break;
                    }
                case DayOfWeek.Sunday:
                    {
                        if ((flag & 64) == 64)
                        {
                            result = true;
                        }
                        break;
                    }
            }
            return result;
        }

        /// <summary>
        /// Returns empty for a null skill, for null skill data, or for an act type other than 0, 1
        /// or 2. Type 1 describes damage as a percentage, type 2 as a number computed from nAtk,
        /// and type 0 as its first buff with the target. Buff lines follow after that.
        /// </summary>
        public static string GetSkillTip(CSkill pSkill, int nAtk, string pCountry)
        {
            if (pSkill == null ||
                pSkill.SkillData == null)
            {
                return string.Empty;
            }   

            string strTip = string.Empty;

            if (pSkill.SkillData.cActType == 1)
            {
                // String id 4411 + cTarget selects the target label. Math.Abs drops the sign of
                // the scale, so -1.5 and 1.5 both show "150%". The flat bonus appears in
                // parentheses only when it is non-zero.
                String pTarget = _STRINGDATA_.GetString(4411 + pSkill.SkillData.cTarget);
                String pScale = Math.Abs(pSkill.SkillData.fAtkScale)*100 + "%";
                String pAdd = (pSkill.SkillData.fAtkAdd != 0)? "(" + string.Format(_STRINGDATA_.GetString(4565), pSkill.SkillData.fAtkAdd) + ")" : string.Empty;
                strTip += string.Format(_STRINGDATA_.GetString(4561), pTarget, pScale, pAdd);
            }
            else if (pSkill.SkillData.cActType == 2)
            {
                String pTarget = _STRINGDATA_.GetString(4411 + pSkill.SkillData.cTarget);
                String pAdd = (pSkill.SkillData.fAtkAdd != 0) ? "(" + string.Format(_STRINGDATA_.GetString(4566), pSkill.SkillData.fAtkAdd) + ")" : string.Empty;
                // The damage figure comes from the caller's attack. With nAtk 200, fAtkScale 1.5
                // and fAtkAdd 30, Utility.ToInt receives 330.
                String pDmg = Utility.ToInt(nAtk * pSkill.SkillData.fAtkScale + pSkill.SkillData.fAtkAdd).ToString();
                
                strTip += string.Format(_STRINGDATA_.GetString(4562), pTarget, pDmg, pAdd);
            }
            else if (pSkill.SkillData.cActType == 0)
            {
                String pTarget = _STRINGDATA_.GetString(4411 + pSkill.SkillData.cTarget);
                strTip += GetSkill_BuffTip(_GAMEDATA_<uint, _BUFFDATA_>.GetData(pSkill.SkillData.uBuff1),
                                           pSkill.SkillData.fBProb1, pTarget, pCountry);
            }
            else
            {
                return string.Empty;
            }

            // Both buff slots are looked up and missing ones are skipped. For act type 0, slot 0
            // was already written above with its target, so it is not repeated. Each remaining
            // buff goes on its own line, and the second one is prefixed with string 4568.
            _BUFFDATA_[] pArrayData = new _BUFFDATA_[2];
            pArrayData[0] = _GAMEDATA_<uint, _BUFFDATA_>.GetData(pSkill.SkillData.uBuff1);
            pArrayData[1] = _GAMEDATA_<uint, _BUFFDATA_>.GetData(pSkill.SkillData.uBuff2);

            for (int i = 0; i < pArrayData.Length; i++)
            {
                if (i == 0 && pSkill.SkillData.cActType == 0) //act type==0 才有這情況
                {
                    //上面顯示
                    continue;
                }

                if (pArrayData[i] == null)
                {
                    continue;
                }

                if (i == 0)
                {
                    strTip += "\n" + GetSkill_BuffTip(pArrayData[i], pSkill.SkillData.fBProb1, string.Empty, pCountry);
                }
                else
                {
                    strTip += "\n" + _STRINGDATA_.GetString(4568) + GetSkill_BuffTip(pArrayData[i], pSkill.SkillData.fBProb2, string.Empty, pCountry); 
                }
            }


            return strTip;
        }

        /// <summary>
        /// Zero means no buff and gives an empty tip. Otherwise the buff is described at 100%
        /// probability with the caller's target text, and a null table lookup also ends up as an
        /// empty string.
        /// </summary>
        public static string GetPvPEventBuffTip(uint uBuffXID, string tar, string pCountry)
        {
            if (uBuffXID == 0)
            {
                return string.Empty;
            }

            string strTip = string.Empty;

            strTip += GetSkill_BuffTip(_GAMEDATA_<uint, _BUFFDATA_>.GetData(uBuffXID), 1.0f, tar, pCountry);

            return strTip;
        }


        /// <summary>
        /// Returns empty for null data. The probability is always shown; the target text is used
        /// only when it is non-empty.
        /// </summary>
        private static string GetSkill_BuffTip(_BUFFDATA_ buffData, float BuffProb, string target, string pCountry)
        {
            if (buffData == null)
            {
                return string.Empty;
            }

            string strTip = string.Empty;

            if (buffData != null)
            {

                // Buff types 1, 2, 3, 8 and 9 carry a magnitude that is filled into their format
                // string; every other type uses its text from the 4520 block as it stands.
                if (buffData.cBuffType == 1 ||
                    buffData.cBuffType == 2 ||
                    buffData.cBuffType == 3 ||
                    buffData.cBuffType == 8 ||
                    buffData.cBuffType == 9)
                {
                    String[] strOutcome = new String[2];
                    // Magnitudes are shown unsigned. Scale 0.2 with add 50 gives "20%+50", scale 0
                    // with add 50 gives "50", and scale -0.3 with add 0 gives "30%".
                    String pScale = (buffData.fBuffScale != 0) ? (Math.Abs(buffData.fBuffScale) * 100 + "%") : string.Empty;
                    String pAdd = (buffData.fBuffAdd != 0) ? (Math.Abs(buffData.fBuffAdd).ToString()) : string.Empty;
                    strOutcome[1] = (buffData.fBuffScale != 0 && buffData.fBuffAdd != 0) ?
                                     pScale + "+" + pAdd : pScale + pAdd;

                    // Only the sign of fBuffScale chooses between the 4520 and 4540 string blocks,
                    // offset by buff type; the sign of fBuffAdd has no effect on that choice.
                    if (buffData.fBuffScale >= 0)
                    {
                        strOutcome[0] = string.Format(_STRINGDATA_.GetString(4520 + buffData.cBuffType), strOutcome[1]);
                    }
                    else
                    {
                        strOutcome[0] = string.Format(_STRINGDATA_.GetString(4540 + buffData.cBuffType), strOutcome[1]);
                    }

                    // The probability is passed as a percentage number, so 0.35 reaches format
                    // 4570 as 35.
                    String pBProb = string.Format(_STRINGDATA_.GetString(4570), BuffProb * 100);
                    // Without a target, format 4564 takes the probability and the outcome. With a
                    // target, format 4563 receives the target and probability joined into one
                    // argument, probability first for "JP" and "JPT" and target first otherwise.
                    if (target == string.Empty)
                    {
                        strTip += string.Format(_STRINGDATA_.GetString(4564), pBProb, strOutcome[0]);
                    }
                    else
                    {
                        if (pCountry == "JP" || pCountry == "JPT")
                        {
                            strTip += string.Format(_STRINGDATA_.GetString(4563), pBProb + target, strOutcome[0]);
                        }
                        else
                        {
                            strTip += string.Format(_STRINGDATA_.GetString(4563), target + pBProb, strOutcome[0]);
                        }
                    }
                }
                else
                {
                    // Types without a magnitude read string 4520 + type directly with no format
                    // arguments, and then follow the same probability and target layout as the
                    // branch above.
                    String strOutcome = _STRINGDATA_.GetString(4520 + buffData.cBuffType);
                    String pBProb = string.Format(_STRINGDATA_.GetString(4570), BuffProb * 100);
                    if (target == string.Empty)
                    {
                        strTip += string.Format(_STRINGDATA_.GetString(4564), pBProb, strOutcome);
                    }
                    else
                    {
                        if (pCountry == "JP" || pCountry == "JPT")
                        {
                            strTip += string.Format(_STRINGDATA_.GetString(4563), pBProb + target, strOutcome);
                        }
                        else
                        {
                            strTip += string.Format(_STRINGDATA_.GetString(4563), target + pBProb, strOutcome);
                        }
                    }
                }
            }
            return strTip;
        }
    }
}

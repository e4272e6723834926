/*
 * Game formulas that read shared static tables (_EXPDATA_, _GAMEDATA_, _ACTIVITYDATA_,
 * _HEROGROUPDATA_) and return numbers, keeping no state of their own. The VIP getters gate on
 * country and then look up a per-level value, so a caller first resolves a level with GetVIPLevel
 * and passes it to the others. GetCombineOdds and GetActivityPoint start from table values and add
 * fixed, affinity or lineup bonuses. SmithEquip lists the open reinforcement slots on a hero's
 * weapon or armor, prices and scores the materials, and rolls randomly for the number of
 * reinforcements, so two calls with the same input can return different counts. GetHeroStrength
 * and GetPointCollectionReward are closed formulas.
 */
using System;
using System.Collections.Generic;

using TELRELIN.Network.Protocols.GameClient.GameServer;
using static TELRELIN.Utility;

namespace TELRELIN.GameData
{
	/// <summary>
	/// Has no fields; each method depends only on its arguments, the static tables and, in
	/// SmithEquip, the random generator.
	/// </summary>
	public static class CalculationsData
	{
		/// <summary>
		/// VIP tables apply only to TW, CH, TI and JP; any other country always gets level 0 and
		/// zero from every VIP limit below.
		/// </summary>
		public static int GetVIPLevel(string country, int t_TotalPoint)
		{
			if (country == "TW" ||
				country == "CH" ||
                country == "TI" ||
                country == "JP")
			{
                // The level comes from the VIP point table's FindLevel, and that result is the
                // vipLv the getters below expect.
                return _EXPDATA_.g_VIPNeedPoint.FindLevel(t_TotalPoint);
			}
			return 0;
		}

		/// <summary>
		/// Each VIP getter repeats the same four-country check and converts the table value with an
		/// explicit int cast, so a fractional table value is truncated toward zero.
		/// </summary>
		public static int GetPvPBattleCount(string country, int vipLv)
		{
            if (country == "TW" ||
                country == "CH" ||
                country == "TI" ||
                country == "JP")
			{
				return (int)_EXPDATA_.g_VIPPVPPlus.GetExp(vipLv);
			}
			return 0;
		}

		public static int GetPvPBattleCanBuy(string country, int vipLv)
		{
			if (country == "TW" ||
				country == "CH" ||
                country == "TI" ||
                country == "JP")
			{
				return (int)_EXPDATA_.g_VIPPvPBattleCanBuyPlus.GetExp(vipLv);
			}
			return 0;
		}

        public static int GetPvEResetCount(string country, int vipLv)
        {
            if (country == "TW" ||
                country == "CH" ||
                country == "TI" ||
                country == "JP")
            {
                return (int)_EXPDATA_.g_VIPPvEResetCountPlus.GetExp(vipLv);
            }
            return 0;
        }

        public static int GetInteractive(string country, int vipLv)
        {
            if (country == "TW" ||
                country == "CH" ||
                country == "TI" ||
                country == "JP")
            {
                return (int)_EXPDATA_.g_VIPInteractivePlus.GetExp(vipLv);
            }
            return 0;
        }
        public static int GetGuildBattle(string country, int vipLv)
        {
            if (country == "TW" ||
                country == "CH" ||
                country == "TI" ||
                country == "JP")
            {
                return (int)_EXPDATA_.g_VIPGuildBattlePlus.GetExp(vipLv);
            }
            return 0;
        }

        /// <summary>
        /// When Limit is true, only the hero equal to uLimitCharID gets any odds. When it is false,
        /// every hero gets the base odds plus affinity, and heroes listed in uAppointCharID also
        /// get the flat 20.
        /// </summary>
        public static float GetCombineOdds(_COMBINEDATA_ ItemData, bool Limit, uint HeroID, int HeroFeel)
        {
            
            float Odds = 0;
            // With Limit set and a different HeroID, the odds stay 0.
            if (Limit && ItemData.uLimitCharID == HeroID)
            {
                // HeroFeel / 1000 is integer division, so affinity adds 0.2 per full 1000, e.g.
                // 2999 adds 0.4. A matching character adds a flat 20.
                Odds = ItemData.fOdds + 20 + (HeroFeel / 1000) * 0.2f;
            }

            // The two branches are exclusive, so a value set in the Limit branch is never
            // overwritten here.
            if (!Limit)
            {
                if (ItemData.uAppointCharID != null)
                {
                    foreach (uint uAppointID in ItemData.uAppointCharID)
                    {
                        // A duplicate ID in uAppointCharID only reassigns the same value, so it
                        // cannot stack the bonus.
                        if (HeroID == uAppointID)
                        {
                            Odds = ItemData.fOdds + 20 + (HeroFeel / 1000) * 0.2f;
                        }
                    }
                    // No appointed character matched, so only the base odds and affinity bonus
                    // apply.
                    if (Odds == 0)
                    {
                        Odds = ItemData.fOdds + (HeroFeel / 1000) * 0.2f;
                    }
                }
                else
                {
                    Odds = ItemData.fOdds + (HeroFeel / 1000) * 0.2f;
                }
            }

            return Odds;
        }

        /// <summary>
        /// Returns 0 when the activity has no data, has no POINT_BONUS entry, or the map is
        /// unknown. When the activity's hero list is null, the map's base nActivityPoint is
        /// returned without any bonus.
        /// </summary>
        public static int GetActivityPoint(uint act_id, uint[] hero_xid, uint friend_hero_xid, uint map_id)
        {
            int iPoint = 0;
            List<_ACTIVITYDATA_> pActData = _ACTIVITYDATA_.GetActivityDataByType(act_id);
            if (pActData != null)
            {
                // List.Find returns the first POINT_BONUS entry, or null when there is none.
                _ACTIVITYDATA_ pPointData = pActData.Find(r => { return r.eType == _ACTIVITYDATA_.Type.POINT_BONUS; });
                _MAPDATA_ pMapData = _GAMEDATA_<uint, _MAPDATA_>.GetData(map_id);

                if (pMapData != null && pPointData != null)
                {
                    iPoint = pMapData.nActivityPoint;

                    int event_hero_count = 0;
                    bool friend_in_act_list = false;

                    List<uint> hero_list = _HEROGROUPDATA_.GetHeroActivity(act_id);
                    if (hero_list != null)
                    {
                        foreach (uint uHeroXID in hero_xid)
                        {
                            // Lineup IDs with no hero table entry are skipped. Matching is by
                            // uPicid, so every lineup entry with a listed uPicid counts, and a
                            // repeated XID counts each time.
                            _HERODATA_ pHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(uHeroXID);
                            if (pHeroData == null)
                                continue;

                            if (hero_list.Contains(pHeroData.uPicid))
                            {
                                event_hero_count++;
                            }
                        }

                        _HERODATA_ pFriendHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(friend_hero_xid);
                        if (pFriendHeroData != null)
                        {
                            friend_in_act_list = hero_list.Contains(pFriendHeroData.uPicid);
                        }

                        // iBonus[1..5] are percentage multipliers by the number of lineup heroes
                        // in the event list, e.g. 3 such heroes and iBonus[3] = 150 turn 40 points
                        // into 60. Counts above 5 get no multiplier.
                        if (event_hero_count > 0 && event_hero_count <= 5)
                        {
                            // Math.Round rounds halves to even, e.g. 15 points at a bonus of 110
                            // gives 16.5, which rounds to 16.
                            iPoint = Convert.ToInt32(Math.Round(iPoint * pPointData.iBonus[event_hero_count] / 100f));
                        }

                        if (friend_in_act_list)
                        {
                            // The friend bonus is iBonus[5] percent of the map's base points,
                            // added on top of the possibly multiplied total.
                            iPoint += Convert.ToInt32(Math.Round((pMapData.nActivityPoint * pPointData.iBonus[5] / 100f)));
                        }

                    }
                }

            }

            return iPoint;

        }

        /// <summary>
        /// Returns false when the equipment or any cost item has no table entry. emptyList holds
        /// one entry per remaining reinforcement slot below each stat's cap, and the final
        /// nCalcRein never exceeds its count.
        /// </summary>
        public static bool SmithEquip(byte cEquipType,
                                      DB_HERO_DATA dbHeroData,
                                      Dictionary<DB_ITEM_DATA, int> costItems,
                                      out int costMoney,
                                      out float fGetSuccessOdds,
                                      out int nCalcRein,
                                      out List<_EQUIPDATA_.EffectType> emptyList)
        {
            // The out values are set first because every return, including the early false ones,
            // must leave them assigned.
            costMoney = 0;
            fGetSuccessOdds = 0;
            nCalcRein = 0;

            // A new list is created on each call, so the caller owns it.
            emptyList = new List<_EQUIPDATA_.EffectType>();

            float fTotalRein = 0f;
            byte cAttrib = 0;

            // 1 selects the weapon and 2 the armor. Any other value builds no slots, leaves
            // cAttrib and fTotalRein at 0, still computes cost and odds, and returns true with
            // nCalcRein capped to 0.
            if (cEquipType == 1)
            {
                _EQUIPDATA_ pHeroWeapon = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(dbHeroData.uWeapon);
                if (pHeroWeapon != null)
                {
                    cAttrib = pHeroWeapon.cAttrib;
                    // Comparing before subtracting keeps the loop bound positive. For example,
                    // uHPCap 5 and uWReinHP 3 add two HP entries. Entries are appended in the
                    // order HP, ATK, DEF, CRIT.
                    if (pHeroWeapon.uHPCap > dbHeroData.uWReinHP)
                    {
                        for (int i = 0; i < (pHeroWeapon.uHPCap - dbHeroData.uWReinHP); i++)
                            emptyList.Add(_EQUIPDATA_.EffectType.HP);
                    }
                    if (pHeroWeapon.uATKCap > dbHeroData.uWReinATK)
                    {
                        for (int i = 0; i < (pHeroWeapon.uATKCap - dbHeroData.uWReinATK); i++)
                            emptyList.Add(_EQUIPDATA_.EffectType.ATK);
                    }
                    if (pHeroWeapon.uDEFCap > dbHeroData.uWReinDEF)
                    {
                        for (int i = 0; i < (pHeroWeapon.uDEFCap - dbHeroData.uWReinDEF); i++)
                            emptyList.Add(_EQUIPDATA_.EffectType.DEF);
                    }
                    if (pHeroWeapon.uCRITCap > dbHeroData.uWReinCRIT)
                    {
                        for (int i = 0; i < (pHeroWeapon.uCRITCap - dbHeroData.uWReinCRIT); i++)
                            emptyList.Add(_EQUIPDATA_.EffectType.CRIT);
                    }
                }
                else
                {
                    return false;
                }

                // Total reinforcement so far feeds into each material's upgrade odds.
                fTotalRein = dbHeroData.uWReinATK + dbHeroData.uWReinDEF + dbHeroData.uWReinHP + dbHeroData.uWReinCRIT;
            }
            else if (cEquipType == 2)
            {
                _EQUIPDATA_ pArmor = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(dbHeroData.uArmor);
                if (pArmor != null)
                {
                    cAttrib = pArmor.cAttrib;
                    if (pArmor.uHPCap > dbHeroData.uAReinHP)
                    {
                        for (int i = 0; i < (pArmor.uHPCap - dbHeroData.uAReinHP); i++)
                            emptyList.Add(_EQUIPDATA_.EffectType.HP);
                    }
                    if (pArmor.uATKCap > dbHeroData.uAReinATK)
                    {
                        for (int i = 0; i < (pArmor.uATKCap - dbHeroData.uAReinATK); i++)
                            emptyList.Add(_EQUIPDATA_.EffectType.ATK);
                    }
                    if (pArmor.uDEFCap > dbHeroData.uAReinDEF)
                    {
                        for (int i = 0; i < (pArmor.uDEFCap - dbHeroData.uAReinDEF); i++)
                            emptyList.Add(_EQUIPDATA_.EffectType.DEF);
                    }
                    if (pArmor.uCRITCap > dbHeroData.uAReinCRIT)
                    {
                        for (int i = 0; i < (pArmor.uCRITCap - dbHeroData.uAReinCRIT); i++)
                            emptyList.Add(_EQUIPDATA_.EffectType.CRIT);
                    }
                }
                else
                {
                    return false;
                }

                fTotalRein = dbHeroData.uAReinATK + dbHeroData.uAReinDEF + dbHeroData.uAReinHP + dbHeroData.uAReinCRIT;
            }

            //計算強化機率
            int nTotalCount = 0;
            float fTotalCostMoney = 0;
            // If an item has no table entry, the method returns false partway through: costMoney
            // stays 0, while fGetSuccessOdds and nCalcRein hold the sums from the items already
            // processed.
            foreach (KeyValuePair<DB_ITEM_DATA, int> costItem in costItems)
            {
                nTotalCount += costItem.Value;
                _ITEMDATA_ pItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(costItem.Key.uXID);
                if (pItemData == null)
                    return false;

                fTotalCostMoney += pItemData.GetUpgradeCostMoneyRate() * costItem.Value;

                // fGetSuccessOdds is the expected number of successes; each material unit also
                // rolls once on its own.
                fGetSuccessOdds += pItemData.GetUpgradeOdds(cAttrib, fTotalRein) * costItem.Value;

                for (int i = 0; i < costItem.Value; i++)
                {
                    // A roll succeeds when the random value is at most the material's odds, and
                    // each unit rolls independently.
                    if (Utility.GetRandomFloat(0f, 1f) <= pItemData.GetUpgradeOdds(cAttrib, fTotalRein))
                    {
                        nCalcRein = nCalcRein + 1;
                    }
                }
            }
            // The summed cost is scaled by (2 / n)^0.25 for n material units: 2 units leave it
            // unchanged, 32 units halve it, and 1 unit raises it by about 19%. Convert.ToInt32
            // rounds to nearest with halves to even. With no materials, costMoney stays 0 and the
            // division is never reached.
            if (nTotalCount > 0)
                costMoney = Convert.ToInt32(fTotalCostMoney * Math.Pow(2f / nTotalCount, 0.25f));

            // The cast truncates toward zero, e.g. 2.7 becomes 2 and 0.9 becomes 0.
            int iWholeSuccessOdds = (int)fGetSuccessOdds;
            // When odds sum below 1 and no roll succeeded, one more roll at the summed odds gives
            // a chance of a single success.
            if (nCalcRein == 0 && iWholeSuccessOdds == 0)
            {
                if (Utility.GetRandomFloat(0f, 1f) <= fGetSuccessOdds)
                    nCalcRein = nCalcRein + 1;
            }

            // Guarantees at least the whole part of the expected successes, e.g. summed odds 2.7
            // guarantee 2.
            if(nCalcRein < iWholeSuccessOdds)
            {
                nCalcRein = iWholeSuccessOdds;
            }

            // The cap is applied last, so it can cut a guaranteed count, e.g. summed odds of 3.4
            // with only 2 open slots yield 2.
            if (nCalcRein > emptyList.Count)
            {
                nCalcRein = emptyList.Count;
            }

            return true;

        }

        public static int GetHeroStrength(int hp, int atk, int def, int lv)
        {
            // Example: hp 1000, atk 200, def 100, lv 10 gives 50 + 150 + 18 + 40 = 258.
            return Convert.ToInt32(Math.Round(hp * 0.05f + atk * 0.75f + def * 0.18f + atk * 0.02f * lv));
		}

        public static int GetPointCollectionReward(int strength, int winCount, int type)
        {
            float fScale = 1.0f;

            // The win bonus starts at 10 wins. Below that, or for a type other than 0, 1 or 2, the
            // scale stays 1.0.
            if (winCount >= 10)
            {
                if (type == 0)
                {
                    fScale = 1.1f;
                }
                if (type == 1)
                {
                    fScale = 1.2f;
                }
                if (type == 2)
                {
                    fScale = 1.3f;
                }
            }

            // strength / 100 is integer division before scaling, e.g. 1299 with type 2 at 10+ wins
            // gives 12 * 1.3 = 15.6, rounded to 16.
            return Convert.ToInt32(Math.Round((strength/100) * fScale));
        }
	}
}

/*
 * Makes a hero record for a hero ID. The ID is looked up in the hero table, and null is returned
 * if it is missing. Otherwise the record is level 1 with a new unique ID and zero account,
 * experience, flags, GP and reinforcement values, while weapon and armor are copied from the table
 * entry.
 */
using System;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

namespace TELRELIN.GameData.Dummy
{
    public class FakeData : MonoBehaviour
    {
        public static DB_HERO_DATA CreateFakeHero(uint uHeroID)
        {
            var pRegHero = _GAMEDATA_<uint, _HERODATA_>.GetData(uHeroID);
            if (pRegHero == null)
                return null;

                DB_HERO_DATA pDBHero = new DB_HERO_DATA();
                pDBHero.lUniqID = Utility.lUnique;
                pDBHero.nLevel = 1;
                pDBHero.lAccID = 0;
                pDBHero.lExp = 0;
                pDBHero.uFlag = 0;
                // uXID is the key the hero table is read by, so later lookups such as
                // PlayReportVoice's find this same entry.
                pDBHero.uXID = uHeroID;
                pDBHero.lDeleteTime = 0;
                pDBHero.uGP = 0;
                pDBHero.uWeapon = pRegHero.uWeapon;
                pDBHero.uWReinHP = 0;
                pDBHero.uWReinATK = 0;
                pDBHero.uWReinDEF = 0;
                pDBHero.uWReinCRIT = 0;
                pDBHero.uArmor = pRegHero.uArmor;
                pDBHero.uAReinHP = 0;
                pDBHero.uAReinATK = 0;
                pDBHero.uAReinDEF = 0;
                pDBHero.uAReinCRIT = 0;

                return pDBHero;
        }
    }
}

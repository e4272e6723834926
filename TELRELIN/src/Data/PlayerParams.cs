using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Data
{
    /// <summary>
    /// The logged-in player's data as the server last sent it (GData.PlayerParams): own data,
    /// heroes, items, parties, quests, shop, guild and the server clock.
    /// </summary>
    public class PlayerParams
    {
        /// <summary>One stamina point comes back every this many minutes.</summary>
        public const int AP_RECOVER_MINUTES = 3;
        const uint ACTIVITY_QUEST_MIN = 80001, ACTIVITY_QUEST_MAX = 89999;
        const byte QUEST_STEP_FINISHED = 1;

        public PlayerDBData m_SelfData;
        public M2C_PointsData m_PointsData;
        public M2C_AccResData m_AccResData;
        public SortedList<long, DB_HERO_DATA> m_HeroDatas;
        public Dictionary<uint, DB_HERO_FEELING> m_HeroFeelings;
        public Dictionary<long, DB_ITEM_DATA> m_ItemDatas;
        public DB_ITEM_DATA[] FirstKillRewardItems;
        public List<DB_PARTY> m_Party;
        public Dictionary<uint, DB_QUEST_DATA> m_QuestData;
        public List<DB_QUEST_DATA> m_EventBookDatas;
        public List<DB_QUEST_DATA> m_AchievementDatas;
        public Dictionary<uint, DB_MAP_DATA> m_MapDatas;
        public Dictionary<byte, DB_ADVANTURE_DATA> m_AdvantureDatas;
        public List<DB_SHOP_ITEM_DATA> m_ShopDatas;
        public DB_SHOP_FLAG m_DBShopFlag;
        public List<DB_CHARGE_DATA> m_AccChargeDatas;
        public List<DB_CHARGE_DATA> m_ShoppingChargeDatas;
        public HashSet<uint> m_LogHeros;
        public HashSet<uint> m_LogHeroPicIDs;
        public HashSet<uint> m_LogEquips;
        public GuildObj m_GuildInfo;
        public MemberObj m_GuildMyInfo;
        public Dictionary<uint, DB_TECH_DATA> m_TechDatas;
        public List<DB_ACTIVITYSWITCH_DATA> m_ActivityDatas;
        public Dictionary<uint, DB_ACTIVITY_DATA> m_MyActivityData;
        public uint m_CallBackActID;
        public List<DB_Announces_DATA> m_Announces;
        public DB_SPMAP_DATA[] m_SpecialMapData;
        public PVP_BATTLE_DATA m_MyPvPBattleData;
        public PVP_BATTLE_DATA[] m_PvPBattleDefenders;
        public PVE_BATTLE_DATA m_MyPvEBattleData;
        public DB_POINT_COLLECTION_DATA m_MyPointCollectionData;
        /// <summary>The A2M_SNSwitch.SYSTEM_SWITCH_FLAG bits that the server has switched on.</summary>
        public ulong m_SystemSwitchFlag;

        long m_lServerTicks;
        long m_lSyncTimestamp;
        long m_lLastClickTimestamp;

        /// <summary>Empties every collection and restarts the server clock at 0.</summary>
        public void Initialize()
        {
            m_SelfData = new PlayerDBData();
            m_PointsData = new M2C_PointsData();
            m_AccResData = new M2C_AccResData();
            m_HeroDatas = new SortedList<long, DB_HERO_DATA>();
            m_HeroFeelings = new Dictionary<uint, DB_HERO_FEELING>();
            m_ItemDatas = new Dictionary<long, DB_ITEM_DATA>();
            FirstKillRewardItems = new DB_ITEM_DATA[0];
            m_Party = new List<DB_PARTY>();
            m_QuestData = new Dictionary<uint, DB_QUEST_DATA>();
            m_EventBookDatas = new List<DB_QUEST_DATA>();
            m_AchievementDatas = new List<DB_QUEST_DATA>();
            m_MapDatas = new Dictionary<uint, DB_MAP_DATA>();
            m_AdvantureDatas = new Dictionary<byte, DB_ADVANTURE_DATA>();
            m_ShopDatas = new List<DB_SHOP_ITEM_DATA>();
            m_DBShopFlag = new DB_SHOP_FLAG();
            m_AccChargeDatas = new List<DB_CHARGE_DATA>();
            m_ShoppingChargeDatas = new List<DB_CHARGE_DATA>();
            m_LogHeros = new HashSet<uint>();
            m_LogHeroPicIDs = new HashSet<uint>();
            m_LogEquips = new HashSet<uint>();
            m_GuildInfo = null;
            m_GuildMyInfo = new MemberObj();
            m_TechDatas = new Dictionary<uint, DB_TECH_DATA>();
            m_ActivityDatas = new List<DB_ACTIVITYSWITCH_DATA>();
            m_MyActivityData = new Dictionary<uint, DB_ACTIVITY_DATA>();
            m_CallBackActID = 0;
            m_Announces = new List<DB_Announces_DATA>();
            m_SpecialMapData = new DB_SPMAP_DATA[0];
            m_MyPvPBattleData = new PVP_BATTLE_DATA();
            m_PvPBattleDefenders = new PVP_BATTLE_DATA[0];
            m_MyPvEBattleData = new PVE_BATTLE_DATA();
            m_MyPointCollectionData = new DB_POINT_COLLECTION_DATA();
            m_SystemSwitchFlag = 0;
            SetServerTimeTicks(0);
        }

        #region Server time
        /// <summary>Syncs the clock: the server time now is serverTicks (DateTime ticks).</summary>
        public void SetServerTimeTicks(long serverTicks)
        {
            m_lServerTicks = serverTicks;
            m_lSyncTimestamp = Stopwatch.GetTimestamp();
        }

        /// <summary>The server time of the last sync plus the local time passed since then.</summary>
        public long GetServerTimeTicks()
        {
            long elapsed = Stopwatch.GetTimestamp() - m_lSyncTimestamp;
            return m_lServerTicks + (long)(elapsed * ((double)TimeSpan.TicksPerSecond / Stopwatch.Frequency));
        }
        #endregion

        #region Own data
        /// <summary>Keeps the player's own data and syncs the server clock from it.</summary>
        public void LoadSelfData(M2C_SelfData selfData)
        {
            m_SelfData = selfData.SelfData;
            SetServerTimeTicks(m_SelfData.lServerTime);
        }

        /// <summary>Takes the account resources (money, charm, link, PvP and PvE points) into the own and battle data.</summary>
        public void SetAccResData(M2C_AccResData accResData)
        {
            m_AccResData = accResData;
            m_SelfData.nMoney = accResData.nMoney;
            m_SelfData.nLink = accResData.nLink;
            m_SelfData.nCharms = accResData.nCharms;
            m_MyPvPBattleData.iPvPPoint = accResData.iPvPPoint;
            m_MyPvEBattleData.iPvEPoint = accResData.iPvEPoint;
        }

        public void SetPointsData(M2C_PointsData pointsData)
        {
            m_PointsData = pointsData;
        }

        /// <summary>The points the player holds, bought and free together.</summary>
        public int GetPoints()
        {
            return m_PointsData.iPoints + m_PointsData.iFreepoints;
        }

        /// <summary>VIP level from the points charged in total; the VIP tables hold only for some countries.</summary>
        public int GetVIPLevel(string country)
        {
            return CalculationsData.GetVIPLevel(country, m_SelfData.nVIPPoint);
        }

        /// <summary>Stamina at the given server time: nAP at lAPTime plus one per AP_RECOVER_MINUTES, up to apLimit. Stamina over the limit stays as it is.</summary>
        public int GetAP(long serverTicks, int apLimit)
        {
            int nAP = m_SelfData.nAP;
            if (nAP >= apLimit)
                return nAP;
            long recovered = (serverTicks - m_SelfData.lAPTime) / (AP_RECOVER_MINUTES * TimeSpan.TicksPerMinute);
            if (recovered <= 0)
                return nAP;
            return (int)Math.Min(apLimit, nAP + recovered);
        }

        public int GetApLimit() { return m_SelfData.nApLimit; }
        public int GetCostLimit() { return m_SelfData.nCostLimit; }
        public int GetFriendLimit() { return m_SelfData.nFriendLimit; }
        public int GetFriendNum() { return m_SelfData.nFriendNum; }
        public int GetAdvantureLimit() { return m_SelfData.nAdvantureLimit; }
        /// <summary>Presents and talks the player may still make today.</summary>
        public int GetInteractive() { return m_SelfData.nInteractive; }
        public long GetMaxMelitingPotExp() { return m_SelfData.nMaxMeltingPotExp; }

        /// <summary>True when the tutorial step is done (its PlayerDBData.NEW_HAND_FLAG bit is set).</summary>
        public bool CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG flag)
        {
            return ((ulong)m_SelfData.lNewHandFlag & (ulong)flag) != 0;
        }

        /// <summary>True when the server has this system switched on.</summary>
        public bool CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG flag)
        {
            return (m_SystemSwitchFlag & (ulong)flag) != 0;
        }

        /// <summary>Refuses a click that comes less than fSeconds after the last one let through.</summary>
        public bool CanClickBtn(float fSeconds = 1f)
        {
            long now = Stopwatch.GetTimestamp();
            if (m_lLastClickTimestamp != 0 && now - m_lLastClickTimestamp < (long)(fSeconds * Stopwatch.Frequency))
                return false;
            m_lLastClickTimestamp = now;
            return true;
        }
        #endregion

        #region Heroes
        /// <summary>Replaces the hero list.</summary>
        public void LoadHeroData(DB_HERO_DATA[] heroDatas)
        {
            m_HeroDatas.Clear();
            UpdateHeroData(heroDatas);
        }

        /// <summary>Adds or replaces each hero by its unique id.</summary>
        public void UpdateHeroData(DB_HERO_DATA[] heroDatas)
        {
            foreach (DB_HERO_DATA hero in heroDatas)
                m_HeroDatas[hero.lUniqID] = hero;
        }

        public void DeleteHeroData(long[] heroUniqIDs)
        {
            foreach (long id in heroUniqIDs)
                m_HeroDatas.Remove(id);
        }

        /// <summary>The hero with this unique id, or null.</summary>
        public DB_HERO_DATA GetHeroDataBylUniqID(long lUniqID)
        {
            DB_HERO_DATA hero;
            m_HeroDatas.TryGetValue(lUniqID, out hero);
            return hero;
        }

        /// <summary>The player's main hero, or null.</summary>
        public DB_HERO_DATA GetMainHero()
        {
            return m_HeroDatas.Values.FirstOrDefault(h => h.IsMainHero());
        }

        public int GetHeroHoldOn() { return m_HeroDatas.Count; }
        public int GetHeroLimit() { return m_SelfData.nHeroLimit; }
        /// <summary>How many hero slots the player has bought (shop product 202).</summary>
        public int GetItemAddHeroLimit() { return m_SelfData.nAddHeroLimit; }

        public bool IsHeroFull()
        {
            return GetHeroHoldOn() >= GetHeroLimit();
        }

        /// <summary>Replaces the feelings; they are kept by the hero picture id.</summary>
        public void LoadHeroFeeling(DB_HERO_FEELING[] heroFeelings)
        {
            m_HeroFeelings.Clear();
            foreach (DB_HERO_FEELING feeling in heroFeelings)
                UpdateHeroFeeling(feeling);
        }

        public void UpdateHeroFeeling(DB_HERO_FEELING heroFeeling)
        {
            m_HeroFeelings[heroFeeling.uPic_XID] = heroFeeling;
        }
        #endregion

        #region Logs
        /// <summary>Adds to the heroes (ids) that the player has ever owned.</summary>
        public void LoadLogHero(uint[] logHeros)
        {
            m_LogHeros.UnionWith(logHeros);
        }

        /// <summary>Adds to the hero pictures that the player has seen.</summary>
        public void LoadLogHeroPicID(uint[] uHeroPicIDs)
        {
            m_LogHeroPicIDs.UnionWith(uHeroPicIDs);
        }

        public bool IsLogHeroPicID(uint uPicID)
        {
            return m_LogHeroPicIDs.Contains(uPicID);
        }

        public void LoadLogEquip(uint[] logEquips)
        {
            m_LogEquips.UnionWith(logEquips);
        }
        #endregion

        #region Items
        /// <summary>Takes each item's new count by its unique id; an item whose count is 0 (used up or sold) is dropped.</summary>
        public void LoadItemData(DB_ITEM_DATA[] itemDatas)
        {
            foreach (DB_ITEM_DATA item in itemDatas)
            {
                if (item.uNum == 0)
                    m_ItemDatas.Remove(item.lUniqID);
                else
                    m_ItemDatas[item.lUniqID] = item;
            }
        }

        /// <summary>The first held item of this kind, or null.</summary>
        public DB_ITEM_DATA FindItem(uint uXID)
        {
            return m_ItemDatas.Values.FirstOrDefault(i => i.uXID == uXID);
        }

        /// <summary>How many of this kind the player holds over all stacks.</summary>
        public uint GetItemNum(uint uXID)
        {
            uint num = 0;
            foreach (DB_ITEM_DATA item in m_ItemDatas.Values)
            {
                if (item.uXID == uXID)
                    num += item.uNum;
            }
            return num;
        }

        public int GetItemHoldOn() { return m_ItemDatas.Count; }
        public int GetItemLimit() { return m_SelfData.nItemLimit; }
        /// <summary>How many item slots the player has bought (shop product 212).</summary>
        public int GetItemAddItemLimit() { return m_SelfData.nAddItemLimit; }

        public bool IsItemFull()
        {
            return GetItemHoldOn() >= GetItemLimit();
        }

        /// <summary>True when the player holds an item that can be used from the bag.</summary>
        public bool CanUseItem()
        {
            foreach (DB_ITEM_DATA item in m_ItemDatas.Values)
            {
                _ITEMDATA_ data = _GAMEDATA_<uint, _ITEMDATA_>.GetData(item.uXID);
                if (data != null && data.bCanUse)
                    return true;
            }
            return false;
        }

        /// <summary>True when the main window has something to show: a finished adventure, unused tech points or a usable item.</summary>
        public bool ShowHintForMainWndBtn()
        {
            return GetAdvantureFinishCount() > 0 || GetTechPoint() > GetUsedTechPoint() || CanUseItem();
        }
        #endregion

        #region Party
        public void LoadParty(DB_PARTY[] parties)
        {
            m_Party = new List<DB_PARTY>(parties);
        }

        /// <summary>The party with this number (its place in the list), or null.</summary>
        public DB_PARTY GetPartyByNum(int cParty)
        {
            return cParty >= 0 && cParty < m_Party.Count ? m_Party[cParty] : null;
        }
        #endregion

        #region Quests, event book, achievements, maps
        /// <summary>Adds or replaces each quest by its id.</summary>
        public void LoadQuestData(DB_QUEST_DATA[] questDatas)
        {
            foreach (DB_QUEST_DATA quest in questDatas)
                m_QuestData[quest.uQuestID] = quest;
        }

        /// <summary>Finished quests waiting for their reward, activity quests not counted.</summary>
        public int GetQuestCompleteCount()
        {
            return m_QuestData.Values.Count(q => q.cStep == QUEST_STEP_FINISHED && !IsActivityQuest(q.uQuestID));
        }

        /// <summary>Finished activity quests (ids 80001 to 89999) waiting for their reward.</summary>
        public int GetActivityQuestCompleteCount()
        {
            return m_QuestData.Values.Count(q => q.cStep == QUEST_STEP_FINISHED && IsActivityQuest(q.uQuestID));
        }

        public static bool IsActivityQuest(uint uQuestID)
        {
            return uQuestID >= ACTIVITY_QUEST_MIN && uQuestID <= ACTIVITY_QUEST_MAX;
        }

        public void LoadEventBookData(DB_QUEST_DATA[] eventBookDatas)
        {
            m_EventBookDatas = new List<DB_QUEST_DATA>(eventBookDatas);
        }

        public void LoadAchievementData(DB_QUEST_DATA[] achievementDatas)
        {
            m_AchievementDatas = new List<DB_QUEST_DATA>(achievementDatas);
        }

        /// <summary>Adds or replaces the cleared maps.</summary>
        public void LoadMapData(DB_MAP_DATA[] mapDatas)
        {
            foreach (DB_MAP_DATA data in mapDatas)
                m_MapDatas[data.uMapID] = data;
        }

        /// <summary>The map's clear rate: 0 while the map was never cleared.</summary>
        public byte GetMapRate(uint uMapID)
        {
            DB_MAP_DATA data;
            return m_MapDatas.TryGetValue(uMapID, out data) ? data.cRate : (byte)0;
        }
        #endregion

        #region Adventures
        /// <summary>Replaces the adventures; they are kept by their slot.</summary>
        public void LoadAdvantureData(DB_ADVANTURE_DATA[] advantureDatas)
        {
            m_AdvantureDatas.Clear();
            foreach (DB_ADVANTURE_DATA data in advantureDatas)
                m_AdvantureDatas[data.cIndex] = data;
        }

        /// <summary>Adventures whose finish time has passed (local DateTime ticks, as AdvantureWnd compares).</summary>
        public int GetAdvantureFinishCount()
        {
            long now = DateTime.Now.Ticks;
            return m_AdvantureDatas.Values.Count(a => a.lFinishTime <= now);
        }
        #endregion

        #region Shop
        /// <summary>Replaces the shop products (also the prices of the special purchases).</summary>
        public void LoadShopData(DB_SHOP_ITEM_DATA[] shopDatas)
        {
            m_ShopDatas = new List<DB_SHOP_ITEM_DATA>(shopDatas);
        }

        /// <summary>How many times the player has bought this shop product (the charge counts by product id).</summary>
        public int GetShopItemNum(uint uShopProductID)
        {
            DB_CHARGE_DATA data = m_AccChargeDatas.Find(c => c.uID == uShopProductID);
            return data != null ? data.nCount : 0;
        }

        /// <summary>The shop product with this id, or null.</summary>
        public DB_SHOP_ITEM_DATA GetSpecialProduct(uint uShopProductID)
        {
            return m_ShopDatas.Find(p => p.uShopProductID == uShopProductID);
        }

        /// <summary>Replaces the counts of charges and gifts taken, by product id.</summary>
        public void LoadAccChargeData(DB_CHARGE_DATA[] accChargeDatas)
        {
            m_AccChargeDatas = new List<DB_CHARGE_DATA>(accChargeDatas);
        }

        public void LoadShoppingChargeData(DB_CHARGE_DATA[] shoppingChargeDatas)
        {
            m_ShoppingChargeDatas = new List<DB_CHARGE_DATA>(shoppingChargeDatas);
        }
        #endregion

        #region Guild
        /// <summary>Keeps the guild the player belongs to (lGid 0: none).</summary>
        public void UpdateGuildInfo(GuildObj guildInfo)
        {
            m_GuildInfo = guildInfo;
        }

        /// <summary>Keeps the player's own member entry in the guild.</summary>
        public void UpdateGuildMyInfo(MemberObj memberObj)
        {
            m_GuildMyInfo = memberObj;
        }

        /// <summary>Guild battles the player may still fight.</summary>
        public int GetGuildBattleTime()
        {
            return m_GuildMyInfo != null ? m_GuildMyInfo.iGuildBattleCount : 0;
        }
        #endregion

        #region Tech
        /// <summary>Tech points earned so far.</summary>
        public uint GetTechPoint() { return m_SelfData.nTechPoint; }

        /// <summary>Tech points spent: one for each researched tech.</summary>
        public uint GetUsedTechPoint() { return (uint)m_TechDatas.Count; }

        /// <summary>The bonus (a rate) that the researched techs give for this effect type.</summary>
        public float GetTechAdd(int effectType)
        {
            float[] bonus = _WORKSHOPDATA_.GetTechBonus(m_TechDatas.Values.Select(t => t.uTechID).ToArray());
            return effectType >= 0 && effectType < bonus.Length ? bonus[effectType] : 0f;
        }

        /// <summary>Extra friend places that the researched techs give.</summary>
        public int GetTechFriendLimitAdd()
        {
            return (int)GetTechAdd(_WORKSHOPDATA_.TECH_FRIEND_LIMIT);
        }
        /// <summary>The techs the player's guild has researched, as the last guild workshop reply sent them.</summary>
        public DB_TECH_DATA[] m_GuildTechDatas = new DB_TECH_DATA[0];

        /// <summary>Replaces the player's own researched techs; they are kept by tech id.</summary>
        public void LoadTechData(DB_TECH_DATA[] techDatas)
        {
            m_TechDatas.Clear();
            foreach (DB_TECH_DATA data in techDatas)
                m_TechDatas[data.uTechID] = data;
        }
        #endregion
    }
}

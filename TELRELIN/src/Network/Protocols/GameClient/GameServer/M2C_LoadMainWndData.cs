/*
 * Carries many arrays and records in one message. Each array packs as a u32 count and then its
 * elements, ShopFlag packs inline, and the byte and the string come last. The field order here is
 * the wire order, so adding or moving a field shifts everything after it.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_LoadMainWndData : ProtocolBase
    {
        public M2C_LoadMainWndData() { ID = ProtocolID.M2C_LoadMainWndData; }

        public DB_HERO_DATA[] HeroDats = new DB_HERO_DATA[0];
        public DB_QUEST_DATA[] EventBookDatas = new DB_QUEST_DATA[0];
        public DB_QUEST_DATA[] QuestDatas = new DB_QUEST_DATA[0];
        public uint[] LogHeros = new uint[0];
        public DB_HERO_FEELING[] HeroFeelings = new DB_HERO_FEELING[0];
        public uint[] uHeroPicIDs = new uint[0];
        public uint[] LogEquips = new uint[0];
        public DB_MAP_DATA[] MapDatas = new DB_MAP_DATA[0];
        public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[0];
        public DB_SHOP_ITEM_DATA[] ShopDatas = new DB_SHOP_ITEM_DATA[0];
        public DB_ADVANTURE_DATA[] AdvantureDatas = new DB_ADVANTURE_DATA[0];
        public DB_QUEST_DATA[] AchievementDatas = new DB_QUEST_DATA[0];
        public DB_PARTY[] Party = new DB_PARTY[0];
        public DB_CHARGE_DATA[] AccChargeDatas = new DB_CHARGE_DATA[0];
        public DB_CHARGE_DATA[] ShoppingChargeDatas = new DB_CHARGE_DATA[0];
        public DB_SHOP_FLAG ShopFlag = new DB_SHOP_FLAG();
        /// <summary>
        /// Packed as one byte, after all of ShopFlag's fields.
        /// </summary>
        public byte bNotFinishedBattleType;
        public string sNotFinishedBattle = string.Empty;
    }
}

/*
 * Message with a byte result, a DB_ITEM_DATA array and a DB_HERO_FEELING record.
 * M2C_ClearFavorabilityQuest carries the same two plus an M2C_AccResData block.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GivePresentToHero : ProtocolBase
    {
        public M2C_GivePresentToHero() { ID = ProtocolID.M2C_GivePresentToHero; }

        public byte result;
        public DB_ITEM_DATA[] cItemData = new DB_ITEM_DATA[0];
        public DB_HERO_FEELING cHerofeeling = new DB_HERO_FEELING();
    }
}

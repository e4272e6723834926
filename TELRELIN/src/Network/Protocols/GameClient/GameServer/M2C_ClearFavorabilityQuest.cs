/*
 * Message with a byte result, a DB_HERO_FEELING record, a DB_ITEM_DATA array and an M2C_AccResData
 * block; each reference field starts non-null.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_ClearFavorabilityQuest : ProtocolBase
    {
        public M2C_ClearFavorabilityQuest() { ID = ProtocolID.M2C_ClearFavorabilityQuest; }

        public byte result;
        public DB_HERO_FEELING cHerofeeling = new DB_HERO_FEELING();
        public DB_ITEM_DATA[] cItemData = new DB_ITEM_DATA[0];
        public M2C_AccResData cAccResData = new M2C_AccResData();
    }
}

/*
 * Request tagged ProtocolID.C2M_SmithEquip2 naming a hero and an equipment type byte, plus two
 * arrays, upgrade item unique IDs and their counts, both empty by default.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_SmithEquip2 : ProtocolBase
    {
        public C2M_SmithEquip2() { ID = ProtocolID.C2M_SmithEquip2; }
        public long lHeroUID;
        public byte cEquipType;
        public long[] lUpgradeItemUIDs = new long[0];
        public int[] nUpgradeItemCounts = new int[0];
    }
}

/*
 * Carries a result byte and the cPartyNum byte, then one DB_PARTY record packed inline, under
 * net_prt_save_party.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_SaveParty : ProtocolBase
    {
        public M2C_SaveParty() { ID = ProtocolID.net_prt_save_party; }
        public byte result;
        public byte cPartyNum;
        public DB_PARTY Party = new DB_PARTY();
    }
}

/*
 * Holds a uint array of map IDs and a float array of drop-rate bonuses, both empty by default. The
 * constructor tags it ProtocolID.M2C_CheckDropRateMap.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_CheckDropRate : ProtocolBase
    {
        public M2C_CheckDropRate() { ID = ProtocolID.M2C_CheckDropRateMap; }

        public uint[] uMapIDs = new uint[0];
        public float[] fDropRateBonus = new float[0];
    }
}

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_StartAdvantureFunc : ProtocolBase
    {
        public M2C_StartAdvantureFunc() { ID = ProtocolID.M2C_StartAdvantureFunc; }

        public byte result;
        public DB_ADVANTURE_DATA[] AdvantureDatas = new DB_ADVANTURE_DATA[0];
    }
}

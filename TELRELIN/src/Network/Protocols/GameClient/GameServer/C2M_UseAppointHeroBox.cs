/*
 * Request tagged ProtocolID.C2M_UseAppointHeroBox carrying two IDs: the box, AppointHeroBoxID, and
 * ChoiceHeroID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_UseAppointHeroBox : ProtocolBase
    {
        public C2M_UseAppointHeroBox() { ID = ProtocolID.C2M_UseAppointHeroBox; }
        public uint AppointHeroBoxID;
        public uint ChoiceHeroID;
    }
}

/*
 * Request tagged ProtocolID.C2M_UseAppointItemBox carrying two IDs: the box, AppointItemBoxID, and
 * ChoiceItemID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_UseAppointItemBox : ProtocolBase
    {
        public C2M_UseAppointItemBox() { ID = ProtocolID.C2M_UseAppointItemBox; }
        public uint AppointItemBoxID;
        public uint ChoiceItemID;
    }
}

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetCountByBtnMenuWnd : ProtocolBase
    {
        public C2M_GetCountByBtnMenuWnd() { ID = ProtocolID.C2M_GetCountByBtnMenuWnd; }
        /// <summary>When the guild messages were last read (ticks).</summary>
        public long lIsReadTime;
    }
}

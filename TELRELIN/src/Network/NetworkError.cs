namespace TELRELIN.Network
{
    /// <summary>
    /// What TcpEndPoint.SendProtocol reports.
    /// </summary>
    public enum NetworkError
    {
        SUCCESS,
        NOT_CONNECTED,
        SEND_FAILED,
    }
}

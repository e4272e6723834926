/*
 * Five connection states; IDLE is value 0, so an unset field reads IDLE.
 */
namespace TELRELIN.Network
{
    public enum ConnectStatus
    {
        IDLE,
        Connecting,
        Connected,
        FailedConnect,
        DisConnected,
    }
}

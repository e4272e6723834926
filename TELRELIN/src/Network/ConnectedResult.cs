/*
 * SUCCESS is value 0, the default of an unset ConnectedResult; two failure kinds follow.
 */
namespace TELRELIN.Network
{
    public enum ConnectedResult
    {
        SUCCESS,
        FAIL,
        FAIL_TIMEOUT,
    }
}

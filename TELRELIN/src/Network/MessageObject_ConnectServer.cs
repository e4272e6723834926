namespace TELRELIN.Network
{
    /// <summary>
    /// Where NetworkTask connects; the timeout is in seconds.
    /// </summary>
    public class MessageObject_ConnectServer
    {
        public string ipaddress;
        public int port;
        public float timeout;

        public MessageObject_ConnectServer(string ipaddress, int port, float timeout)
        {
            this.ipaddress = ipaddress;
            this.port = port;
            this.timeout = timeout;
        }
    }
}

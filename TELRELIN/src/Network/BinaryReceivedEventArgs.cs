using System;

namespace TELRELIN.Network
{
    /// <summary>
    /// One whole packet: the packed message with its ID, without the length in front.
    /// </summary>
    public class BinaryReceivedEventArgs : EventArgs
    {
        public byte[] binary;

        public BinaryReceivedEventArgs(byte[] binary)
        {
            this.binary = binary;
        }
    }
}

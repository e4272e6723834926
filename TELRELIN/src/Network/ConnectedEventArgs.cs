/*
 * Event data carrying the ConnectedResult of a connect attempt, stored as the constructor receives
 * it.
 */
using System;

namespace TELRELIN.Network
{
    public class ConnectedEventArgs : EventArgs
    {
        public ConnectedResult result;

        public ConnectedEventArgs(ConnectedResult result)
        {
            this.result = result;
        }
    }
}

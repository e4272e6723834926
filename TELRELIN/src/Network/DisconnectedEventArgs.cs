/*
 * Event data with no fields; the event being raised is the whole message.
 */
using System;

namespace TELRELIN.Network
{
    public class DisconnectedEventArgs : EventArgs
    {
    }
}

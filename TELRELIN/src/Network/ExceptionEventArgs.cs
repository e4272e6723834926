/*
 * Event data wrapping one Exception, stored as the constructor receives it, null included.
 */
using System;

namespace TELRELIN.Network
{
    public class ExceptionEventArgs : EventArgs
    {
        public Exception exception;

        public ExceptionEventArgs(Exception exception)
        {
            this.exception = exception;
        }
    }
}

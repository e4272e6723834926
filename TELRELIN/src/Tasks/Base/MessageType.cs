namespace TELRELIN.Tasks.Base
{
    /// <summary>Message IDs shared by every task. Task-specific IDs start at 20000.</summary>
    public static class MessageType
    {
        public const int SendPacket = 1;
    }
}

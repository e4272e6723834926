namespace TELRELIN.Debug.Loggers
{
    /// <summary>
    /// Where the Logger writes its lines.
    /// </summary>
    public interface ILogTarget
    {
        void Write(string message);
    }
}

namespace TELRELIN.Debug.Loggers
{
    /// <summary>
    /// Sends the Logger's lines to the engine log.
    /// </summary>
    public class LogTargetUnity : ILogTarget
    {
        public void Write(string message)
        {
            UnityEngine.Debug.Log(message);
        }
    }
}

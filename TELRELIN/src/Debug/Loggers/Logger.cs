namespace TELRELIN.Debug.Loggers
{
    /// <summary>
    /// The one logger of the program; lines go to the target given to Initialize.
    /// </summary>
    public class Logger
    {
        public static readonly Logger Instance = new Logger();

        ILogTarget m_Target;

        public void Initialize(ILogTarget target)
        {
            m_Target = target;
        }

        public void Log(string message)
        {
            if (m_Target != null)
                m_Target.Write(message);
        }
    }
}

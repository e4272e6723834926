/// <summary>
/// Development log output of the client.
/// </summary>
public static class Debugger
{
    public static void LogError(string message)
    {
        UnityEngine.Debug.LogError(message);
    }
}

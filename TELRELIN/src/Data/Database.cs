namespace TELRELIN.Data
{
    /// <summary>Held by GData.Database; the client reads no members of it.</summary>
    public class Database
    {
    }
}

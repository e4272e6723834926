namespace TELRELIN.GameData
{
    /// <summary>The hero tech groups (_HEROGROUPDATA_.cGroup 1 to 3).</summary>
    public enum eHERO_GROUP
    {
        WENWUGUAN = 1,
        JIANGJUN = 2,
        BINGJIA = 3,
    }
}

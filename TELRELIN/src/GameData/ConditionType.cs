namespace TELRELIN.GameData
{
    /// <summary>How a favourability quest (_QUESTDATA_.cFinType1) is finished.</summary>
    public enum ConditionType
    {
        GetMoney = 1,
        GetLink = 2,
        IsOwnTheHero = 3,
        HeroLevel100 = 4,
        HpLevel = 5,
        InteractiveCount = 6,
        NeedItemCount = 7,
    }
}

namespace TELRELIN.Battle
{
    public static class BattleCalc
    {
        /// <summary>The side of a battle: 0 for the player's team (left), 1 for the enemy's.</summary>
        public static int TeamIndex(bool bEnemy)
        {
            return bEnemy ? 1 : 0;
        }
    }
}

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>A guild member.</summary>
    public class MemberObj
    {
        public long lAid;
        public string pName = string.Empty;
        /// <summary>Rank in the guild (100 leader, 99 reserve leader).</summary>
        public byte cType;
        public int iGuildBattleCount;
        public DB_HERO_DATA mainHeroDBData = new DB_HERO_DATA();
    }
}

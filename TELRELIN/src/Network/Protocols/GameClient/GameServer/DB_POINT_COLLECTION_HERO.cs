namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>A defending team: its strength and the heroes in the up/down front/back slots.</summary>
    public class DB_POINT_COLLECTION_HERO
    {
        public int iStrength;
        public DB_HERO_DATA cHeroData_UF = new DB_HERO_DATA();
        public DB_HERO_DATA cHeroData_UB = new DB_HERO_DATA();
        public DB_HERO_DATA cHeroData_DF = new DB_HERO_DATA();
        public DB_HERO_DATA cHeroData_DB = new DB_HERO_DATA();
    }
}

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>A guild's record as the guild replies carry it.</summary>
    public class GuildObj
    {
        public long lGid;
        public string pName = string.Empty;
        public byte cLevel;
        public uint flag;
        public bool bLeader;
        public int[] iMissionSchedule = new int[8];
        public string sBulletinBoard = string.Empty;
        public string sRecruitBoard = string.Empty;
    }
}

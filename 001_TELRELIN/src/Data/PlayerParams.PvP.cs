using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Data
{
    public partial class PlayerParams
    {
        /// <summary>The techs the player's guild has researched, as the last guild workshop reply sent them.</summary>
        public DB_TECH_DATA[] m_GuildTechDatas = new DB_TECH_DATA[0];

        /// <summary>Replaces the player's own researched techs; they are kept by tech id.</summary>
        public void LoadTechData(DB_TECH_DATA[] techDatas)
        {
            m_TechDatas.Clear();
            foreach (DB_TECH_DATA data in techDatas)
                m_TechDatas[data.uTechID] = data;
        }
    }
}

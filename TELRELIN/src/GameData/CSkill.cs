namespace TELRELIN.GameData
{
    /// <summary>A skill by id; SkillData is its row, or null when the table lacks the id.</summary>
    public class CSkill
    {
        public CSkillData SkillData;

        public CSkill(uint uSkillID)
        {
            SkillData = CSkillData.GetData(uSkillID);
        }
    }
}

/*
 * Task kinds; the scheduler keeps at most one task of each.
 */
namespace TELRELIN.Tasks.Base
{
    public enum TaskType
    {
        NetworkTask,
        TitleTask,
        MainTask,
        FieldTask,
    }
}

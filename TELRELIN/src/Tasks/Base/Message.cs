namespace TELRELIN.Tasks.Base
{
    /// <summary>A message for one task: by id when TargetId is not 0, otherwise by TargetType.</summary>
    public class Message
    {
        public int ID;
        public object Param;
        public TaskType TargetType;
        public uint TargetId;

        public Message(TaskType targetType, int id, object param)
        {
            TargetType = targetType;
            ID = id;
            Param = param;
        }

        public Message(uint targetId, int id, object param)
        {
            TargetId = targetId;
            ID = id;
            Param = param;
        }
    }
}

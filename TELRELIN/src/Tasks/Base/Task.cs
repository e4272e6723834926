namespace TELRELIN.Tasks.Base
{
    /// <summary>One unit of game flow, kept and ticked by the TaskScheduler (one task per type).</summary>
    public class Task
    {
        public TaskType Type { get; private set; }
        public int Priority { get; private set; }
        /// <summary>Given by the scheduler when the task is added; 0 while not added.</summary>
        public uint Id { get; internal set; }

        public Task(TaskType type, int priority)
        {
            Type = type;
            Priority = priority;
        }

        public virtual void OnAddTask() { }
        public virtual void OnRelease() { }
        public virtual void Update() { }
        public virtual void LateUpdate() { }
        public virtual void FixedUpdate() { }

        public virtual object HandleMessage(Message msg)
        {
            return null;
        }
    }
}

using System.Collections.Generic;
using TELRELIN.Tasks.Base;

namespace TELRELIN.Tasks
{
    /// <summary>
    /// Keeps the tasks (one per TaskType), ticks them in priority order (lowest first, then in
    /// the order they were added) and routes messages: SendMessage queues a message that is
    /// handled on the next Update, PostMessage handles it at once and returns the result.
    /// </summary>
    public class TaskScheduler
    {
        object m_Owner;
        List<Task> m_Tasks = new List<Task>();
        Queue<Message> m_Messages = new Queue<Message>();
        uint m_uLastId = 0;
        bool m_bStarted = false;

        public TaskScheduler(object owner)
        {
            m_Owner = owner;
        }

        public void Awake()
        {
            m_Tasks.Clear();
            m_Messages.Clear();
            m_bStarted = false;
        }

        public void Start()
        {
            m_bStarted = true;
        }

        /// <summary>Delivers the messages sent since the last tick, then updates every task.</summary>
        public void Update()
        {
            if (!m_bStarted)
                return;
            int count = m_Messages.Count;
            for (int i = 0; i < count; i++)
            {
                Message msg = m_Messages.Dequeue();
                Task task = FindTarget(msg);
                if (task != null)
                    task.HandleMessage(msg);
            }
            foreach (Task task in m_Tasks.ToArray())
            {
                if (m_Tasks.Contains(task))
                    task.Update();
            }
        }

        public void LateUpdate()
        {
            if (!m_bStarted)
                return;
            foreach (Task task in m_Tasks.ToArray())
            {
                if (m_Tasks.Contains(task))
                    task.LateUpdate();
            }
        }

        public void FixedUpdate()
        {
            if (!m_bStarted)
                return;
            foreach (Task task in m_Tasks.ToArray())
            {
                if (m_Tasks.Contains(task))
                    task.FixedUpdate();
            }
        }

        /// <summary>Adds the task and returns its id. A task already held for that type is released first.</summary>
        public uint AddTask(Task task)
        {
            Task old = GetTask(task.Type);
            if (old != null)
                ReleaseTask(old);
            task.Id = ++m_uLastId;
            int index = m_Tasks.FindLastIndex(t => t.Priority <= task.Priority);
            m_Tasks.Insert(index + 1, task);
            task.OnAddTask();
            return task.Id;
        }

        public void ReleaseTask(TaskType taskType)
        {
            ReleaseTask(GetTask(taskType));
        }

        public void ReleaseTask(uint taskId)
        {
            ReleaseTask(m_Tasks.Find(t => t.Id == taskId));
        }

        public void ReleaseTask(Task task)
        {
            if (task == null || !m_Tasks.Remove(task))
                return;
            task.OnRelease();
        }

        public void ReleaseAllTask()
        {
            foreach (Task task in m_Tasks.ToArray())
                ReleaseTask(task);
        }

        public void SendMessage(TaskType targetTaskType, int messageID, object param)
        {
            m_Messages.Enqueue(new Message(targetTaskType, messageID, param));
        }

        public void SendMessage(uint targetTaskId, int messageID, object param)
        {
            m_Messages.Enqueue(new Message(targetTaskId, messageID, param));
        }

        public object PostMessage(TaskType targetTaskType, int messageID, object param)
        {
            return PostMessage(new Message(targetTaskType, messageID, param));
        }

        public object PostMessage(uint targetTaskId, int messageID, object param)
        {
            return PostMessage(new Message(targetTaskId, messageID, param));
        }

        /// <summary>Handles the message at once; null when its task is not held.</summary>
        public object PostMessage(Message msg)
        {
            Task task = FindTarget(msg);
            return task != null ? task.HandleMessage(msg) : null;
        }

        public bool TryGetTask(TaskType taskType)
        {
            return GetTask(taskType) != null;
        }

        public Task GetTask(TaskType taskType)
        {
            return m_Tasks.Find(t => t.Type == taskType);
        }

        Task FindTarget(Message msg)
        {
            if (msg.TargetId != 0)
                return m_Tasks.Find(t => t.Id == msg.TargetId);
            return GetTask(msg.TargetType);
        }
    }
}

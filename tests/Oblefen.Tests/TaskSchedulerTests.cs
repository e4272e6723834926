/*
 * Unit tests of TaskScheduler that use RecordingTask to log each Update, count OnRelease calls and
 * collect the messages it handles. Every test builds its scheduler through NewScheduler, then
 * checks one rule. Sent messages wait for the next Update, while posted messages are handled at
 * once and return the handler's result. A second task of the same type releases the first, and
 * tasks update lower priority value first. Releasing by type, by task or by id removes the task
 * and calls OnRelease once.
 */
using System.Collections.Generic;
using TELRELIN.Tasks;
using TELRELIN.Tasks.Base;
using Xunit;

public class TaskSchedulerTests
{
    /// <summary>
    /// Several tasks may share one Log, so a test can see the update order across them.
    /// HandleMessage answers with "reply" plus the message ID, so ID 3 gives "reply3".
    /// </summary>
    class RecordingTask : Task
    {
        public readonly List<string> Log;
        public readonly List<Message> Received = new List<Message>();
        public int Released;

        public RecordingTask(TaskType type, int priority, List<string> log = null) : base(type, priority)
        {
            Log = log ?? new List<string>();
        }

        public override void Update() { Log.Add(Type.ToString()); }
        public override void OnRelease() { Released++; }

        public override object HandleMessage(Message msg)
        {
            Received.Add(msg);
            return "reply" + msg.ID;
        }
    }

    static TaskScheduler NewScheduler()
    {
        var scheduler = new TaskScheduler(new object());
        // Awake and Start run in that order before any task is added.
        scheduler.Awake();
        scheduler.Start();
        return scheduler;
    }

    [Fact]
    public void SentMessageArrivesOnTheNextTick_ByTypeAndById()
    {
        var scheduler = NewScheduler();
        var task = new RecordingTask(TaskType.NetworkTask, 50);
        uint id = scheduler.AddTask(task);

        scheduler.SendMessage(TaskType.NetworkTask, 7, "a");
        scheduler.SendMessage(id, 8, "b");
        // SendMessage only queues the message; nothing is delivered until Update.
        Assert.Empty(task.Received);

        // One Update delivers both messages in send order, whether they were addressed by type or
        // by id. The second Update adds nothing, so each message is handled only once.
        scheduler.Update();
        Assert.Equal(new[] { 7, 8 }, task.Received.ConvertAll(m => m.ID));
        Assert.Equal("b", task.Received[1].Param);
        scheduler.Update();
        Assert.Equal(2, task.Received.Count);
    }

    [Fact]
    public void PostedMessageIsHandledAtOnceWithItsResult_NullWithoutTask()
    {
        var scheduler = NewScheduler();
        var task = new RecordingTask(TaskType.TitleTask, 50);
        uint id = scheduler.AddTask(task);

        Assert.Equal("reply3", scheduler.PostMessage(TaskType.TitleTask, 3, null));
        Assert.Equal("reply4", scheduler.PostMessage(id, 4, null));
        Assert.Equal(2, task.Received.Count);
        // A type with no task, or an unknown id, gives null rather than an error.
        Assert.Null(scheduler.PostMessage(TaskType.MainTask, 3, null));
        Assert.Null(scheduler.PostMessage(id + 1, 3, null));
    }

    [Fact]
    public void OneTaskPerType_TickedInPriorityOrder()
    {
        var scheduler = NewScheduler();
        var log = new List<string>();
        var first = new RecordingTask(TaskType.MainTask, 60, log);
        scheduler.AddTask(first);
        scheduler.AddTask(new RecordingTask(TaskType.NetworkTask, 10, log));
        var second = new RecordingTask(TaskType.MainTask, 30, log);
        scheduler.AddTask(second);

        // Adding a second MainTask releases the first and replaces it, even though the new one has
        // a different priority value.
        Assert.Equal(1, first.Released);
        Assert.Same(second, scheduler.GetTask(TaskType.MainTask));
        scheduler.Update();
        // NetworkTask (10) updates before MainTask (30), and the released first task is not
        // updated at all.
        Assert.Equal(new[] { "NetworkTask", "MainTask" }, log);
    }

    [Theory]
    [InlineData("type")]
    [InlineData("task")]
    [InlineData("id")]
    public void ReleaseCallsOnReleaseAndRemovesTheTask(string by)
    {
        var scheduler = NewScheduler();
        var task = new RecordingTask(TaskType.FieldTask, 50);
        uint id = scheduler.AddTask(task);

        if (by == "type") scheduler.ReleaseTask(TaskType.FieldTask);
        else if (by == "task") scheduler.ReleaseTask(task);
        else scheduler.ReleaseTask(id);
        // Releasing a task that is already gone must not call OnRelease again, so Released stays
        // 1.
        scheduler.ReleaseTask(task);

        Assert.Equal(1, task.Released);
        Assert.False(scheduler.TryGetTask(TaskType.FieldTask));
        Assert.Null(scheduler.GetTask(TaskType.FieldTask));
        scheduler.Update();
        // The released task is no longer updated, so its log stays empty.
        Assert.Empty(task.Log);
    }

    [Fact]
    public void ReleaseAllTaskReleasesEveryTask()
    {
        var scheduler = NewScheduler();
        var a = new RecordingTask(TaskType.MainTask, 50);
        var b = new RecordingTask(TaskType.TitleTask, 50);
        scheduler.AddTask(a);
        scheduler.AddTask(b);
        scheduler.ReleaseAllTask();
        Assert.Equal(1, a.Released);
        Assert.Equal(1, b.Released);
        Assert.False(scheduler.TryGetTask(TaskType.MainTask));
    }
}

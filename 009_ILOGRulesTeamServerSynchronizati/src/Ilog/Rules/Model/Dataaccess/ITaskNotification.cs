namespace Ilog.Rules.Model.Dataaccess
{
    /// <summary>
    /// Receives the progress and the messages of a task run against the server. Levels are
    /// TaskNotificationMessageLevel values.
    /// </summary>
    public interface ITaskNotification
    {
        void NotifyTaskBegin(string taskName, int totalWork);

        void NotifyTaskUnitsCompleted(int completed);

        void NotifyTaskRangeChange(int newTotalWork, int completed);

        void NotifyMessage(int level, string message, object[] arguments);

        void NotifyMessage(int level, string message);

        void NotifyProgressMessage(int level, string message);

        void NotifyProgressMessage(int level, string message, object[] args);

        void NotifyTaskCanceled();

        void NotifyTaskDone();
    }
}

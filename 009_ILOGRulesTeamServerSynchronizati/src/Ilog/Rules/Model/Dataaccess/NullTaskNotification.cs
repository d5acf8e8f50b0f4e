namespace Ilog.Rules.Model.Dataaccess
{
    /// <summary>
    /// A task notification for tasks nobody watches: it drops everything it receives.
    /// </summary>
    public class NullTaskNotification : ITaskNotification
    {
        /// <summary>
        /// Send falls back to this when it is given no notification, so callers may pass null.
        /// </summary>
        public void NotifyTaskBegin(string taskName, int totalWork) { }

        public void NotifyTaskUnitsCompleted(int completed) { }

        public void NotifyTaskRangeChange(int newTotalWork, int completed) { }

        public void NotifyMessage(int level, string message, object[] arguments) { }

        public void NotifyMessage(int level, string message) { }

        public void NotifyProgressMessage(int level, string message) { }

        public void NotifyProgressMessage(int level, string message, object[] args) { }

        public void NotifyTaskCanceled() { }

        public void NotifyTaskDone() { }
    }
}

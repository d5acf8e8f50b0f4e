namespace ILOG.Rules
{
    /// <summary>
    /// A task of a ruleset (rule task, function task or flow task), as seen by the callers of a <see cref="RuleSet"/>.
    /// </summary>
    public class Task
    {
        private readonly TaskBase task;

        internal Task(TaskBase task)
        {
            this.task = task;
        }

        /// <summary>
        /// Gets the full name of the task.
        /// </summary>
        public string Name
        {
            get { return task.GetName(); }
        }
    }
}

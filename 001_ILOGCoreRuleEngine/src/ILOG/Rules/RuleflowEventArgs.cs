using System;

namespace ILOG.Rules
{
    /// <summary>
    /// Data of a ruleflow or task event: the ruleflow that runs and the task that starts or ends.
    /// </summary>
    public class RuleflowEventArgs : EventArgs
    {
        private readonly Ruleflow ruleflow;
        private readonly Task task;

        internal RuleflowEventArgs(Ruleflow ruleflow, Task task)
        {
            this.ruleflow = ruleflow;
            this.task = task;
        }

        public Ruleflow Ruleflow
        {
            get { return ruleflow; }
        }

        public Task Task
        {
            get { return task; }
        }
    }
}

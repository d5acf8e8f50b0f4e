namespace ILOG.Rules
{
    /// <summary>
    /// The rule engine of a <see cref="RuleSet"/>: a <see cref="RuleEngineBase"/> that selects and reports its
    /// ruleflows as <see cref="Ruleflow"/> objects.
    /// </summary>
    public class RuleEngine : RuleEngineBase
    {
        private Ruleflow runningRuleflow;
        private TaskBase runningFlowTask;

        public RuleEngine()
        {
        }

        public RuleEngine(RuleSetBase ruleset) : base(ruleset)
        {
        }

        public new RuleSet RuleSet
        {
            get { return base.RuleSet as RuleSet; }
            set { base.RuleSet = value; }
        }

        /// <summary>
        /// Gets or sets the ruleflow that <see cref="RuleEngineBase.Execute()"/> runs: the main task of the engine.
        /// </summary>
        public Ruleflow Ruleflow
        {
            get { return FindRuleflow(GetMainTask()); }
            set { SetMainTask(value.FlowTask.GetName()); }
        }

        public event RuleflowEventHandler RuleflowStarted;
        public event RuleflowEventHandler RuleflowEnded;
        public new event RuleflowEventHandler TaskStarted;
        public new event RuleflowEventHandler TaskEnded;

        private Ruleflow FindRuleflow(TaskBase task)
        {
            return task == null || RuleSet == null ? null : RuleSet.Ruleflows.Find(task);
        }

        private void Raise(RuleflowEventHandler handler, TaskEventArgs args)
        {
            if (handler != null)
                handler(this, new RuleflowEventArgs(runningRuleflow, new Task(args.Task)));
        }

        protected internal override void OnRuleFlowStarted(TaskEventArgs args)
        {
            base.OnRuleFlowStarted(args);
            runningRuleflow = FindRuleflow(args.Task);
            runningFlowTask = runningRuleflow != null ? args.Task : null;
            Raise(RuleflowStarted, args);
        }

        protected internal override void OnRuleFlowEnded(TaskEventArgs args)
        {
            base.OnRuleFlowEnded(args);
            Raise(RuleflowEnded, args);
        }

        /// <summary>
        /// The running ruleflow's own flow task is reported as the ruleflow only, not as a task of itself.
        /// </summary>
        protected internal override void OnTaskStarted(TaskEventArgs args)
        {
            base.OnTaskStarted(args);
            if (args.Task != runningFlowTask)
                Raise(TaskStarted, args);
        }

        protected internal override void OnTaskEnded(TaskEventArgs args)
        {
            base.OnTaskEnded(args);
            if (args.Task != runningFlowTask)
                Raise(TaskEnded, args);
        }
    }
}

namespace ILOG.Rules.Rf.Model
{
	/// <summary>
	/// A task that fires rules: those of its scope, filtered by its select body when it has one,
	/// with the given algorithm, ordering and exit criteria.
	/// </summary>
	public class IlrRFRuleTask : IlrRFGenericTask
	{
		private readonly IlrRFAlgorithm _executionMode;
		private readonly IlrRFOrdering _ordering;
		private readonly IlrRFExitCriteria _exitCriteria;
		private readonly IlrRFScope _scope;

		public IlrRFRuleTask(string id, IlrRFBody initialActions, IlrRFBody finalActions, IlrRFBody select,
			IlrRFAlgorithm executionMode, IlrRFOrdering ordering, IlrRFExitCriteria exitCriteria, IlrRFScope scope)
			: base(id, initialActions, finalActions, select)
		{
			_executionMode = executionMode;
			_ordering = ordering;
			_exitCriteria = exitCriteria;
			_scope = scope;
		}

		public IlrRFAlgorithm GetExecutionMode()
		{
			return _executionMode;
		}

		public IlrRFOrdering GetOrdering()
		{
			return _ordering;
		}

		public IlrRFExitCriteria GetExitCriteria()
		{
			return _exitCriteria;
		}

		public IlrRFScope GetScope()
		{
			return _scope;
		}
	}
}

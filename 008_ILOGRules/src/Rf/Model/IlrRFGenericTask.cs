namespace ILOG.Rules.Rf.Model
{
	/// <summary>
	/// A task that runs between initial and final actions: a rule task, a function (action) task
	/// or a subflow task. Its body is the select of a rule task, the actions of a function task,
	/// and null for a subflow task.
	/// </summary>
	public abstract class IlrRFGenericTask : IlrRFTask, IlrRFBodyable
	{
		private readonly IlrRFBody _initialActions;
		private readonly IlrRFBody _finalActions;
		private readonly IlrRFBody _body;

		protected IlrRFGenericTask(string id, IlrRFBody initialActions, IlrRFBody finalActions, IlrRFBody body) : base(id)
		{
			_initialActions = initialActions;
			_finalActions = finalActions;
			_body = body;
		}

		public IlrRFBody GetInitialActions()
		{
			return _initialActions;
		}

		public IlrRFBody GetFinalActions()
		{
			return _finalActions;
		}

		public IlrRFBody GetBody()
		{
			return _body;
		}
	}
}

namespace ILOG.Rules.Rf.Model
{
	/// <summary>
	/// A node of the flow that runs a task of the task list; null when the task is unknown.
	/// </summary>
	public class IlrRFTaskNode : IlrRFNode
	{
		private readonly IlrRFTask _task;

		public IlrRFTaskNode(string id, IlrRFTask task) : base(id, "TaskNode")
		{
			_task = task;
		}

		public IlrRFTask GetTask()
		{
			return _task;
		}
	}
}

namespace ILOG.Rules.Rf.Model
{
	/// <summary>
	/// A task that runs another ruleflow, given by its uuid.
	/// </summary>
	public class IlrRFSubflowTask : IlrRFGenericTask
	{
		private readonly string _uuid;

		public IlrRFSubflowTask(string id, IlrRFBody initialActions, IlrRFBody finalActions, string uuid)
			: base(id, initialActions, finalActions, null)
		{
			_uuid = uuid;
		}

		public string GetUuid()
		{
			return _uuid;
		}
	}
}

namespace ILOG.Rules.Rf.Model
{
	/// <summary>
	/// The start task of a ruleflow; its body holds the actions run when the flow starts.
	/// </summary>
	public class IlrRFStartTask : IlrRFTask, IlrRFBodyable
	{
		private readonly IlrRFBody _body;

		public IlrRFStartTask(string id, IlrRFBody body) : base(id)
		{
			_body = body;
		}

		public IlrRFBody GetBody()
		{
			return _body;
		}
	}
}

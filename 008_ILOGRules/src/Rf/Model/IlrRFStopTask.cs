namespace ILOG.Rules.Rf.Model
{
	/// <summary>
	/// The stop task of a ruleflow; its body holds the actions run when the flow ends.
	/// </summary>
	public class IlrRFStopTask : IlrRFTask, IlrRFBodyable
	{
		private readonly IlrRFBody _body;

		public IlrRFStopTask(string id, IlrRFBody body) : base(id)
		{
			_body = body;
		}

		public IlrRFBody GetBody()
		{
			return _body;
		}
	}
}

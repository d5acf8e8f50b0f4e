namespace ILOG.Rules.Rf.Model
{
	/// <summary>
	/// A task that runs the actions of its body (an action task of the ruleflow document).
	/// </summary>
	public class IlrRFFunctionTask : IlrRFGenericTask
	{
		public IlrRFFunctionTask(string id, IlrRFBody initialActions, IlrRFBody finalActions, IlrRFBody actions)
			: base(id, initialActions, finalActions, actions)
		{
		}
	}
}

namespace ILOG.Rules.Rf.Model
{
	/// <summary>
	/// A task of the ruleflow's task list; task nodes of the flow refer to it.
	/// </summary>
	public abstract class IlrRFTask : IlrRFModelElement
	{
		protected IlrRFTask(string id) : base(id)
		{
		}
	}
}

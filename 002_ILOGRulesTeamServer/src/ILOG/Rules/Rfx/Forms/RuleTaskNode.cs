namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// The node of a RuleTask: it runs the rules of its rule list, selected by its Select body.
	/// </summary>
	public class RuleTaskNode : TaskNode
	{
		public RuleTaskNode()
			: base("RuleTask")
		{
		}
	}
}

namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// A JoinNode of the ruleflow's NodeList.
	/// </summary>
	public class JoinNode : RuleflowSymbol
	{
		public JoinNode()
			: base(null, "JoinNode")
		{
		}
	}
}

namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// A BranchNode of the ruleflow's NodeList.
	/// </summary>
	public class BranchNode : RuleflowSymbol
	{
		public BranchNode()
			: base(null, "BranchNode")
		{
		}
	}
}

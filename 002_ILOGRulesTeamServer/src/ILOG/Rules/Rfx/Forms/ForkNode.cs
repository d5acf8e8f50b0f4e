namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// A ForkNode of the ruleflow's NodeList.
	/// </summary>
	public class ForkNode : RuleflowSymbol
	{
		public ForkNode()
			: base(null, "ForkNode")
		{
		}
	}
}

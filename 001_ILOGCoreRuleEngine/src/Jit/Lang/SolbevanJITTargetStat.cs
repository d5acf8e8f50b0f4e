namespace ILOG.CoreRuleEngine.Jit.Lang
{

	/// <summary>
	/// Wraps a statement so that a break can name it as its target; the writer gives it a label and
	/// pushes it as a break target only.
	/// </summary>
	public class SolbevanJITTargetStat : SolbevanJITStat
	{
		private SolbevanJITStat statement;
		public SolbevanJITTargetStat()
		{
			statement = null;
		}
		public SolbevanJITTargetStat(SolbevanJITStat statement)
		{
			this.statement = statement;
		}
		public SolbevanJITStat GetStatement()
		{
			return statement;
		}
		public void SetStatement(SolbevanJITStat statement)
		{
			this.statement = statement;
		}
		public sealed override void Accept(SolbevanJITStatVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}

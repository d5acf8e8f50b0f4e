namespace ILOG.CoreRuleEngine.Jit.Lang
{

	/// <summary>
	/// Throw statement; a null exception stands for a rethrow.
	/// </summary>
	public class SolbevanJITThrowStat : SolbevanJITStat
	{
		private SolbevanJITExpr exception;
		public SolbevanJITThrowStat()
		{
			exception = null;
		}
		public SolbevanJITThrowStat(SolbevanJITExpr exception)
		{
			this.exception = exception;
		}
		public SolbevanJITExpr GetException()
		{
			return exception;
		}
		public void SetException(SolbevanJITExpr exception)
		{
			this.exception = exception;
		}
		public sealed override void Accept(SolbevanJITStatVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}

using ILOG.CoreRuleEngine.Jit.Lang.Visitor;
namespace ILOG.CoreRuleEngine.Jit.Lang
{
	using Ext = ILOG.J2CsMapping.Extensions.Extensions;
	using EnumExt = ILOG.J2CsMapping.Extensions.EnumExtensions;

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

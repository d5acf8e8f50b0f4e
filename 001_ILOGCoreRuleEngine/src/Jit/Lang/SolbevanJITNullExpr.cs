/*
 * Constant expression for null, optionally typed; IsNull always answers true and visitors dispatch
 * to their null-specific Visit overload.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang
{

	public class SolbevanJITNullExpr : SolbevanJITConstantExpr
	{
		public SolbevanJITNullExpr()
		{
		}
		public SolbevanJITNullExpr(SolbevanJITType type)
			: base(type)
		{
		}
		public sealed override bool IsNull()
		{
			return true;
		}
		public sealed override void Accept(SolbevanJITExprVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}

namespace ILOG.CoreRuleEngine.Jit.Lang
{

	/// <summary>
	/// Expression for the current instance, taken from the function's this local.
	/// </summary>
	public class SolbevanJITThisExpr : SolbevanJITExpr
	{
		private SolbevanJITLocal local;
		/// <summary>
		/// GetType throws until SetFunction has supplied the local.
		/// </summary>
		public SolbevanJITThisExpr()
		{
			local = null;
		}
		public SolbevanJITThisExpr(SolbevanJITFunctionFactory function)
		{
			local = function.GetThis();
		}
		public sealed override SolbevanJITType GetType()
		{
			return local.GetType();
		}
		public SolbevanJITLocal GetLocal()
		{
			return local;
		}
		public void SetFunction(SolbevanJITFunctionFactory function)
		{
			local = function.GetThis();
		}
		public sealed override void Accept(SolbevanJITExprVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}

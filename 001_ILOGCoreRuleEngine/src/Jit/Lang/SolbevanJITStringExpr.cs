namespace ILOG.CoreRuleEngine.Jit.Lang
{

	public class SolbevanJITStringExpr : SolbevanJITConstantExpr
	{
		private string value;
		/// <summary>
		/// Calls the base without a type and leaves the value null, so IsNull is true until
		/// SetString supplies text.
		/// </summary>
		public SolbevanJITStringExpr()
		{
			value = null;
		}
		public SolbevanJITStringExpr(string value, SolbevanJITType type)
			: base(type)
		{
			this.value = value;
		}
		public sealed override bool IsNull()
		{
			return value == null;
		}
		public sealed override bool IsString()
		{
			return true;
		}
		public sealed override string GetString()
		{
			return value;
		}
		public void SetString(string value)
		{
			this.value = value;
		}
		public sealed override void Accept(SolbevanJITExprVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}

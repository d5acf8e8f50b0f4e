namespace ILOG.CoreRuleEngine.Jit.Lang
{

	public class SolbevanJITReturnStat : SolbevanJITStat
	{
		private SolbevanJITExpr value;
		private SolbevanJITType type;
		public SolbevanJITReturnStat()
		{
			value = null;
			type = null;
		}
		public SolbevanJITReturnStat(SolbevanJITExpr value, SolbevanJITType type)
		{
			this.value = value;
			this.type = type;
		}
		public SolbevanJITReturnStat(SolbevanJITExpr value, SolbevanJITMethod method)
		{
			this.value = value;
			this.type = method.GetReturnType();
		}
		/// <summary>
		/// Value-less forms for methods and constructors: the value stays null, so the statement
		/// writer prints a bare return.
		/// </summary>
		public SolbevanJITReturnStat(SolbevanJITMethod method)
		{
			this.value = null;
			this.type = method.GetReflect().GetVoidType();
		}
		public SolbevanJITReturnStat(SolbevanJITConstructor constructor)
		{
			this.value = null;
			this.type = constructor.GetReflect().GetVoidType();
		}
		public SolbevanJITExpr GetValue()
		{
			return value;
		}
		public void SetValue(SolbevanJITExpr value)
		{
			this.value = value;
		}
		public SolbevanJITType GetType()
		{
			return type;
		}
		public void SetType(SolbevanJITType type)
		{
			this.type = type;
		}
		public sealed override void Accept(SolbevanJITStatVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}

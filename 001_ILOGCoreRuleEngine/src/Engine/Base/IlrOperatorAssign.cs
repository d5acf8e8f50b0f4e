using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <summary>
	/// Compound assignment such as "x += v": operat combines the target's value with value_ren
	/// before the result, converted by converter when set, is stored.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrOperatorAssign : IlrAssignStatement
	{
		public IlrBinaryOperator operat;
		public IlrOperatorAssign(IlrRtAssignable assignable, IlrRtValue value_ren, IlrBinaryOperator operat, IlrUnaryOperator converter) : base(assignable, value_ren, converter)
		{
			this.operat = operat;
		}
		public override object ExploreStatement(IlrActionExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}
	}
}

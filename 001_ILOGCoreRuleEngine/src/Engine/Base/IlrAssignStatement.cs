/*
 * Abstract base for statements that write a value into an assignable target, holding the target,
 * the source value and a unary converter for subclasses to use.
 */
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <exclude />
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class IlrAssignStatement : IlrRtBaseStatement
	{
		public IlrRtAssignable assignable;
		public IlrRtValue value_ren;
		public IlrUnaryOperator converter;
		public IlrAssignStatement(IlrRtAssignable assignable_0, IlrRtValue value_ren, IlrUnaryOperator converter_1)
		{
			assignable = assignable_0;
			this.value_ren = value_ren;
			converter = converter_1;
		}
	}
}

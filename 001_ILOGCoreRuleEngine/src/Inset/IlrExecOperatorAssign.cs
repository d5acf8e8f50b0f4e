/*
 * Compound assignment. Execute reads the current value of the assignable, evaluates the right-hand
 * value, combines the two with the binary operator, optionally converts the result, and writes it
 * back.
 */
using System;
using ILOG.CoreRuleEngine.Factory;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecOperatorAssign : IlrExecAssignStatement
	{
		// (Almost) Final field. Direct access mandatory for performance.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrBinaryOperator operat;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecOperatorAssign(IlrExecAssignable ass, IlrExecValue value_ren, IlrBinaryOperator operat, IlrUnaryOperator converter) : base(ass, value_ren, converter)
		{
			this.operat = operat;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Execute(IlrMatchContext env)
		{
			env.NextAction("OperatorAssign");

			// The target is read before value_ren is evaluated. With an addition operator and a
			// current value of 5, a right value of 2 gives 7 before any conversion.
			Object value_lhs = assignable.GetValue(env);
			Object value_rhs = value_ren.GetValue(env);
			Object value1 = operat.Evaluate(value_lhs, value_rhs);

			if(converter != null)
			{
				value1 = converter.Evaluate(value1);
			}

			assignable.SetValue(value1, env);
		}
	}
}

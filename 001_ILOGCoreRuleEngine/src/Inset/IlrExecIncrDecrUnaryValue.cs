/*
 * Applies an increment or decrement operator to an assignable value: it reads the current value,
 * computes the new one through the operator and writes it back. The node works both as an
 * expression and as a one-slot statement.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecIncrDecrUnaryValue : IlrComputingValue, IlrExecStatement
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool preprocessing;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecAssignable value_ren;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrUnaryOperator operat;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecIncrDecrUnaryValue(IlrExecAssignable value_ren, IlrUnaryOperator operat)
		{
			this.value_ren = value_ren;
			this.operat = operat;
			int kind = operat.GetKind();
			// Operator kinds 14 and 15 make the expression yield the updated value; every other
			// kind yields the value held before the update.
			preprocessing = (kind == 14) || (kind == 15);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object GetValue(IlrMatchContext env)
		{
			object old = value_ren.GetValue(env);
			// E.g. with 5 stored and an operator that adds one, 6 is written back and the
			// expression yields 6 or 5 depending on preprocessing.
			object new_ = operat.Evaluate(old);
			// The write goes through IlrExecAssignable.SetValue, so a field target notifies
			// listeners and routes failures as IlrExecFieldValue does.
			value_ren.SetValue(new_, env);
			return preprocessing ? new_ : old;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetStatementCount()
		{
			return 1;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Execute(IlrMatchContext env)
		{
			env.NextAction("IncrDecr operator");
			GetValue(env);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object Explore(IlrExecValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
	}
}

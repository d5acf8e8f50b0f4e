/*
 * Calls a one-argument function through the dedicated ExecuteFunction1Arg entry, without building
 * an argument array, either as an expression value or as a one-slot statement.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Data;
namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecFunctionValue1Arg : IlrComputingValue, IlrExecStatement
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecFunctionId id;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecValue argument;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecFunctionValue1Arg(IlrExecFunctionId id_0, IlrExecValue arg)
		{
			id = id_0;
			argument = arg;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object GetValue(IlrMatchContext env)
		{
			// The argument is evaluated before the call; it is dereferenced directly, so unlike
			// IlrExecNaryValue a null argument node is not allowed.
			object value_ = argument.GetValue(env);
			return env.executer.ExecuteFunction1Arg(env, id.index, id.functionId, value_);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetStatementCount()
		{
			return 1;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Execute(IlrMatchContext env)
		{
			env.NextAction("FunctionCall");
			GetValue(env);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object Explore(IlrExecValueExplorer explorer)
		{
			// Exploration stops at this node and yields null.
			return null;
		}
	}
}

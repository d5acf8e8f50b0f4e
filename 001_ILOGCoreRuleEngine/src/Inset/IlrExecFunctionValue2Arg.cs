/*
 * Calls a two-argument function through the dedicated ExecuteFunction2Arg entry, without building
 * an argument array, either as an expression value or as a one-slot statement whose result is
 * discarded.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Data;
namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecFunctionValue2Arg : IlrComputingValue, IlrExecStatement
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecFunctionId id;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecValue argument1;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecValue argument2;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecFunctionValue2Arg(IlrExecFunctionId id_0, IlrExecValue arg1, IlrExecValue arg2)
		{
			id = id_0;
			argument1 = arg1;
			argument2 = arg2;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object GetValue(IlrMatchContext env)
		{
			// Arguments are evaluated first then second, so side effects of argument1 happen
			// before argument2 is read; neither node may be null, since both are dereferenced
			// directly.
			object value1 = argument1.GetValue(env);
			object value2 = argument2.GetValue(env);
			return env.executer.ExecuteFunction2Arg(env, id.index, id.functionId, value1, value2);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetStatementCount()
		{
			return 1;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Execute(IlrMatchContext env)
		{
			// All of the call nodes announce this same action name.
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

/*
 * Calls a function with no arguments through env.executer.ExecuteFunction0Arg, either as an
 * expression value or, through Execute, as a one-slot statement whose result is discarded.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Data;
namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecFunctionValue0Arg : IlrComputingValue, IlrExecStatement
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecFunctionId id;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecFunctionValue0Arg(IlrExecFunctionId id_0)
		{
			id = id_0;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object GetValue(IlrMatchContext env)
		{
			return env.executer.ExecuteFunction0Arg(env, id.index, id.functionId);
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
			// Unlike the n-ary call, this node is not handed to the explorer; callers get null.
			return null;
		}
	}
}

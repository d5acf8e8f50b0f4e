/*
 * Calls a function with any number of arguments, either as an expression value or as a one-slot
 * statement. ComputeArguments evaluates the arguments left to right, passing null for null slots,
 * and the call goes through env.executer.ExecuteFunction with the id's index and name.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecFunctionValue : IlrExecNaryValue, IlrExecStatement
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecFunctionId id;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecFunctionValue(IlrExecFunctionId id_0, IlrExecValue[] args)
			: base(args)
		{
			id = id_0;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object GetValue(IlrMatchContext env)
		{
			object[] values = ComputeArguments(env);
			return env.executer.ExecuteFunction(env, id.index, id.functionId, values);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetStatementCount()
		{
			return 1;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Execute(IlrMatchContext env)
		{
			// As a statement the result of the call is discarded.
			env.NextAction("FunctionCall");
			GetValue(env);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object Explore(IlrExecValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
	}
}

/*
 * Declares two ways to call ruleset functions. IlrFunctionCaller runs them against an explicit
 * IlrMatchContext, identified by index and fid. IlrJittedFunctionCaller invokes them by index
 * alone, with no context parameter, and IlrRulesetFunctionJitterI.NewInstance builds one from a
 * RuleEngineBase.
 */
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine;

namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IlrFunctionCaller
	{
		/// <summary>
		/// The zero-, one- and two-argument overloads pass arguments directly, so those calls need
		/// no Object[]; ExecuteFunction covers any other count with an array.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExecuteFunction0Arg(IlrMatchContext env, System.Int32 index, String fid);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExecuteFunction1Arg(IlrMatchContext env, System.Int32 index, String fid, Object arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExecuteFunction2Arg(IlrMatchContext env, System.Int32 index, String fid, Object arg1, Object arg2);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExecuteFunction(IlrMatchContext env, System.Int32 index, String fid, Object[] args);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExecuteInterpretedFunction(IlrMatchContext env, ILOG.CoreRuleEngine.Engine.IlrFunction func, Object[] args);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExecuteTaskFunction(IlrMatchContext env, IlrExecFunction exec, Object[] args);
		/// <summary>
		/// Differs from the overload above only by the endOfLoop flag, which that form does not
		/// pass.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExecuteTaskFunction(IlrMatchContext env, IlrExecFunction exec, Object[] args, bool endOfLoop);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IlrJittedFunctionCaller
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object InvokeFunction0(System.Int32 index);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object InvokeFunction1(System.Int32 index, Object arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object InvokeFunction2(System.Int32 index, Object arg1, Object arg2);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object InvokeFunctionN(System.Int32 index, Object[] args);
	}
}

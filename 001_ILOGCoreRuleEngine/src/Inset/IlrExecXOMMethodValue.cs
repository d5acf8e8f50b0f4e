/*
 * Method-call node usable both as an expression and as a statement. It evaluates the target
 * object, builds the argument array with ComputeArguments, using the var-arg index and component
 * type, and calls the invoker. Run as a statement, it announces one step and discards the result.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;

using ILOG.J2CsMapping.Text;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine;

namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]public sealed class IlrExecXOMMethodValue : IlrExecNaryValue, IlrExecStatement
	{
		
		[EditorBrowsable(EditorBrowsableState.Never)]public IlrExecValue objectValue;
		
		[EditorBrowsable(EditorBrowsableState.Never)]public IlrClassDriver_Constants.Invoker invoker;
		[EditorBrowsable(EditorBrowsableState.Never)]internal int varArgIndex;
		[EditorBrowsable(EditorBrowsableState.Never)]internal Type varArgComponentType;
		
		/// <summary>
		/// Passes -1 and null as the var-arg index and component type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]public IlrExecXOMMethodValue(IlrExecValue obj0, IlrClassDriver_Constants.Invoker invoker_0, IlrExecValue[] arguments) : this(obj0, invoker_0, arguments, -1, null)
		{}
		
		[EditorBrowsable(EditorBrowsableState.Never)]public IlrExecXOMMethodValue(IlrExecValue obj0, IlrClassDriver_Constants.Invoker invoker_0, IlrExecValue[] arguments, int varArgIndex_1, Type varArgComponentType_2) : base(arguments)
		{
			this.objectValue = obj0;
			this.invoker = invoker_0;
			this.varArgIndex = varArgIndex_1;
			this.varArgComponentType = varArgComponentType_2;
		}
		
		/// <summary>
		/// The target is evaluated before the arguments. Unlike the field node, this method does
		/// not catch exceptions from the invoker.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]public override Object GetValue(IlrMatchContext env)
		{
			Object obj0 = this.objectValue.GetValue(env);
			Object[] arguments = this.ComputeArguments(this.varArgIndex, this.varArgComponentType, env);
			return this.invoker.Invoke(obj0, arguments);
		}
		
		/// <summary>
		/// One step, matching the single NextAction call in Execute.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]public int GetStatementCount()
		{
			return 1;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]public void Execute(IlrMatchContext env)
		{
			env.NextAction("MethodCall");
			this.GetValue(env);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]public override Object Explore(IlrExecValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
	}
}

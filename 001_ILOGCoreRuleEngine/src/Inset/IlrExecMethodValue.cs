/*
 * Invokes an instance method on the value of objectValue, passing varArgIndex and
 * varArgComponentType to ComputeArguments when building the arguments. GetValue checks the target
 * for null before computing any arguments. It then calls the method directly or, under
 * env.debugNotification, through the breakpoint utility class. Exceptions go to
 * env.context.HandleException and the result is null. Execute runs the call as one statement and
 * notifies the context before it.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Inset.Debug;
using ILOG.J2CsMapping.Reflect;

namespace ILOG.CoreRuleEngine.Inset
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class IlrExecMethodValue : IlrExecNaryValue, IlrExecStatement
	{
		// Final fields. Direct access mandatory for performance.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecValue objectValue;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public MethodInfo method;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int varArgIndex;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Type varArgComponentType;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecMethodValue(IlrExecValue obj0, MethodInfo method, IlrExecValue[] arguments) : this(obj0, method, arguments, -1, null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecMethodValue(IlrExecValue obj0, MethodInfo method, IlrExecValue[] arguments, int varArgIndex, Type varArgComponentType) : base(arguments)
		{
			this.objectValue = obj0;
			this.method = method;

			// Varargs handling.
			this.varArgIndex = varArgIndex;
			this.varArgComponentType = varArgComponentType;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object GetValue(IlrMatchContext env)
		{
			// objectValue itself must be set, since it is dereferenced without a check. A null
			// target value is never invoked.
			Object obj = objectValue.GetValue(env);
			if (obj == null)
			{
				// The message names the method. Arguments are not evaluated in this case, so their
				// side effects do not happen.
				String msg = "null object when invoking " + method;
				NullReferenceException exc = new NullReferenceException(msg);
				env.context.HandleException(exc, method, false);
				return null;
			}

			Object[] args = ComputeArguments(varArgIndex, varArgComponentType, env);
			try
			{
                if (env.debugNotification) return IlrEclipseBreakpointUtils.InvokeMethod(method, obj, args);
                else return Helper.Invoke(method, obj, args);
			}
			catch (MemberAccessException e)
			{
				// MemberAccessException and ArgumentException pass true to HandleException; any
				// other exception passes false.
				env.context.HandleException(e, method, true);
			}
			catch (ArgumentException e)
			{
				env.context.HandleException(e, method, true);
			}
			catch (Exception e)
			{
				env.context.HandleException(e, method, false);
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetStatementCount()
		{
			return 1;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Execute(IlrMatchContext env)
		{
			env.NextAction("MethodCall");
			// The call is announced with a null first argument before it runs, and the result of
			// GetValue is discarded.
			env.NotifyMethodCall(null, method);
			GetValue(env);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object Explore(IlrExecValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
	}
}

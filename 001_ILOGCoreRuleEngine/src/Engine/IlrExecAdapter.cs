/*
 * Exposes a RuleEngineBase context through IlrExecInterface, so execution code can reach its XOM
 * support, function caller, lookup-table invoker, working-memory operations and global and collect
 * slots. Every member except HandleException forwards directly to the context, its engine or its
 * ruleset. HandleException turns exceptions raised during invocation into the engine's runtime
 * exception types.
 */
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Inset;
using ILOG.CoreRuleEngine.Lut.Runtime;
using ILOG.Rules;
using System;
using System.ComponentModel;
using System.Reflection;
namespace ILOG.CoreRuleEngine.Engine
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal sealed class IlrExecAdapter : IlrExecInterface
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private RuleEngineBase context;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecAdapter(RuleEngineBase context_0)
		{
			this.context = context_0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetContext()
		{
			return this.context;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecXOMSupport GetExecSupport()
		{
			return this.context.execSupport;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFunctionCaller GetExecuter()
		{
			return this.context.executer;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrLutPool_Constants.Invoker GetLookupTableInvoker()
		{
			// Resolved through the context's current ruleset on each call, so the invoker follows
			// whichever ruleset the context holds at that moment.
			return this.context.GetRuleset().GetLookupTablePool().GetInvoker();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ComputeAssertedObject(IlrAssertContext ctx)
		{
			// Both assertion steps go to the engine, while Update and Retract go through the
			// context's internal methods.
			this.context.engine.ComputeAssertedObject(ctx);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void PerformAssert(IlrAssertContext ctx)
		{
			this.context.engine.PerformAssert(ctx);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Update(object obj0, bool refresh)
		{
			this.context.InternalUpdate(obj0, refresh);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Retract(object obj0)
		{
			this.context.InternalRetract(obj0);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void HandleException(Exception ex, MemberInfo member, bool system)
		{
			if (ex is TargetInvocationException)
			{
				Exception innerException = ((TargetInvocationException)ex).InnerException;
				if (innerException != null)
				{
					ex = innerException;
					if (ex is IlrRuntimeException)
					{
						throw (IlrRuntimeException)ex;
					}
				}
				else
				{
					throw innerException;
				}
			}
			if (system)
			{
				throw new IlrSystemRuntimeException(ex, member);
			}
			throw new UserRuntimeException(ex, member);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetInGlobalObject(int index, object value_ren)
		{
			// The in, out and local global slots and the collect values are all addressed by an
			// integer index and stored on the context.
			this.context.SetInGlobalObject(index, value_ren);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetOutGlobalObject(int index, object value_ren)
		{
			this.context.SetOutGlobalObject(index, value_ren);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetLocalGlobalObject(int index, object value_ren)
		{
			this.context.SetLocalGlobalObject(index, value_ren);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetInGlobalObject(int index)
		{
			return this.context.GetInGlobalObject(index);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetOutGlobalObject(int index)
		{
			return this.context.GetOutGlobalObject(index);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetLocalGlobalObject(int index)
		{
			return this.context.GetLocalGlobalObject(index);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetCollectValue(int index)
		{
			return this.context.GetCollectValue(index);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetCollectValue(int index, object value_ren)
		{
			this.context.SetCollectValue(index, value_ren);
		}
	}
}

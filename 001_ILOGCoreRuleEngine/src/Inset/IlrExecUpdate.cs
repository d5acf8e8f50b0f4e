/*
 * Statement that evaluates a target object, notifies the match context of the update, then asks
 * env.context to update it with the refresh flag.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;

using ILOG.J2CsMapping.Text;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine;

namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]public sealed class IlrExecUpdate : IlrExecStatement
	{
		
		[EditorBrowsable(EditorBrowsableState.Never)]internal IlrExecValue obj0;
		[EditorBrowsable(EditorBrowsableState.Never)]internal bool refresh;
		
		[EditorBrowsable(EditorBrowsableState.Never)]public IlrExecUpdate(IlrExecValue obj0, bool refresh_0)
		{
			this.obj0 = obj0;
			this.refresh = refresh_0;
		}
		
		/// <summary>
		/// Two, matching the two NextAction calls in Execute; enclosing blocks number statements
		/// with this count, so it must change together with those steps.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]public int GetStatementCount()
		{
			return 2;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]public void Execute(IlrMatchContext env)
		{
			// Each step is announced to env before it runs, and the object is evaluated and
			// notified before the context update.
			env.NextAction("UpdateObjectValue");
			Object target = this.obj0.GetValue(env);
			env.NotifyUpdateAction(target);
			env.NextAction("Update");
			env.context.Update(target, this.refresh);
		}
	}
}

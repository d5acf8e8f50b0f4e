/*
 * Statement that runs a block of statements on one object and then reports that object as updated.
 * Execute evaluates obj0 once, notifies the modification, runs the block, and calls
 * env.context.Update with the refresh flag. When stopNotify is set, env.debugger is cleared for
 * the block and the update, and is restored afterwards.
 */
using System;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecModify : IlrExecStatementBlock
	{
		// (Almost) Final fields. Direct access mandatory for performance.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecValue obj0;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool refresh;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool stopNotify;
	
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecModify(IlrExecValue obj0, bool refresh, IlrExecStatement[] statements) : base(statements)
		{
			this.stopNotify = false;

			this.obj0 = obj0;
			this.refresh = refresh;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetStatementCount()
		{
			// With stopNotify set, the whole modify counts as one statement; otherwise it counts
			// two more than the block, so a block count of 3 gives 5.
			return stopNotify ? 1 : base.GetStatementCount() + 2;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public override void Execute(IlrMatchContext env)
		{
			IlrExecNotifier backupDbg = env.debugger;

			env.NextAction("ModifyObjectValue");
			Object obj = obj0.GetValue(env);
			env.NotifyModifyAction(obj);

			if (stopNotify)
			{
				env.debugger = null;
			}

			base.Execute(env);

			env.NextAction("Modify");
			env.context.Update(obj, refresh);

			if (stopNotify)
			{
				env.debugger = backupDbg;
			}
		}
	}
}

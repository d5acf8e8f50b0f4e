/*
 * Runs an if/else statement in the flat action-index scheme: one slot for the test, then the
 * then-branch statements, then the optional else statements. Whichever branch runs, Execute
 * resumes at the index just past the whole construct.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Data;
namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecIfElse : IlrExecStatementBlock
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecTest test;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int statementCount;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecStatementBlock elseBlock;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecIfElse(IlrExecTest test_0, IlrExecStatement[] statements, IlrExecStatement[] elseBlock_1)
			: base(statements)
		{
			test = test_0;
			if (elseBlock_1 != null)
			{
				elseBlock = new IlrExecStatementBlock(elseBlock_1);
			}
			// Computed once, after elseBlock is set, and used by Execute to jump past both
			// branches.
			statementCount = GetStatementCount();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override int GetStatementCount()
		{
			int count = 1 + base.GetStatementCount();
			if (elseBlock != null)
			{
				count += elseBlock.GetStatementCount();
			}
			return count;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool CallTest(IlrMatchContext env)
		{
			env.NextAction("TestEvaluation");
			bool ok = test.Evaluate(env);
			if (!ok)
			{
				// On a false test the index moves past the then-branch, so the else block, if any,
				// starts at its own positions.
				env.actionKey.index += base.GetStatementCount();
			}
			return ok;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Execute(IlrMatchContext env)
		{
			int action_index = env.actionKey.index;
			if (CallTest(env))
			{
				base.Execute(env);
			}
			else
			{
				if (elseBlock != null)
				{
					elseBlock.Execute(env);
				}
			}
			// go to the end of the if/else statement
			env.actionKey.index = action_index + statementCount;
		}
	}
}

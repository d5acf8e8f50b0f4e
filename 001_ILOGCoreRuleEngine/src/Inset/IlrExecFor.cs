/*
 * Runs a for loop inside the action interpreter, which tracks position in env.actionKey as a flat
 * statement index plus a nesting level. The init block, the optional test, the body (the inherited
 * statements) and the step block take consecutive index ranges, so each NextAction call can name
 * the current part. Each pass restores the test's index before evaluating it, and after the loop
 * the index jumps past the whole construct.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Data;
namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecFor : IlrExecStatementBlock
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecTest test;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int statementCount;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecStatementBlock initBlock;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecStatementBlock stepBlock;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecFor(IlrExecStatement[] initBlock_0, IlrExecTest test_1, IlrExecStatement[] stepBlock_2, IlrExecStatement[] statements)
			: base(statements)
		{
			test = test_1;
			this.initBlock = new IlrExecStatementBlock(initBlock_0);
			this.stepBlock = new IlrExecStatementBlock(stepBlock_2);
			// Cached for Execute's final jump; computed after initBlock and stepBlock are assigned
			// because GetStatementCount reads both.
			statementCount = GetStatementCount();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override int GetStatementCount()
		{
			// One slot for the test; e.g. 1 init, 1 step and 3 body statements each counting 1
			// gives 1+1+1+3 = 6.
			int count = 1;
			// init and step computing
			count += initBlock.GetStatementCount();
			count += stepBlock.GetStatementCount();
			// statements contained into the body
			count += base.GetStatementCount();
			return count;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool CallTest(IlrMatchContext env, int index)
		{
			if (test != null)
			{
				// The body and step have moved actionKey.index forward, so the test's index is
				// restored before each evaluation.
				env.actionKey.index = index;
				env.NextAction("TestEvaluation");
				return test.Evaluate(env);
			}
			else
			{
				return true;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Execute(IlrMatchContext env)
		{
			int action_index = env.actionKey.index;
			IlrActionKey key = env.actionKey;
			// The loop's parts run one level deeper; the level is restored after the loop.
			int level = ++key.level;
			// evaluation of the initiale instruction
			initBlock.Execute(env, action_index, level);
			// the index of the test
			int test_index = env.actionKey.index;
			// The test takes a slot only when present. E.g. if the init block leaves the index at
			// 12, the test is at 12, the body starts at 13 and, with a 3-statement body, the step
			// starts at 16.
			int block_index = (test != null) ? test_index + 1 : test_index;
			// the index of the instruction step
			int step_index = block_index + base.GetStatementCount();
			while (CallTest(env, test_index))
			{
				// main instructions
				Execute(env, block_index, level);
				// exit if the control status is
				//	BREAK or RETURN
				int ctrlStatus = env.controlStatus;
				// Status 1 leaves the loop with the status unchanged; any other status is reset to
				// 4 first, and status 2 still ends the loop.
				if (ctrlStatus == 1)
				{
					break;
				}
				env.controlStatus = 4;
				if (ctrlStatus == 2)
				{
					break;
				}
				// step instructions
				stepBlock.Execute(env, step_index, level);
			}
			// go to the end of the for statement
			env.actionKey.index = action_index + statementCount;
			env.actionKey.level = level - 1;
		}
	}
}

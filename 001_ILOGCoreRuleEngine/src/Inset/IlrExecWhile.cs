/*
 * While-loop statement: before each pass it resets actionKey.index to the loop's start and
 * evaluates the test, then runs the body as a statement block.
 */
using System.Runtime.CompilerServices;
using System.ComponentModel;

using ILOG.J2CsMapping.Text;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine;

namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]public sealed class IlrExecWhile : IlrExecStatementBlock 
	{
		
		[EditorBrowsable(EditorBrowsableState.Never)]internal IlrExecTest test;
		/// <summary>
		/// Cached in the constructor: body count plus one slot for the test.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]internal int statementCount;
		
		[EditorBrowsable(EditorBrowsableState.Never)]public IlrExecWhile(IlrExecTest test_0, IlrExecStatement[] statements) : base(statements)
		{
			this.test = test_0;
			this.statementCount = this.GetStatementCount();
		}
		
		/// <summary>
		/// The extra one is the test-evaluation step announced in CallTest.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]public override int GetStatementCount()
		{
			return base.GetStatementCount() + 1;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]private bool CallTest(IlrMatchContext env, int index)
		{
			env.actionKey.index = index;
			env.NextAction("TestEvaluation");
			bool result = this.test.Evaluate(env);
			return result;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]public override void Execute(IlrMatchContext env)
		{
			int offset = env.actionKey.index;
			int level = env.actionKey.level;
			while (this.CallTest(env, offset))
			{
				base.Execute(env);
				// Status 1 ends the loop and is left as it is. Any other status is reset to 4
				// after the body, and status 2 also ends the loop.
				int controlStatus = env.controlStatus;
				if (controlStatus == 1)
				{
					break;
				}
				env.controlStatus = 4;
				if (controlStatus == 2)
				{
					break;
				}
			}
			// However the loop ends, the index moves past the whole loop and the level returns to
			// its entry value.
			env.actionKey.index = offset + this.statementCount;
			env.actionKey.level = level;
		}
	}
}

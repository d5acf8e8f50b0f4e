/*
 * Disjunction of tests evaluated left to right that stops at the first true result. For [false,
 * true, t3] the third test is never evaluated, and an empty array yields false.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecOrTest : IlrExecNaryTest
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecOrTest(IlrExecTest[] tests) : base(tests)
		{
 		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object Explore(IlrExecTestExplorer explorer)
		{
      return explorer.ExploreTest(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool Evaluate(IlrMatchContext env)
		{
			int l = tests.Length;
			for (int i = 0; i < l; i++)
			{
				if (tests[i].Evaluate(env))
				{
					return true;
				}
			}
			return false;
		}
	}
}

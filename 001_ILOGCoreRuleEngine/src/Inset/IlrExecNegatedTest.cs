/*
 * Test that inverts the wrapped test. Evaluate returns true exactly when test.Evaluate returns
 * false, and any exception from the inner test passes through unchanged.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;
namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecNegatedTest : IlrExecTest
	{
		// Final field. Direct access mandatory for performance.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecTest test;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecNegatedTest(IlrExecTest test)
		{
			this.test = test;
 		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object Explore(IlrExecTestExplorer explorer)
		{
      return explorer.ExploreTest(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool Evaluate(IlrMatchContext env)
		{
			return !test.Evaluate(env);
		}
	}
}

namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <exclude />
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrNegatedTest : IlrRtTest
	{
		/// <summary>
		/// The test whose result is negated.
		/// </summary>
		public IlrRtTest test;
		public IlrNegatedTest(IlrRtTest test)
		{
			this.test = test;
		}
		public override bool IsEquivalentTo(IlrRtTest arg, int level)
		{
			if (!(arg is IlrNegatedTest))
			{
				return false;
			}
			// Two negated tests are equivalent only when the tests they negate are equivalent at
			// the same level.
			return test.IsEquivalentTo(((IlrNegatedTest)arg).test, level);
		}
		public override object ExploreTest(IlrTestExplorer explorer)
		{
			return explorer.ExploreTest(this);
		}
	}
}

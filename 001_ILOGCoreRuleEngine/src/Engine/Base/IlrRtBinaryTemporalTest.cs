namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <exclude />
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrRtBinaryTemporalTest : IlrRtTest
	{
		/// <summary>
		/// The events are compared in order, so swapping first and second gives a test that is not
		/// equivalent.
		/// </summary>
		public IlrRtValue firstEvent;
		public IlrRtValue secondEvent;
		public IlrRtValue lowerBound;
		public IlrRtValue upperBound;
		/// <summary>
		/// True for a "before" test, false for an "after" test.
		/// </summary>
		public bool before;
		public IlrRtBinaryTemporalTest(IlrRtValue firstEvent, IlrRtValue secondEvent, IlrRtValue lowerBound, IlrRtValue upperBound, bool before)
		{
			this.firstEvent = firstEvent;
			this.secondEvent = secondEvent;
			this.lowerBound = lowerBound;
			this.upperBound = upperBound;
			this.before = before;
		}
		/// <summary>
		/// The rule-language keyword of the test: "before" or "after".
		/// </summary>
		public static string TestName(bool before)
		{
			return before ? "before" : "after";
		}
		public string TestName()
		{
			return TestName(before);
		}
		public override bool IsEquivalentTo(IlrRtTest arg, int level)
		{
			if (!(arg is IlrRtBinaryTemporalTest))
			{
				return false;
			}
			IlrRtBinaryTemporalTest t = (IlrRtBinaryTemporalTest)arg;
			// Equivalence needs the same direction and all four values equivalent. Each check is
			// made from the argument's side, so t's value is compared against this test's value.
			return before == t.before && t.firstEvent.IsEquivalentTo(firstEvent, level) && t.secondEvent.IsEquivalentTo(secondEvent, level) && t.lowerBound.IsEquivalentTo(lowerBound, level) && t.upperBound.IsEquivalentTo(upperBound, level);
		}
		public override object ExploreTest(IlrTestExplorer explorer)
		{
			return explorer.ExploreTest(this);
		}
	}
}

namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <exclude />
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrOrTest : IlrRtNaryTest
	{
		/// <summary>
		/// Holds whatever SetExtendedValue stored; nothing in this class reads it.
		/// </summary>
		internal IlrRtExtendedValue extendedValue;
		public IlrOrTest(IlrRtTest[] tests) : base(tests)
		{
		}
		public void SetExtendedValue(IlrRtExtendedValue extvalue)
		{
			extendedValue = extvalue;
		}
		/// <summary>
		/// Double dispatch: the explorer picks its overload for an or-test.
		/// </summary>
		public override object ExploreTest(IlrTestExplorer explorer)
		{
			return explorer.ExploreTest(this);
		}
	}
}

/*
 * Groups several run-time tests as one n-ary test node that can carry an extended value and hands
 * itself to a test explorer.
 */
namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <exclude />
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrAndTest : IlrRtNaryTest
	{
		internal IlrRtExtendedValue extendedValue;
		public IlrAndTest(IlrRtTest[] tests) : base(tests)
		{
		}
		public void SetExtendedValue(IlrRtExtendedValue extvalue)
		{
			extendedValue = extvalue;
		}
		/// <summary>
		/// The explorer's overload for this exact type decides what is returned.
		/// </summary>
		public override object ExploreTest(IlrTestExplorer explorer)
		{
			return explorer.ExploreTest(this);
		}
	}
}

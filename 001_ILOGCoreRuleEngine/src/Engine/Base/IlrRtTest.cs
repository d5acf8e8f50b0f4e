using ILOG.CoreRuleEngine.Data;

namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <exclude />
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[System.Serializable]
	public abstract class IlrRtTest : IlrRtSourceElement
	{
		/// <summary>
		/// Source location of the test, null until SetSourceZone is called.
		/// </summary>
		internal IlrSourceZone sourceZone;
		/// <summary>
		/// Tells whether arg tests the same thing as this test, so that one node can serve both.
		/// </summary>
		public abstract bool IsEquivalentTo(IlrRtTest arg, int level);
		/// <summary>
		/// Double dispatch: each concrete test calls back the explorer overload for its own type.
		/// </summary>
		public abstract object ExploreTest(IlrTestExplorer explorer);
		/// <summary>
		/// The conditions whose objects the test reads, in condition order.
		/// </summary>
		public IlrRtCondition[] GetOrderedConditions()
		{
			IlrRtConditionCollector collector = new IlrRtConditionCollector();
			collector.CollectTest(this);
			return collector.GetOrderedConditions();
		}
		public virtual IlrSourceZone GetSourceZone()
		{
			return sourceZone;
		}
		public virtual void SetSourceZone(IlrSourceZone zone)
		{
			sourceZone = zone;
		}
	}
}

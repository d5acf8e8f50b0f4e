/*
 * Extends a class condition with a collector value and with tests and bindings applied to
 * collected objects. Each added test or binding always goes into the full list. If it is flagged
 * as coming from the condition itself, it also goes into the matching initial list. As long as the
 * lists are filled only through these methods, each initial list stays a subset of its full list,
 * in the same order.
 */
using ILOG.CoreRuleEngine.Factory;
using ILOG.Rules;
using System.Collections;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <exclude />
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrCollectClassCondition : IlrRtClassCondition
	{
		public IlrRtValue collector;
		public ArrayList initialCollectTests;
		public ArrayList initialCollectBindings;
		public ArrayList collectTests;
		public ArrayList collectBindings;
		public IlrRtObjectValue collectorCurrentObject;
        public IlrCollectClassCondition(RuleBase rule, IlrReflectClass clazz, int index) : base(rule, clazz, index)
		{
			collectBindings = new ArrayList(5);
			collectTests = new ArrayList(5);
			initialCollectBindings = new ArrayList(3);
			initialCollectTests = new ArrayList(3);
		}
		public void SetCollector(IlrRtValue collector_0)
		{
			collector = collector_0;
		}
		/// <summary>
		/// A test added with fromItSelf true is stored twice, once in each list; AddCollectBinding
		/// follows the same rule for bindings.
		/// </summary>
		public void AddCollectTest(IlrRtTest test, bool fromItSelf)
		{
			Collections.Add(collectTests, test);
			if (fromItSelf)
			{
				Collections.Add(initialCollectTests, test);
			}
		}
		public void AddCollectBinding(IlrVariableBinding binding, bool fromItSelf)
		{
			Collections.Add(collectBindings, binding);
			if (fromItSelf)
			{
				Collections.Add(initialCollectBindings, binding);
			}
		}
		public override object ExploreCondition(IlrConditionExplorer explorer)
		{
			return explorer.ExploreCondition(this);
		}
	}
}

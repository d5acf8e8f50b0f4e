/*
 * Represents a collect condition in the join network by holding the collector value, the collect
 * tests and a mask computed from those tests. It checks whether another collect condition is
 * equivalent at its own level, reports whether either part depends on the context, and compiles
 * both parts for IlrCollectBetaMem, which copies testMask and uses the compiled forms.
 */
using System;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Inset;
namespace ILOG.CoreRuleEngine.Engine
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal class IlrCollectBetaNode : IlrBetaNode
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrRtValue collector;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal System.Collections.ArrayList collectTests;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal int testMask;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrCollectBetaNode(IlrNetwork network, IlrJoinNode joinNode, IlrRtValue collector_0, System.Collections.ArrayList collectTests_1)
			: base(network, joinNode, 3)
		{
			collector = collector_0;
			collectTests = collectTests_1;
			// Computed once here, because collectTests is assigned only by the constructor.
			testMask = ComputeTestMask();
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private int ComputeTestMask()
		{
			// The tests are passed through a condition collector, and the mask that collector
			// builds is returned.
			IlrRtConditionCollector ilrRtConditionCollector = new IlrRtConditionCollector();
			ilrRtConditionCollector.CollectTests(collectTests);
			return ilrRtConditionCollector.GetMask();
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal bool HasSameCollector(IlrRtValue value_ren)
		{
			// Unlike the alpha collect node, equivalence here is checked at this node's level.
			return collector.IsEquivalentTo(value_ren, level);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal bool HasSameCollectTests(System.Collections.ArrayList tests)
		{
			int count = collectTests.Count;
			if (count != tests.Count)
			{
				return false;
			}
			if (count == 0)
			{
				return true;
			}
			// Each stored test may match only one incoming test, so matched slots are nulled.
			// Order is ignored: stored [A, B] matches given [B, A], while given [A, A] fails when
			// B differs from A.
			IlrRtTest[] array = new IlrRtTest[count];
			for (int i = 0; i < count; i++)
			{
				array[i] = ((IlrRtTest)collectTests[i]);
			}
			// The local copies the field so that the loop compares at this node's level.
			int level = this.level;
			for (int i = 0; i < count; i++)
			{
				IlrRtTest other = (IlrRtTest)tests[i];
				bool found = false;
				for (int j = 0; j < count; j++)
				{
					if (array[j] != null)
					{
						if (array[j].IsEquivalentTo(other, level))
						{
							array[j] = null;
							found = true;
							break;
						}
					}
				}
				if (found == false)
				{
					return false;
				}
			}
			return true;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override bool GetContextLocalDependency()
		{
			// Both the collector value and the collect tests are examined.
			IlrRtContextValueExplorer ilrRtContextValueExplorer = new IlrRtContextValueExplorer();
			return ilrRtContextValueExplorer.DependsOnContext(collector)
					|| ilrRtContextValueExplorer.DependsOnContext(collectTests);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrExecValue MakeExecutableCollector(IlrExecCompiler compiler)
		{
			// Both the collector and the tests are compiled at this node's level.
			return compiler.MakeConditionValue(collector, level);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrExecTest[] MakeExecutableTests(IlrExecCompiler compiler)
		{
			return compiler.MakeConditionTests(collectTests, level);
		}
	}
}

/*
 * Represents a collect condition at the discrimination level by holding a collector value and an
 * untyped list of collect tests. It can check whether another collector value or test list is
 * equivalent to its own. It compiles both parts into executable form through an IlrExecCompiler at
 * the node's level.
 */
using System;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Inset;
namespace ILOG.CoreRuleEngine.Engine
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal class IlrCollectAlphaNode : IlrAlphaNode
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrRtValue collector;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal System.Collections.ArrayList collectTests;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrCollectAlphaNode(IlrNetwork network, IlrDiscNode discNode, IlrRtValue collector_0, System.Collections.ArrayList collectTests_1)
			: base(network, discNode, 3)
		{
			collector = collector_0;
			collectTests = collectTests_1;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal bool HasSameCollector(IlrRtValue value_ren)
		{
			// Equivalence is checked here at level 0, not at the node's level field.
			return collector.IsEquivalentTo(value_ren, 0);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal bool HasSameCollectTests(System.Collections.ArrayList tests)
		{
			// The match ignores order and pairs tests one to one: stored [A, B] matches given [B,
			// A], but given [A, A] fails when B is not equivalent to A.
			int count = collectTests.Count;
			if (count != tests.Count)
			{
				return false;
			}
			if (count == 0)
			{
				return true;
			}
			// A working copy is used because each matched slot is nulled so that no stored test
			// can satisfy two incoming tests.
			IlrRtTest[] array = new IlrRtTest[count];
			for (int i = 0; i < count; i++)
			{
				array[i] = ((IlrRtTest)collectTests[i]);
			}
			// The equivalence level used in this comparison is fixed at 0.
			int level = 0;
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
		internal IlrExecValue MakeExecutableCollector(IlrExecCompiler compiler)
		{
			// Both compilation calls use the inherited level field.
			return compiler.MakeConditionValue(collector, level);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrExecTest[] MakeExecutableTests(IlrExecCompiler compiler)
		{
			return compiler.MakeConditionTests(collectTests, level);
		}
	}
}

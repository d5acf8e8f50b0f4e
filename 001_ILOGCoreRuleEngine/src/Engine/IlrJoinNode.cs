/*
 * Connects one left input and one right input of the network and keeps the join tests that must
 * hold between them. The constructor sets its depth one past the left input and registers the node
 * with both inputs. It then derives two bit masks, one from the join tests and one from which
 * levels of the chain match event classes. Beta nodes attach to the join node, and when the last
 * one leaves, the node unlinks itself from the network and from both inputs. Context dependency
 * and the default tester are built lazily, on first request, and then reused.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.CoreRuleEngine.Inset;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine
{
	/// <summary>This class defines a JoinNode of Rete.</summary>
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrJoinNode
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrNetwork network;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrLeftNode left;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrRightNode right;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList betaNodes = new ArrayList(3);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int level;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int testMask;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int eventMask;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal object contextDependency;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList joins;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrHashingNetwork.JoinInfo hasherInfo;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecTest[] execTests;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrJoinTester tester;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrEventCollector.JoinNodeInfo collectorInfo;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrJoinNode(IlrNetwork network_0, IlrLeftNode left_1, IlrRightNode right_2, ArrayList joins_3)
		{
			network = network_0;
			left = left_1;
			right = right_2;
			// The depth is one more than the left input's. It is used as the bit position in the
			// event mask and as the level passed to test equivalence and to test compilation.
			level = left_1.level + 1;
			joins = joins_3;
			// Registration happens before the masks are computed, and both masks read the fields
			// set above, so those assignments must come first.
			left_1.AddJoinNode(this);
			right_2.AddJoinNode(this);
			// Both masks are computed once, so later edits to joins are not reflected in them.
			testMask = ComputeTestMask();
			eventMask = ComputeEventMask();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool GetContextDependency(bool subBetaMemIncluded)
		{
			// A null value means the dependency has not been computed yet. The first call caches
			// the result, so the subBetaMemIncluded argument only matters on that first call.
			if (contextDependency == null)
			{
				bool flag = left.GetContextDependency() || right.GetContextDependency();
				// Join tests and hasher keys are inspected only when neither input already depends
				// on the context and hashing info has been set.
				if (!flag && IsHasherNode())
				{
					IlrRtContextValueExplorer ilrRtContextValueExplorer = new IlrRtContextValueExplorer();
					flag = ilrRtContextValueExplorer.DependsOnContext(joins);
					IlrRtValue[] array = hasherInfo.keyLeftValues;
					if (!flag && array != null)
					{
						for (int i = 0; i < array.Length; i++)
						{
							if (ilrRtContextValueExplorer.DependsOnContext(array[i]))
							{
								flag = true;
								break;
							}
						}
					}
				}
				// Local dependencies of attached beta nodes count only when the caller asks for
				// them.
				if (!flag && subBetaMemIncluded)
				{
					for (int j = 0; j < betaNodes.Count; j++)
					{
						if (((IlrBetaNode)betaNodes[j]).GetContextLocalDependency())
						{
							flag = true;
							break;
						}
					}
				}
				contextDependency = flag;
			}
			return (bool)contextDependency;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetHasherInfo(IlrRtValue[] keyLeftValues, int leftRightTestKind, IlrRtHasher hasher)
		{
			hasherInfo = new IlrHashingNetwork.JoinInfo(keyLeftValues, leftRightTestKind, hasher);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool IsHasherNode()
		{
			return hasherInfo != null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private int ComputeTestMask()
		{
			IlrRtConditionCollector ilrRtConditionCollector = new IlrRtConditionCollector();
			ilrRtConditionCollector.CollectTests(joins);
			return ilrRtConditionCollector.GetMask();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private int ComputeEventMask()
		{
			int num = left.GetEventMask();
			// For example, a left mask of 1 at level 2 with an event class on the right gives 1 |
			// 4 = 5.
			if (right.discNode.classNode.isEventNode)
			{
				num |= 1 << level;
			}
			return num;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void AddBetaNode(IlrBetaNode betaNode)
		{
			Collections.Add(betaNodes, betaNode);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void RemoveNode(IlrBetaNode betaNode)
		{
			Collections.Remove(betaNodes, betaNode);
			// When the last beta node leaves, the join node drops out of the network's join list
			// and detaches from both inputs, so it can no longer be shared.
			if (betaNodes.Count == 0)
			{
				Collections.Remove(network.joinNodes, this);
				left.RemoveNode(this);
				right.RemoveNode(this);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool HasSameTests(ArrayList joins_0)
		{
			// Matching works on a multiset: each test of this node can pair with at most one
			// incoming test. A paired test is nulled in the local copy, so two identical incoming
			// tests need two equivalent tests here. Equivalence is judged at this node's level.
			int count = joins.Count;
			if (count != joins_0.Count)
			{
				return false;
			}
			// Two empty test lists always match.
			if (count == 0)
			{
				return true;
			}
			IlrRtTest[] array = new IlrRtTest[count];
			for (int i = 0; i < count; i++)
			{
				array[i] = (IlrRtTest)joins[i];
			}
			int level_0 = level;
			for (int j = 0; j < count; j++)
			{
				IlrRtTest ilrRtTest = (IlrRtTest)joins_0[j];
				bool flag = false;
				for (int k = 0; k < count; k++)
				{
					if (array[k] != null && array[k].IsEquivalentTo(ilrRtTest, level_0))
					{
						array[k] = null;
						flag = true;
						break;
					}
				}
				if (!flag)
				{
					return false;
				}
			}
			return true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void MakeExecutableTests(IlrExecCompiler compiler)
		{
			execTests = compiler.MakeConditionTests(joins, level);
		}

		/// <summary>
		/// The lock on the instance makes check-then-create atomic, so concurrent callers build one
		/// tester. Compiled tests are reused if they already exist.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void MakeDefaultTester(IlrExecCompiler compiler)
		{
			if (tester != null)
			{
				return;
			}
			if (execTests == null)
			{
				MakeExecutableTests(compiler);
			}
			tester = new IlrDefaultTester(execTests);
		}
	}
}

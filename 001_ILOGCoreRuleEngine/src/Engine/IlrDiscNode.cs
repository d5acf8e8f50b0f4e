/*
 * A discrimination node belongs to a class node and holds a list of tests. Under it hang child
 * disc nodes, alpha nodes and at most one right node. A child made by CreateDiscNode carries a
 * hasher and key values, and when the network allows sharing it is reused for the same hasher and
 * equivalent keys. Alpha nodes are reused by kind, or by collector and collect tests. Removing the
 * last sub node detaches this node from its father disc node or its class node, so empty branches
 * are pruned upward.
 */
using System;
using System.Collections;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Inset;
using ILOG.CoreRuleEngine.Engine.Base;

namespace ILOG.CoreRuleEngine.Engine
{
	using EditorBrowsable = System.ComponentModel.EditorBrowsableAttribute;
	using EditorBrowsableState = System.ComponentModel.EditorBrowsableState;

	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrDiscNode
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrClassNode classNode;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrDiscNode fatherDiscNode;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList childDiscNodes;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrEnumNode enumNode;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList alphaNodes;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrRightNode rightNode;

		/// <summary>
		/// Boxed bool cached by GetContextDependency; null means not yet computed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal object contextDependency;

		/// <summary>
		/// Holds IlrRtTest items, cast as such by HasSameTests.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList tests;

		/// <summary>
		/// Set only by the hasher constructor; IsHasherNode tests it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrHashingNetwork.DiscInfo hasherInfo;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrJoinTester tester;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrDiscNode(IlrClassNode classNode_0, ArrayList tests_1)
		{
			this.alphaNodes = new ArrayList(2);
			this.childDiscNodes = new ArrayList(2);
			this.classNode = classNode_0;
			this.tests = tests_1;
		}

		/// <summary>
		/// A hasher child gets its father's class node and starts with an empty test list.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrDiscNode(IlrDiscNode fatherDiscNode_0, IlrRtHasher hasher, IlrRtValue[] keyRightValues)
		: this(fatherDiscNode_0.classNode, new ArrayList())
		{
			this.fatherDiscNode = fatherDiscNode_0;
			this.hasherInfo = new IlrHashingNetwork.DiscInfo(keyRightValues, hasher);
		}

		/// <summary>
		/// The result is computed once: true if the tests depend on context, else whatever the enum
		/// node reports; nothing here clears the cache afterwards.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool GetContextDependency()
		{
			if (this.contextDependency == null)
			{
                IlrRtContextValueExplorer ilrRtContextValueExplorer = new IlrRtContextValueExplorer();
				bool dependent = ilrRtContextValueExplorer.DependsOnContext(this.tests);
				if (!dependent && this.enumNode != null)
				{
					dependent = this.enumNode.GetContextDependency();
				}
				this.contextDependency = dependent;
			}
			return (bool)this.contextDependency;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool HasChildDiscNode()
		{
			return this.childDiscNodes.Count != 0;
		}

		/// <summary>
		/// Compares the two test lists regardless of order: counts must match and each given test
		/// must match a distinct own test. Example: own {a,b}, given {b,a} is true; given {a,a} is
		/// false, since the second a finds slot 0 already taken and b not equivalent.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool HasSameTests(ArrayList tests_0)
		{
			int num = this.tests.Count;
			if (num != tests_0.Count)
			{
				return false;
			}
			if (num == 0)
			{
				return true;
			}
            // The tests are copied because matched slots are set to null, so one own test cannot
            // match two given ones.
            IlrRtTest[] ownTests = new IlrRtTest[num];
			int num2;
			for (num2 = 0; num2 < num; num2++)
			{
                ownTests[num2] = (IlrRtTest)this.tests[num2];
			}
			int num3 = 0;
			for (int i = 0; i < num; i++)
			{
                IlrRtTest test = (IlrRtTest)tests_0[i];
				bool found = false;
				for (int j = 0; j < num; j++)
				{
					if (ownTests[j] != null && ownTests[j].IsEquivalentTo(test, num3))
					{
                        ownTests[j] = null;
						found = true;
						break;
					}
				}
				if (!found)
				{
					return false;
				}
			}
			return true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool HasNoSubNode()
		{
			return this.alphaNodes.Count == 0 && this.childDiscNodes.Count == 0 && this.rightNode == null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool HasDiscNodeFather()
		{
			return this.fatherDiscNode != null;
		}

		/// <summary>
		/// An empty node removes itself from its father, which can cascade further up the tree.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void RemoveNode(IlrAlphaNode alphaNode)
		{
			Collections.Remove((IList) this.alphaNodes, alphaNode);
			if (this.HasNoSubNode())
			{
				if (this.HasDiscNodeFather())
				{
					this.fatherDiscNode.RemoveNode(this);
				}
				else
				{
					this.classNode.RemoveNode(this);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void RemoveNode(IlrDiscNode discNode)
		{
			Collections.Remove((IList) this.childDiscNodes, discNode);
			if (this.HasNoSubNode())
			{
				if (this.HasDiscNodeFather())
				{
					this.fatherDiscNode.RemoveNode(this);
				}
				else
				{
					this.classNode.RemoveNode(this);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void RemoveNode(IlrRightNode rightNode_0)
		{
			// The node's right node is cleared whichever right node is passed.
			this.rightNode = null;
			if (this.HasNoSubNode())
			{
				if (this.HasDiscNodeFather())
				{
					this.fatherDiscNode.RemoveNode(this);
				}
				else
				{
					this.classNode.RemoveNode(this);
				}
			}
		}

		/// <summary>
		/// Linear scan that returns the first matching hasher child, or null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrDiscNode FindSharing(IlrRtHasher hasher, IlrRtValue[] keyRightValues)
		{
			int count = this.childDiscNodes.Count;
            IlrDiscNode node;
			for (int i = 0; i < count; i++)
			{
                node = (IlrDiscNode)this.childDiscNodes[i];
				// Children are shared by hasher identity and equivalent key right values.
				if (node.IsHasherNode() && node.hasherInfo.hasher == hasher && node.HasSameKeys(keyRightValues))
				{
					return node;
				}
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool HasSameKeys(IlrRtValue[] keyRightValues)
		{
			// The keys are read on this node's own object, so they are compared at level 0 like the
			// tests. The same hasher gives the same number of keys.
			IlrRtValue[] keys = this.hasherInfo.keyRightValues;
			for (int i = 0; i < keys.Length; i++)
			{
				if (!keys[i].IsEquivalentTo(keyRightValues[i], 0))
				{
					return false;
				}
			}
			return true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrDiscNode CreateDiscNode(IlrNetwork network, IlrRtHasher hasher, IlrRtValue[] keyRightValues)
		{
			IlrDiscNode discNode = null;
			// With sharing off, a new child is made even when an equivalent one exists.
			if (network.GetSharing())
			{
				discNode = this.FindSharing(hasher, keyRightValues);
			}
			if (discNode != null)
			{
				return discNode;
			}
			discNode = new IlrDiscNode(this, hasher, keyRightValues);
			Collections.Add((ICollection) this.childDiscNodes, discNode);
			return discNode;
		}

		/// <summary>
		/// Reuses the first alpha node of the same kind, whatever the network's sharing setting.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrAlphaNode CreateAlphaNode(int kind)
		{
            IlrAlphaNode alphaNode;
			int count = this.alphaNodes.Count;
			int i;
			for (i = 0; i < count; i++)
			{
                alphaNode = (IlrAlphaNode)this.alphaNodes[i];
				if (alphaNode.kind == kind)
				{
					return alphaNode;
				}
			}
			alphaNode = new IlrAlphaNode(this.classNode.network, this, kind);
			Collections.Add((ICollection) this.alphaNodes, alphaNode);
			return alphaNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrAlphaNode CreateAlphaNode(IlrRtValue container, ArrayList collectTests)
		{
            IlrAlphaNode alphaNode;
            IlrCollectAlphaNode collectAlphaNode;
			int count = this.alphaNodes.Count;
			int i;
			for (i = 0; i < count; i++)
			{
                alphaNode = (IlrAlphaNode)this.alphaNodes[i];
				// Only kind 3 nodes are compared, and the cast requires them to be
				// IlrCollectAlphaNode.
				if (alphaNode.kind == 3)
				{
                    collectAlphaNode = (IlrCollectAlphaNode)alphaNode;
					if (collectAlphaNode.HasSameCollectTests(collectTests) && collectAlphaNode.HasSameCollector(container))
					{
						return alphaNode;
					}
				}
			}
			IlrNetwork network = this.classNode.network;
			alphaNode = new IlrCollectAlphaNode(network, this, container, collectTests);
			Collections.Add((ICollection) this.alphaNodes, alphaNode);
			return alphaNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrRightNode CreateRightNode()
		{
			// At most one right node exists; later calls return the first.
			if (this.rightNode == null)
			{
				this.rightNode = new IlrRightNode(this.classNode.network, this);
			}
			return this.rightNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecTest[] MakeExecutableTests(IlrExecCompiler compiler, int level)
		{
			return compiler.MakeConditionTests(this.tests, level);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool IsHasherNode()
		{
			return this.hasherInfo != null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void MakeDefaultTester(IlrExecCompiler compiler)
		{
			// Built once; later calls keep the first tester even with another compiler.
			if (this.tester == null)
			{
                IlrExecTest[] tests = this.MakeExecutableTests(compiler, 0);
				this.tester = new IlrDefaultTester(tests);
			}
		}
	}
}

/*
 * Holds the working state used to check a task flow graph rooted at root: the visited nodes, named
 * nodes keyed by name, the goto nodes in the order they were added (with a set that keeps the list
 * free of duplicates), and the targets of those gotos. visitedNodes and namedNodes are internal,
 * so the compile step in IlrFlowTaskFactory can clear them between its traversal passes. After the
 * gotos are collected, ExploreNeverReachNodes, CheckGotoInWhileStatements and
 * CheckGotoInForkStatements each walk gotoNodes. Each check throws IlrBadFormedGraphException at
 * the first node that breaks its rule.
 */
using System;
using System.Collections;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.IO;
using ILOG.J2CsMapping.Text;
using ILOG.J2CsMapping.Util.Logging;
using ILOG.CoreRuleEngine.Util.Prefs;

namespace ILOG.CoreRuleEngine.Factory
{
	[System.Serializable]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrFlowFactory
	{
		/// <summary>
		/// Nodes already reached by the current traversal; HasBeenVisited reads it.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal ISet visitedNodes;
		/// <summary>
		/// Only nodes with a non-null name are entered here, keyed by that name; GetNode looks them
		/// up.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IDictionary namedNodes;
		/// <summary>
		/// Goto nodes in the order they were first added; each check walks this list by index.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IList gotoNodes;
		/// <summary>
		/// Mirrors gotoNodes so AddGotoNode can detect a repeat without scanning the list.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private ISet gotoNodesSet;
		/// <summary>
		/// Filled only by ExploreNeverReachNodes, with the targetNode of each goto.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private ISet targetNodes;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrFlowNodeStatement root;
		
		/// <summary>
		/// root may be null, which the task factory treats as an empty body.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrFlowFactory(IlrFlowNodeStatement root)
		{
			this.targetNodes = new HashedSet();
			this.gotoNodesSet = new HashedSet();
			this.gotoNodes = new ArrayList();
			this.namedNodes = new Hashtable();
			this.visitedNodes = new HashedSet();
			this.root = root;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IList GetGotoNodes()
		{
			return gotoNodes;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrFlowNodeStatement GetRoot()
		{
			return this.root;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetRoot(IlrFlowNodeStatement root)
		{
			this.root = root;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void RecordNamedNode(IlrFlowNodeStatement node)
		{
			ILOG.J2CsMapping.Collections.Collections.Put((System.Collections.IDictionary)namedNodes, (object)node.GetName(), (object)node);
		}
		
		/// <summary>
		/// Every node goes into visitedNodes; only named nodes also go into namedNodes.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void RecordVisitedNode(IlrFlowNodeStatement node)
		{
			ILOG.J2CsMapping.Collections.Collections.Add((ILOG.J2CsMapping.Collections.IExtendedCollection)this.visitedNodes, (object)node);
			if (node.GetName() != null)
				RecordNamedNode(node);
		}
		
		/// <summary>
		/// Adding the same goto twice leaves gotoNodes with one entry, so later checks see each
		/// goto once.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void AddGotoNode(IlrTaskGotoNodeStatement node)
		{
			if (!ILOG.J2CsMapping.Collections.Collections.Contains((object)node, (ILOG.J2CsMapping.Collections.IExtendedCollection)this.gotoNodesSet))
			{
				ILOG.J2CsMapping.Collections.Collections.Add((System.Collections.ICollection)gotoNodes, (object)node);
				ILOG.J2CsMapping.Collections.Collections.Add((ILOG.J2CsMapping.Collections.IExtendedCollection)this.gotoNodesSet, (object)node);
			}
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void AddTargetNode(IlrFlowNodeStatement node)
		{
			ILOG.J2CsMapping.Collections.Collections.Add((ILOG.J2CsMapping.Collections.IExtendedCollection)this.targetNodes, (object)node);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal bool HasBeenVisited(IlrFlowNodeStatement node)
		{
			return ILOG.J2CsMapping.Collections.Collections.Contains((object)node, (ILOG.J2CsMapping.Collections.IExtendedCollection)this.visitedNodes);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrFlowNodeStatement GetNode(string name)
		{
			return (IlrFlowNodeStatement) ILOG.J2CsMapping.Collections.Collections.Get((System.Collections.IDictionary)this.namedNodes, (object)name);
		}
		
		/// <summary>
		/// Starts from node.scope, not node, so a while node is never its own enclosing loop. For a
		/// goto inside while W, which is itself inside while V, the walk stops at W.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrTaskWhileNodeStatement LookForWhile(IlrFlowNodeStatement node)
		{
			IlrFlowNodeStatement scope = node.scope;
			while (scope != null && !scope.IsWhileNode())
				scope = scope.scope;
			if (scope != null)
				return (IlrTaskWhileNodeStatement) scope;
			else
				return null;
		}
		
		/// <summary>
		/// Two passes: the first gathers the targets of all gotos, so the second can test each
		/// goto's outputNode against every target, whatever order the gotos are in. An output node
		/// that is not a join node and is the target of no goto gets reported.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void ExploreNeverReachNodes()
		{
			int len = gotoNodes.Count;
			for (int i = 0; i < len; i++)
			{
				IlrTaskGotoNodeStatement gotoNode = (IlrTaskGotoNodeStatement) gotoNodes[i];
				AddTargetNode(gotoNode.targetNode);
			}
			for (int i = 0; i < len; i++)
			{
				IlrTaskGotoNodeStatement gotoNode = (IlrTaskGotoNodeStatement) gotoNodes[i];
				if (gotoNode.outputNode != null && !gotoNode.outputNode.IsJoinNode() && !ILOG.J2CsMapping.Collections.Collections.Contains((object) gotoNode.outputNode, (ILOG.J2CsMapping.Collections.IExtendedCollection)targetNodes))
				{
					// Unnamed nodes are identified in the message by their ToString text.
					string nodeName = gotoNode.outputNode.GetName() != null ? gotoNode.outputNode.GetName() : gotoNode.outputNode.ToString();
					string edited = "messages.Task.19";
string msg;IlrFlowFactory.IlrBadFormedGraphException e0;object[] append1 = new object[1];append1[0] = nodeName;msg = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.Format(edited, append1);e0 = new IlrFlowFactory.IlrBadFormedGraphException(msg);throw e0;
				}
			}
		}
		
		/// <summary>
		/// Break and continue gotos must sit inside some while. A goto may then jump only to a
		/// target in the same enclosing while, unless the target is itself a while node whose scope
		/// equals the scope of the target's while node.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void CheckGotoInWhileStatements()
		{
			int len = gotoNodes.Count;
			IlrTaskWhileNodeStatement outWhile = null;
			IlrTaskWhileNodeStatement inWhile = null;
			for (int i = 0; i < len; i++)
			{
				IlrTaskGotoNodeStatement gotoNode = (IlrTaskGotoNodeStatement) gotoNodes[i];
				outWhile = LookForWhile(gotoNode);
				if (gotoNode.kind == IlrTaskGotoNodeStatement.Break || gotoNode.kind == IlrTaskGotoNodeStatement.Continue)
				{
					if (outWhile == null)
					{
string msg;IlrFlowFactory.IlrBadFormedGraphException e0;msg = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.GetMessage("messages.Task.11");e0 = new IlrFlowFactory.IlrBadFormedGraphException(msg);throw e0;
					}
				}
				IlrFlowNodeStatement dest = gotoNode.targetNode;
				// A goto without a target returns from the whole check, so gotos after it in the
				// list are not examined.
				if (dest == null)
					return ;
				inWhile = dest.GetWhileNode();
				if (outWhile != inWhile)
				{
					if (!dest.IsWhileNode() || (dest.scope != inWhile.scope))
					{
string msg;IlrFlowFactory.IlrBadFormedGraphException e0;msg = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.GetMessage("messages.Task.20");e0 = new IlrFlowFactory.IlrBadFormedGraphException(msg);throw e0;
					}
				}
			}
		}
		
		/// <summary>
		/// A goto and its target must report the same fork node from GetForkNode; both being null
		/// also passes.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void CheckGotoInForkStatements()
		{
			int len = gotoNodes.Count;
			IlrTaskForkNodeStatement outFork = null;
			IlrTaskForkNodeStatement inFork = null;
			for (int i = 0; i < len; i++)
			{
				IlrTaskGotoNodeStatement gotoNode = (IlrTaskGotoNodeStatement) gotoNodes[i];
				outFork = gotoNode.GetForkNode();
				IlrFlowNodeStatement dest = gotoNode.targetNode;
				// As in the while check, a missing target ends the loop for all remaining gotos.
				if (dest == null)
					return ;
				inFork = dest.GetForkNode();
				if (outFork != inFork)
				{
					// Unlike the other checks, this message is a fixed string, not one looked up
					// through IlrMessages.
					IlrFlowFactory.IlrBadFormedGraphException e0 = new IlrFlowFactory.IlrBadFormedGraphException("a goto statement must remain in the same fork statement");
					throw e0;
				}
			}
		}
		
		/// <summary>
		/// Unchecked exception; its constructor is internal, so only this assembly can raise it.
		/// </summary>
		[System.Serializable]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public class IlrBadFormedGraphException : ILOG.J2CsMapping.RuntimeException
		{
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal IlrBadFormedGraphException(string msg)
				: base(msg)
			{
			}
		}
	}
}

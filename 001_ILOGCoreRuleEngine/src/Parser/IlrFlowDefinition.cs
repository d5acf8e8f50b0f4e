/*
 * Collects the nodes of one flow while it is parsed, then checks and builds it in two passes. The
 * parser registers named nodes, goto, while and switch nodes, and pending links kept under a
 * parent node, which ConnectPendingNodesTo later joins to the next node. ExploreFirstPass resolves
 * goto targets and runs the reachability, while and fork checks. Only when all of them succeed
 * does it create the flow factory and add it to the package's taskset. ExploreSecondPass runs only
 * if that factory exists: it explores the root, links goto statements to their targets, then
 * explores while tests and switch values.
 */
namespace ILOG.CoreRuleEngine.Parser
{
	using System;
	using System.Collections;
	using ILOG.J2CsMapping.Text;
	using ILOG.J2CsMapping.Collections;
	using ILOG.CoreRuleEngine.Bom;
	using ILOG.CoreRuleEngine.Data;
	using ILOG.CoreRuleEngine.Factory;
	using ILOG.CoreRuleEngine.Util.Prefs;
	using System.ComponentModel;

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrFlowDefinition:IlrDefinition
	{
		/// <summary>
		/// Entry node of the flow; while it is null ComputeActionZones returns at once and
		/// ExploreSecondPass skips exploring it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrFlowNodeExpression root;
		/// <summary>
		/// Named nodes keyed by their name string, created on the first AddNamedNode; GetNode
		/// returns null while it is still null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IDictionary nodes;
		/// <summary>
		/// Set by ExploreFirstPass only when every check passes; ExploreSecondPass returns at once
		/// while it is null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrFlowFactory factory;
		/// <summary>
		/// Goto nodes in recording order; every first-pass check and the goto linking in the second
		/// pass walk this list.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IList gotoNodes;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IList whileNodes;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IList switchNodes;
		/// <summary>
		/// Distinct goto targets, filled by ExploreNeverReachNodes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IList targetNodes;
		/// <summary>
		/// Maps a parent node to a list of two-element lists, each holding a node and the branch
		/// value, possibly null, given to AddPendingNode.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IDictionary pendingNodes;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrReflect reflect;
		/// <summary>
		/// Nodes already visited by ComputeActionZones; it is never cleared here, so a second walk
		/// from the root builds nothing again.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IList zoneComputed;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrTaskDefinition task;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrPackageDefinition packageDefinition;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrFlowDefinition(Token keyword, IlrReflect reflect_0, IlrPackageDefinition pkg):base(keyword)
		{
			packageDefinition = null;
			zoneComputed = new System.Collections.ArrayList();
			pendingNodes = new System.Collections.Hashtable();
			targetNodes = new System.Collections.ArrayList();
			switchNodes = new System.Collections.ArrayList();
			whileNodes = new System.Collections.ArrayList();
			gotoNodes = new System.Collections.ArrayList();
			reflect = reflect_0;
			packageDefinition = pkg;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  SetRoot(IlrFlowNodeExpression root_0)
		{
			root = root_0;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  AddNamedNode(IlrFlowNodeExpression node)
		{
			if (nodes == null)
			{
				nodes = new System.Collections.Hashtable();
			}
			J2CsMapping.Collections.Collections.Put(nodes, node.GetName(), node);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrFlowNodeExpression GetNode(Token[] nameTokens)
		{
			System.String name = IlrArtifactDefinition.FormatName(nameTokens);
			return GetNode(name);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrFlowNodeExpression GetNode(System.String name)
		{
			if (nodes == null)
				return null;
			return (IlrFlowNodeExpression) J2CsMapping.Collections.Collections.Get(nodes, name);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  AddWhileNode(IlrTaskWhileNodeExpression node)
		{
			J2CsMapping.Collections.Collections.Add(whileNodes, node);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  AddSwitchNode(IlrTaskSwitchNodeExpression node)
		{
			J2CsMapping.Collections.Collections.Add(switchNodes, node);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  RecordGotoNode(IlrTaskGotoNodeExpression node)
		{
			J2CsMapping.Collections.Collections.Add(gotoNodes, node);
		}
		
		/// <summary>
		/// Appends rather than replaces, so each entry's position in the father's list becomes the
		/// index i that ConnectPendingNodesTo passes on for switch cases and while or fork outputs.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  AddPendingNode(IlrFlowNodeExpression father, IlrFlowNodeExpression node, IlrConstantValue value_ren)
		{
			IList nodeList = (IList) J2CsMapping.Collections.Collections.Get(pendingNodes, father);
			if (nodeList == null)
			{
				nodeList = new System.Collections.ArrayList(5);
				J2CsMapping.Collections.Collections.Put(pendingNodes, father, nodeList);
			}
			IList tmp = new System.Collections.ArrayList(2);
			J2CsMapping.Collections.Collections.Add(tmp, node);
			J2CsMapping.Collections.Collections.Add(tmp, value_ren);
			J2CsMapping.Collections.Collections.Add(nodeList, tmp);
		}
		
		/// <summary>
		/// Example: after AddPendingNode(s, s, v) and AddPendingNode(s, s, null) on a switch node
		/// s, ConnectPendingNodesTo(s, n) sets n as case v at index 0 and as the default. The
		/// father's entry is removed at the end even when node is null, so a null node drops the
		/// links unconnected and a second call finds nothing.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  ConnectPendingNodesTo(IlrFlowNodeExpression father, IlrFlowNodeExpression node)
		{
			IlrFactory factoryObj = reflect.factory;
			IList nodeList = (IList) J2CsMapping.Collections.Collections.Get(pendingNodes, father);
			if (nodeList == null)
				return ;
			for (int k = nodeList.Count, i = 0; i < k; i++)
			{
				IList pending = (IList) nodeList[i];
				IlrFlowNodeExpression pendingNode = (IlrFlowNodeExpression) pending[0];
				IlrConstantValue value_ren = (IlrConstantValue) pending[1];
				// An entry for another node gets node as a plain output; an entry for the father
				// itself is one of its own open branches, filled according to its kind.
				if ((System.Object) pendingNode != (System.Object) father)
				{
					if (node != null)
					{
						pendingNode.AddOutputNode(node);
					}
				}
				else
				{
					// The cast runs before the kind checks, so the father must be a split node
					// whenever it appears in its own list.
					IlrSplitNodeExpression splitNode = (IlrSplitNodeExpression) father;
					if (father.IsIfNode())
					{
						IlrTaskIfNodeExpression ifNode = (IlrTaskIfNodeExpression) father;
						if (node != null)
						{
							// Compared by reference with the factory's FALSE constant; any other
							// value, null included, selects the true branch.
							if ((System.Object) value_ren == (System.Object) factoryObj.FALSE)
							{
								ifNode.SetFalseNode(node);
							}
							else
							{
								ifNode.SetTrueNode(node);
							}
						}
					}
					else if (father.IsSwitchNode())
					{
						IlrTaskSwitchNodeExpression switchNode = (IlrTaskSwitchNodeExpression) father;
						if (node != null)
						{
							// A null value marks the default branch.
							if (value_ren == null)
							{
								switchNode.SetDefaultNode(node);
							}
							else
							{
								switchNode.SetCaseNode(value_ren, node, i);
							}
						}
					}
					else if (father.IsWhileNode())
					{
						if (node != null)
						{
							splitNode.AddOutputNode(node, i);
						}
					}
					else if (father.IsForkNode())
					{
						if (node != null)
						{
							splitNode.AddOutputNode(node, i);
						}
					}
				}
			}
			J2CsMapping.Collections.Collections.Remove(pendingNodes, father);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrSourceSupport MakeSupport(IlrRulesetParser parser)
		{
			IlrSourceZone zone = parser.MakeSourceZone(keyword);
			IlrSourceSupport tmp = new IlrSourceSupport(keyword.image, zone);
			return tmp;
		}
		
		/// <summary>
		/// A flow has no block support; callers get null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrBlockSourceSupport MakeBlockSupport(IlrRulesetParser parser)
		{
			return null;
		}
		
		/// <summary>
		/// Starts the depth-first walk at the root; with no root nothing is built.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  ComputeActionZones(IlrRulesetParser parser, IlrTaskSourceSupport support)
		{
			if (root == null)
				return ;
			ComputeActionZones(root, parser, support);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  ComputeActionZones(IlrFlowNodeExpression node, IlrRulesetParser parser, IlrTaskSourceSupport support)
		{
			int index = zoneComputed.IndexOf(node);
			if (index == - 1)
			{
				// Every node is recorded as visited, so cycles inside a scope end too; only nodes
				// without a scope are built here, scoped ones are built by their split node.
				J2CsMapping.Collections.Collections.Add(zoneComputed, node);
				if (node.scope == null)
				{
					node.BuildSupport(parser, support);
				}
				// Outputs already in zoneComputed are skipped before recursing, and the recursion
				// depth grows with the longest chain of unvisited nodes.
				IlrFlowNodeExpression[] outputs = node.GetOutputNodes();
				for (int k = outputs.Length, i = 0; i < k; i++)
				{
					index = zoneComputed.IndexOf(outputs[i]);
					if (index == - 1)
					{
						ComputeActionZones(outputs[i], parser, support);
					}
				}
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void  ExploreFirstPass(IlrRulesetParser parser)
		{
			// Each result is stored before the test, so all four checks run and report their
			// errors even when an earlier one fails. ExploreGotoStatements must come first because
			// the others read the targetNode it sets.
			bool status1 = ExploreGotoStatements(parser);
			bool status2 = ExploreNeverReachNodes(parser);
			bool status3 = CheckGotoInWhileStatements(parser);
			bool status4 = CheckGotoInForkStatements(parser);
			if (status1 && status2 && status3 && status4)
			{
				// Created and registered only when all checks pass; its presence is what lets
				// ExploreSecondPass run.
				factory = new IlrFlowFactory(null);
				IlrPackageFactory @package = parser.GetPackage(packageDefinition.name);
				IlrTasksetFactory taskset = @package.GetTaskset();
				taskset.AddFlow(factory);
			}
		}
		
		/// <summary>
		/// Reports each node that directly follows a goto, is not a join node and is not the target
		/// of any goto. Targets are gathered in a first loop, so the order of the gotos does not
		/// matter.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool ExploreNeverReachNodes(IlrRulesetParser parser)
		{
			bool status = true;
			int nodeCount = gotoNodes.Count;
			for (int i = 0; i < nodeCount; i++)
			{
				IlrTaskGotoNodeExpression node = (IlrTaskGotoNodeExpression) gotoNodes[i];
				if (!targetNodes.Contains(node.targetNode))
					J2CsMapping.Collections.Collections.Add(targetNodes, node.targetNode);
			}
			for (int i = 0; i < nodeCount; i++)
			{
				IlrTaskGotoNodeExpression gotoNode = (IlrTaskGotoNodeExpression) gotoNodes[i];
				if (gotoNode.outputNode != null && !gotoNode.outputNode.IsJoinNode() && !targetNodes.Contains(gotoNode.outputNode))
				{
					IlrSourceSupport support = MakeSupport(parser);
					// parser.support is replaced by the flow's own support here, and the later
					// checks read parser.support for their errors.
					parser.support = support;
					IlrSourceZone zone = parser.MakeSourceZone(gotoNode.outputNode.keyword);
					System.String message = null;
					message = IlrMessages.Format("messages.Task.8", new System.Object[]{gotoNode.outputNode.ToString()});
					IlrParserError error = new IlrParserError(zone, message, support, this);
					error.errorPlace = 3;
					parser.reporter.InsertError(error);
					status = false;
				}
			}
			return status;
		}
		
		/// <summary>
		/// Goto kinds 1 and 2 need an enclosing while node and report messages.Task.11 without one.
		/// A goto whose enclosing while differs from its target's while is reported with
		/// messages.Task.20 unless the target is itself a while node in the same scope as that
		/// while.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool CheckGotoInWhileStatements(IlrRulesetParser parser)
		{
			bool status = true;
			int nodeCount = gotoNodes.Count;
			IlrTaskWhileNodeExpression currentWhileNode = null;
			IlrTaskWhileNodeExpression targetWhileNode = null;
			for (int i = 0; i < nodeCount; i++)
			{
				IlrTaskGotoNodeExpression node = (IlrTaskGotoNodeExpression) gotoNodes[i];
				currentWhileNode = LookForWhile(node);
				if (node.kind == 1 || node.kind == 2)
				{
					if (currentWhileNode == null)
					{
						IlrSourceSupport support = parser.support;
						IlrSourceZone zone = parser.MakeSourceZone(node.keyword);
						System.String message = IlrMessages.GetMessage("messages.Task.11");
						IlrParserError error = new IlrParserError(zone, message, support, this);
						error.errorPlace = 3;
						parser.reporter.InsertError(error);
						status = false;
					}
				}
				IlrFlowNodeExpression target = node.targetNode;
				// An unresolved target ends the check with false at once, so later gotos go
				// unchecked.
				if (target == null)
				{
					return false;
				}
				targetWhileNode = target.GetWhileNode();
				if ((System.Object) currentWhileNode != (System.Object) targetWhileNode)
				{
					if (!target.IsWhileNode() || (System.Object) target.scope != (System.Object) targetWhileNode.scope)
					{
						IlrSourceSupport support = parser.support;
						IlrSourceZone zone = parser.MakeSourceZone(node.keyword);
						System.String message = IlrMessages.GetMessage("messages.Task.20");
						IlrParserError error = new IlrParserError(zone, message, support, this);
						error.errorPlace = 3;
						parser.reporter.InsertError(error);
						status = false;
					}
				}
			}
			return status;
		}
		
		/// <summary>
		/// A goto and its target must lie under the same fork node, compared by reference, with
		/// null matching null; otherwise messages.Task.10 is reported.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool CheckGotoInForkStatements(IlrRulesetParser parser)
		{
			bool status = true;
			int nodeCount = gotoNodes.Count;
			IlrTaskForkNodeExpression currentForkNode = null;
			IlrTaskForkNodeExpression targetForkNode = null;
			for (int i = 0; i < nodeCount; i++)
			{
				IlrTaskGotoNodeExpression node = (IlrTaskGotoNodeExpression) gotoNodes[i];
				currentForkNode = node.GetForkNode();
				IlrFlowNodeExpression target = node.targetNode;
				if (target == null)
				{
					return false;
				}
				targetForkNode = target.GetForkNode();
				if ((System.Object) currentForkNode != (System.Object) targetForkNode)
				{
					IlrSourceSupport support = parser.support;
					IlrSourceZone zone = parser.MakeSourceZone(node.keyword);
					System.String message = IlrMessages.GetMessage("messages.Task.10");
					IlrParserError error = new IlrParserError(zone, message, support, this);
					error.errorPlace = 3;
					parser.reporter.InsertError(error);
					status = false;
				}
			}
			return status;
		}
		
		/// <summary>
		/// Kind 0 looks its name up among the named nodes. Kind 1 takes the join node of the
		/// nearest enclosing while, kind 2 that while node itself, which is also stored in
		/// node.whileNode. An error is reported only when the goto carries a name; an unnamed goto
		/// that finds no while only turns the result false.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool ExploreGotoStatements(IlrRulesetParser parser)
		{
			bool status = true;
			int gotoCount = gotoNodes.Count;
			for (int i = 0; i < gotoCount; i++)
			{
				IlrTaskGotoNodeExpression node = (IlrTaskGotoNodeExpression) gotoNodes[i];
				if (node.targetNode == null)
				{
					IlrFlowNodeExpression target = null;
					if (node.kind == 0)
					{
						target = GetNode(node.target);
					}
					else
					{
						IlrTaskWhileNodeExpression whileNode = LookForWhile(node);
						if (whileNode != null)
						{
							node.whileNode = whileNode;
							if (node.kind == 1)
							{
								target = whileNode.joinNode;
							}
							else if (node.kind == 2)
							{
								target = whileNode;
							}
						}
					}
					if (target != null)
					{
						node.SetTargetNode(target);
					}
					else
					{
						IlrSourceSupport support = parser.support;
						IlrSourceZone zone = parser.MakeSourceZone(node.keyword);
						System.String message = null;
						if (node.target != null)
						{
							message = IlrMessages.Format("messages.Task.2", new System.Object[]{IlrArtifactDefinition.FormatName(node.target)});
							IlrParserError error = new IlrParserError(zone, message, support, this);
							error.errorPlace = 3;
							parser.reporter.InsertError(error);
						}
						status = false;
					}
				}
			}
			return status;
		}
		
		/// <summary>
		/// Starts from the node's own scope, so a while node passed in gets its nearest enclosing
		/// while, not itself; null when no ancestor is a while node.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrTaskWhileNodeExpression LookForWhile(IlrFlowNodeExpression node)
		{
			IlrFlowNodeExpression temp = node.scope;
			while (temp != null && !temp.IsWhileNode())
			{
				temp = temp.scope;
			}
			if (temp != null)
			{
				return (IlrTaskWhileNodeExpression) temp;
			}
			return null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void  ExploreSecondPass(IlrRulesetParser parser)
		{
			if (factory == null)
				return ;
			IlrPackageFactory @package = parser.GetPackage(packageDefinition.name);
			@package.GetTaskset();
			IlrRuleExplorer explorer = new IlrRuleExplorer(parser, @package);
			if (root != null)
			{
				root.Explore(explorer);
				// The statement produced by exploring the root becomes the factory's root.
				factory.SetRoot(root.statement);
			}
			
			// update goto statements
			int gotoCount = gotoNodes.Count;
			for (int i = 0; i < gotoCount; i++)
			{
				IlrTaskGotoNodeExpression node = (IlrTaskGotoNodeExpression) gotoNodes[i];
				if (node.targetNode == null)
				{
					// Returns from the whole method, so one goto without a target or statement
					// also leaves every while test and switch value unexplored.
					return ;
				}
				IlrTaskGotoNodeStatement statement = (IlrTaskGotoNodeStatement) node.statement;
				if (statement == null)
				{
					return ;
				}
				// A statement that already has a target keeps it.
				if (statement.GetTargetNode() == null)
				{
					statement.SetTargetNode(node.targetNode.statement);
				}
			}
			
			// explore while tests
			// must be done after connection of goto statements
			int whileCount = whileNodes.Count;
			for (int i = 0; i < whileCount; i++)
			{
				IlrTaskWhileNodeExpression node = (IlrTaskWhileNodeExpression) whileNodes[i];
				node.ExploreTest(explorer);
			}
			
			// explore switch values
			// must be done after connection of goto statements
			int switchCount = switchNodes.Count;
			for (int i = 0; i < switchCount; i++)
			{
				IlrTaskSwitchNodeExpression node = (IlrTaskSwitchNodeExpression) switchNodes[i];
				node.ExploreValue(explorer);
			}
		}
	}
}

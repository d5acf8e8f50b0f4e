/*
 * Base for named nodes of a task flow graph. Each node reaches its successors through SetNextNode
 * and GetOutputNodes and sits in a chain of enclosing split nodes through its scope. The chaining
 * constructor wires the previous node to the new one, so nodes are built in flow order. Two
 * depth-first walks share the flow factory's visited set: ExploreGotoNodes stops at join nodes,
 * while PropagateScopeNode passes through them.
 */
using System;
using ILOG.CoreRuleEngine.Util.Prefs;

using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Factory
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrFlowNodeStatement : IlrBaseStatement
	{
		/// <summary>
		/// Nearest enclosing split node; it is null at top level, which ends the walks in
		/// GetForkNode and GetWhileNode.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrSplitNodeStatement scope;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal System.String name;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int flowIndex;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int flowLevel;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract void  SetNextNode(IlrFlowNodeStatement node);
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract IlrFlowNodeStatement[] GetOutputNodes();
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract override object ExploreStatement(IlrFactoryExplorer explorer);
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFlowNodeStatement(System.String name):base()
		{
			// Each node starts at flow level 1 and index 0 until a caller sets them.
			SetFlowLevel(1);
			SetFlowIndex(0);
			this.name = name;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFlowNodeStatement(System.String name, IlrFlowNodeStatement previousNode):base()
		{
			SetFlowLevel(1);
			SetFlowIndex(0);
			// If and switch nodes are refused as predecessors; the check runs before any field is
			// set or link is made, so a failed call leaves the previous node unchanged.
			if (previousNode.IsIfNode() || previousNode.IsSwitchNode())
			{
				System.String message = IlrMessages.GetMessage("messages.Task.21");
				throw new System.ArgumentException(message);
			}
			this.name = name;
			// Linking comes after the name is set, so SetNextNode on the previous node already
			// sees a named node.
			previousNode.SetNextNode(this);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetFlowIndex(int index)
		{
			flowIndex = index;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetFlowIndex()
		{
			return flowIndex;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetFlowLevel(int level)
		{
			flowLevel = level;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetFlowLevel()
		{
			return flowLevel;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetScope(IlrSplitNodeStatement node)
		{
			this.scope = node;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSplitNodeStatement GetScope()
		{
			return scope;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.String GetName()
		{
			return name;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual bool IsJoinNode()
		{
			return false;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual bool IsWhileNode()
		{
			return false;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual bool IsIfNode()
		{
			return false;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual bool IsSwitchNode()
		{
			return false;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual bool IsSplitNode()
		{
			return false;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrTaskForkNodeStatement GetForkNode()
		{
			IlrTaskForkNodeStatement forkNode = null;
			// The walk starts at the enclosing scope, not at this node, and stops at the first
			// fork: with while W inside fork F it returns F, and it returns null when no fork
			// encloses the node.
			for (IlrSplitNodeStatement splitNode = scope; splitNode != null; splitNode = splitNode.scope)
			{
				if (splitNode.IsForkNode())
				{
					forkNode = (IlrTaskForkNodeStatement) splitNode;
					break;
				}
			}
			return forkNode;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrTaskWhileNodeStatement GetWhileNode()
		{
			IlrTaskWhileNodeStatement whileNode = null;
			// Same outward walk as GetForkNode, returning the innermost enclosing while node or
			// null.
			for (IlrSplitNodeStatement splitNode = scope; splitNode != null; splitNode = splitNode.scope)
			{
				if (splitNode.IsWhileNode())
				{
					whileNode = (IlrTaskWhileNodeStatement) splitNode;
					break;
				}
			}
			return whileNode;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreGotoNodes(IlrFlowFactory flow)
		{
			// Join nodes are never skipped as already visited, so they are processed on every
			// arrival, while other nodes are processed once per walk.
			if (!IsJoinNode() && flow.HasBeenVisited(this))
			{
				return ;
			}
			flow.RecordVisitedNode(this);
			IlrFlowNodeStatement[] outputs = GetOutputNodes();
			for (int i = 0; i < outputs.Length; i++)
			{
				// Join successors are not entered, so this walk stops at the next join.
				if (!outputs[i].IsJoinNode())
				{
					outputs[i].ExploreGotoNodes(flow);
				}
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void PropagateScopeNode(IlrFlowFactory flow)
		{
			if (!IsJoinNode() && flow.HasBeenVisited(this))
			{
				return ;
			}
			flow.RecordVisitedNode(this);
			
			IlrFlowNodeStatement[] outputs = GetOutputNodes();
			foreach (IlrFlowNodeStatement output in outputs)
			{
				// Join successors are entered here too; a join reached by two branches forwards
				// the walk twice, and its non-join successors stop at their visited mark the
				// second time.
				output.PropagateScopeNode(flow);
			}
		}
	}
}

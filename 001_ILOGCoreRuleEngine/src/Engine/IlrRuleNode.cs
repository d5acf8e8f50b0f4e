/*
 * Represents one rule in the compiled network: the rule, its father left node, its depth level,
 * the bindings and actions collected for it, and an optional else part. The Make methods pass this
 * node to the exec compiler to produce the executable priority, actions and else branch, with
 * level as the condition depth. The priority mask and the cached context dependency are both
 * derived from the rule's expressions.
 */
using System;
using System.Collections;
using ILOG.Rules;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Inset;
using ILOG.CoreRuleEngine.Engine.Util;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine
{
	[System.Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class IlrRuleNode
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal RuleBase rule;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrNetwork network;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrLeftNode father;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int level;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int priorityMask;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList bindings;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList actions;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Object contextDependency;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrElseRule elsePart;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrDefaultInvoker invoker;
		
		/// <summary>
		/// level is father.level + 1 when a father exists; otherwise it stays 0. priorityMask is
		/// computed once from the rule's priority.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrRuleNode(IlrNetwork network, IlrLeftNode father, RuleBase rule)
		{
			this.actions = new ArrayList(5);
			this.bindings = new ArrayList(5);
			this.rule = rule;
			this.network = network;
			this.father = father;
			if (father != null)
			{
				this.level = father.level + 1;
			}
			this.priorityMask = ComputeMask();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void NotifyUpNodeRemoving(IlrNetwork network)
		{
			// Requires a non-null father.
			father.RemoveNode(this);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool GetContextDependency()
		{
			// Computed lazily with double-checked locking on this, then cached as a boxed bool.
			// The result is false without an else part; otherwise it reports whether the else
			// tests depend on the context.
			if (null == contextDependency)
			{
				lock (this)
				{
					if (null == contextDependency)
					{
						if (elsePart == null)
						{
							contextDependency = false;
						}
						else
						{
							IlrRtContextValueExplorer explorer = new IlrRtContextValueExplorer();
							bool bval = explorer.DependsOnContext(elsePart.tests);
							contextDependency = bval;
						}
					}
				}
			}
			return (bool) contextDependency;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int ComputeMask()
		{
			// A rule with no priority gets mask 0. Otherwise the mask is whatever the condition
			// collector gathers from the priority expression.
			if (rule.priority == null)
				return 0;
			IlrRtConditionCollector collector = new IlrRtConditionCollector();
			collector.CollectValue(rule.priority);
			return collector.GetMask();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void AddBinding(IlrVariableBinding binding)
		{
			ILOG.J2CsMapping.Collections.Collections.Add(bindings, binding);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void AddBindings(IList v)
		{
			bindings.AddRange(v);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void AddAction(IlrRtStatement action)
		{
			ILOG.J2CsMapping.Collections.Collections.Add(actions, action);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void AddActions(IList v)
		{
			actions.AddRange(v);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecValue MakePriorityValue(IlrExecCompiler compiler)
		{
			// Returns null for a rule without a priority, which InitPriority in the pull memory
			// turns into 0.
			if (rule.priority == null)
				return null;
			return compiler.MakeConditionValue(rule.priority, level);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecStatement[] MakeActions(IlrExecCompiler compiler)
		{
			return compiler.MakeActions(this);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecStatement[] MakeInitialActions(IlrExecCompiler compiler)
		{
			return compiler.MakeInitialActions(this);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecTest[] MakeElseTests(IlrExecCompiler compiler)
		{
			// Requires elsePart to be set.
			return compiler.MakeConditionTests(elsePart.tests, level);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecStatement[] MakeElseActions(IlrExecCompiler compiler)
		{
			// compiler.MakeActions reads this node's actions, so the else actions are swapped in
			// for the call and the saved list is restored afterwards.
			ArrayList savedActions = actions;
			actions = elsePart.actions;
			IlrExecStatement[] eActions = compiler.MakeActions(this);
			actions = savedActions;
			return eActions;
		}
	}
}

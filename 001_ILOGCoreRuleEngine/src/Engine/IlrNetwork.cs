/*
 * Builds and holds the Rete network for one rule set and keeps the rule engines attached to it in
 * step with changes to that rule set. Rules enter through AddRule or AddRuleInternal, which hand
 * them to a network builder created on first use. The Create methods return an equivalent class,
 * join or beta node when one already exists and build a new one otherwise. Engines are held as
 * weak references in contexts, and each rule set change is forwarded to every engine still alive.
 * Custom serialization writes the rule set before the default fields and can also write the live
 * engines, while CutMetadata strips test, binding and action data from built nodes.
 */
using System;
using System.Collections;
using System.IO;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.IO;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Inset;
using ILOG.CoreRuleEngine.Util;
using ILOG.Rules;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
#pragma warning disable 1591
namespace ILOG.CoreRuleEngine.Engine
{
	/// <exclude>
	///
	/// </exclude>
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class  IlrNetwork : IlrReteNetwork
	{
		/// <summary>
		/// Rule set whose properties, rules, reflection and message writer every part of this
		/// network reads.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal RuleSetBase ruleset;

		/// <summary>
		/// Rule node for the initial rule; it has no father node and is pushed to each live engine
		/// when set.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrRuleNode initialRule;

		/// <summary>
		/// Class nodes in creation order; a class may appear twice, once as an event node and once
		/// as a plain node.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList classNodes;

		/// <summary>
		/// Join nodes created by CreateJoinNode, in creation order; shared nodes are returned but
		/// not appended again.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList joinNodes;

		/// <summary>
		/// Weak references to attached engines, so this list alone does not keep an engine alive;
		/// collected entries stay here until RemoveContext prunes them.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList contexts;

		/// <summary>
		/// Tri-state: -1 means the sharing property has not been read yet, 1 means sharing is on
		/// and 0 means it is off.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int sharing;

		/// <summary>
		/// Network builder, created by the first AddToNetwork call and reused for every later rule.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrNetworkBuilder builder;

		/// <summary>
		/// Cached result of GetRulesetFunctionJitter; once non-null, it is returned without any
		/// further lookup.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrRulesetFunctionJitterI rulesetFunctionJitter;

	    /// <summary>
	    /// Static default copied into dontSerializeAttachedContexts by each new network; changing
	    /// it later does not affect networks that already exist.
	    /// </summary>
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public static bool SERIALIZE_CTXT_DEFAULT;

		/// <summary>
		/// When true, serialization skips the attached engine list. It is restored by
		/// DefaultReadObject before ReadObject tests it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool dontSerializeAttachedContexts;

		/// <summary>
		/// Starts true; CutMetadata sets it to false after stripping node data.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool metadataPresent;

		[EditorBrowsable(EditorBrowsableState.Never)]
	    public IlrNetwork (RuleSetBase ruleset_0)
		{
			// With SERIALIZE_CTXT_DEFAULT false, the default, attached contexts are not
			// serialized.
			metadataPresent = true;
			dontSerializeAttachedContexts = !SERIALIZE_CTXT_DEFAULT;
			// -1 defers reading the sharing property until GetSharing is first called.
			sharing = - 1;
			contexts = new ArrayList(2);
			joinNodes = new ArrayList(10);
			classNodes = new ArrayList(10);
			ruleset = ruleset_0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void WriteObject (IlObjectOutputStream stream)
		{
			// The rule set is written before the default fields, and ReadObject must read it back
			// in exactly this order.
			stream.WriteObject(ruleset);
			stream.DefaultWriteObject();
			if (! dontSerializeAttachedContexts)
			{
				// Only engines still alive are written, as a plain list of strong references.
				IList allContexts = GetAllContexts();
				stream.WriteObject(allContexts);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ReadObject (IlObjectInputStream stream)
		{
			// Mirrors WriteObject: the rule set comes first, then the default fields, which
			// include dontSerializeAttachedContexts.
			ruleset = (RuleSetBase)stream.ReadObject();
			stream.DefaultReadObject();
			// The engine list is rebuilt fresh here because SetAllContexts adds into it through
			// AddContext.
			contexts = new ArrayList();
			if (! dontSerializeAttachedContexts)
			{
				ArrayList vect = (ArrayList)stream.ReadObject();
				SetAllContexts(vect);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool GetSharing ()
		{
			// The property is read once. For example, if it is unset, the default true stores 1
			// and every later call returns true without asking the rule set again.
			if (sharing == - 1)
			{
				String propertyName = "ilog.rules.engine.useReteSharing";
				sharing = ruleset.GetBooleanProperty(propertyName, true)?1:0;
			}
			return (sharing == 1);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool UseStaticAgenda ()
		{
			return
				ruleset.GetBooleanProperty("ilog.rules.engine.useStaticAgenda",
				false);
		}

		/// <summary>
		/// The property is inverted: with rete5Task unset or false this returns true, and only
		/// rete5Task set to true selects the other algorithm.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool UseDefaultReteTaskAlgo ()
		{
			return
				! ruleset.GetBooleanProperty("ilog.rules.engine.rete5Task",
				false);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void SetSharing (bool flag)
		{
			// Replaces the cached value, so once this is called the sharing property is never
			// consulted.
			sharing = flag?1:0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrClassNode GetClassNode (String className)
		{
			// Matches on fully qualified name only, so when both an event node and a plain node
			// exist for a class, whichever was created first is returned; returns null if nothing
			// matches.
			for (int i = classNodes.Count, j = 0; j < i; j ++)
			{
				IlrClassNode classNode = (IlrClassNode)classNodes[j];
				if (classNode.clazz.GetFullyQualifiedName().Equals(className))
				{
					return classNode;
				}
			}
			
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrClassNode CreateClassNode (IlrReflectClass clazz,
			                                          bool eventNode)
		{
			// Reuse requires the same class reference and the same event flag, so a class gets at
			// most one node of each kind.
			for (int i = classNodes.Count, j = 0; j < i; j ++)
			{
				IlrClassNode classNode0 = (IlrClassNode)classNodes[j];
				if (classNode0.clazz == clazz && classNode0.isEventNode == eventNode)
				{
					return classNode0;
				}
			}
			
			IlrClassNode classNode = new IlrClassNode(this, clazz, eventNode);
			// New class nodes are appended, which keeps classNodes in creation order.
			Collections.Add(classNodes, classNode);
			return classNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrJoinNode FindSharing (IlrLeftNode left,
			                                     IlrRightNode right,
			                                     ArrayList joins)
		{
			// Only join nodes already attached to this left node are searched; a match needs the
			// same right node and tests that HasSameTests accepts for the given joins list.
			// Returns null if none match.
			ArrayList leftJoinNodes = left.joinNodes;
			{
				int i = leftJoinNodes.Count;
				for (int j = 0; j < i; j ++)
				{
					IlrJoinNode joinNode = (IlrJoinNode)leftJoinNodes[j];
					if (joinNode.right == right && joinNode.HasSameTests(joins))
					{
						return joinNode;
					}
				}
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrJoinNode CreateJoinNode (IlrLeftNode left,
			                                        IlrRightNode right,
			                                        ArrayList joins)
		{
			IlrJoinNode joinNode = null;
			// When sharing is off, FindSharing is skipped and every call creates a distinct join
			// node.
			if (GetSharing())
			{
				joinNode = FindSharing(left, right, joins);
			}
			
			if (joinNode != null)
			{
				return joinNode;
			}
			
			joinNode = new IlrJoinNode(this, left, right, joins);
			Collections.Add(joinNodes, joinNode);
			return joinNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrBetaNode CreateBetaNode (IlrJoinNode joinNode,
			                                        int kind)
		{
			// Returns the first beta node of this join node whose kind equals the requested kind;
			// otherwise a new beta node is constructed for this join node.
			ArrayList betaNodes = joinNode.betaNodes;
			{
				int i = betaNodes.Count;
				for (int j = 0; j < i; j ++)
				{
					IlrBetaNode betaNode = (IlrBetaNode)betaNodes[j];
					if (betaNode.kind == kind)
					{
						return betaNode;
					}
				}
			}
			{
				IlrBetaNode betaNode = new IlrBetaNode(this, joinNode, kind);
				return betaNode;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrBetaNode CreateBetaNode (IlrJoinNode joinNode,
			                                        IlrRtValue container,
			                                        ArrayList collectTests)
		{
			ArrayList betaNodes = joinNode.betaNodes;
			{
				int i = betaNodes.Count;
				for (int j = 0; j < i; j ++)
				{
					IlrBetaNode betaNode = (IlrBetaNode)betaNodes[j];
					// Only nodes whose kind is 3 are compared, and those are cast to collect
					// nodes; reuse needs both the same collect tests and the same collector
					// container.
					if (betaNode.kind == 3)
					{
						IlrCollectBetaNode collectNode = (IlrCollectBetaNode)
						betaNode;
						if (collectNode.HasSameCollectTests(collectTests) &&
						    collectNode.HasSameCollector(container))
						{
							return betaNode;
						}
					}
				}
			}
			{
				// No match was found, so a new collect node is built on this join node.
				IlrBetaNode betaNode = new IlrCollectBetaNode(this, joinNode,
				                                              container,
				                                              collectTests);
				return betaNode;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrRuleNode CreateRuleNode(IlrLeftNode father, 
													RuleBase rule)
	    {
			// Copies the rule's bindings, actions and else part into the node, links the rule back
			// to it, and registers it with its father so the node hangs below that left node.
			IlrRuleNode node = new IlrRuleNode(this, father, rule);
			node.AddBindings(rule.lhsBindings);
			node.AddActions(rule.actions);
			node.elsePart = rule.elsePart;
			rule.ruleNode = node;
			father.AddRuleNode(node);
			return node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrIteratedRuleNode CreateIteratedRuleNode(
			IlrRightNode[] fathers,
			RuleBase rule, IlrIteratedRuleNode.HashingInfo[] hashingInfos)
	    {
			// A factory builds the node from the father right nodes and hashing information; the
			// node is then registered with every father in the array.
			IlrIteratedRuleNodeFactory factory
				= new IlrIteratedRuleNodeFactory();
			IlrIteratedRuleNode node = 
				factory.CreateRuleNode(this, fathers, rule, hashingInfos);
			node.AddBindings(rule.lhsBindings);
			node.AddActions(rule.actions);
			node.elsePart = rule.elsePart;
			rule.ruleNode = node;
			for (int i = 0; i < fathers.Length; i ++)
			{
				fathers[i].AddIteratedRuleNode(node);
			}
			return node;
		}

		/// <summary>
		/// Unlike CreateRuleNode, the node has no father and no else part is copied. Each live
		/// engine receives the new node, and collected entries are skipped.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void SetInitialRule(RuleBase initialRule_0)
		{
			IlrRuleNode node = new IlrRuleNode(this, null, initialRule_0);
			node.AddBindings(initialRule_0.lhsBindings);
			node.AddActions(initialRule_0.actions);
			initialRule_0.ruleNode = node;
			initialRule = node;
			for (int i = contexts.Count, j = 0; j < i; j ++)
			{
				WeakReference weakRef = (WeakReference)contexts[j];
				RuleEngineBase engine = (RuleEngineBase)
				weakRef.Target;
				if (engine != null)
				{
					engine.SetInitialRule(node);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRuleNode AddToNetwork (RuleBase rule)
		{
			// The builder is created lazily on the first rule and kept for all later rules.
			if (builder == null)
			{
				builder = new IlrNetworkBuilder(this);
			}
			
			return builder.AddToNetwork(rule);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRuleNode RemoveFromNetwork (RuleBase rule)
		{
			// A rule that was never added has no rule node, so null is returned and no upstream
			// node is notified.
			IlrRuleNode ruleNode = (IlrRuleNode)rule.ruleNode;
			if (ruleNode == null)
			{
				return null;
			}
			
			// Upstream nodes are told that this rule node is being removed before it is returned
			// to the callers.
			ruleNode.NotifyUpNodeRemoving(this);
			return ruleNode;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void DeclareFunction(IlrFunction function)
		{
			// Each live engine is told that the function was declared; entries whose engine was
			// collected are skipped.
			for (int i = contexts.Count, j = 0; j < i; j ++)
			{
				WeakReference weakRef = (WeakReference)contexts[j];
				RuleEngineBase engine = (RuleEngineBase)
				weakRef.Target;
				if (engine != null)
				{
					engine.FunctionDeclared(function);
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void DefineFunction(IlrFunction function)
		{
			// Same loop as DeclareFunction, but each engine is told the function is now defined.
			for (int i = contexts.Count, j = 0; j < i; j ++)
			{
				WeakReference weakRef = (WeakReference)contexts[j];
				RuleEngineBase engine = (RuleEngineBase)
				weakRef.Target;
				if (engine != null)
				{
					engine.FunctionDefined(function);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
	    public virtual void AddRule(RuleBase rule)
		{
			// Rules are added to the network only when the rule set has no flow; otherwise this
			// call does nothing.
			if (! ruleset.HasFlow())
			{
				AddRuleInternal(rule, true, true);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
	    public virtual void AddRuleInternal(RuleBase rule, bool contextsNotified, 
											bool contextDispatcherNotified)
		{
			// The network is built outside the lock; only the notification below holds this
			// object's monitor, which is the same lock the Synchronized methods use.
			IlrRuleNode ruleNode = AddToNetwork(rule);
			if (contextsNotified)
			{
				lock (this)
				{
					for (int i = contexts.Count, j = 0; j < i; j ++)
					{
						WeakReference weakRef = (WeakReference)
						contexts[j];
						RuleEngineBase engine =
							(RuleEngineBase)weakRef.Target;
						if (engine != null)
						{
							// The second flag is passed on to each engine unchanged, so the caller
							// decides whether the engine's dispatcher is also notified.
							engine.InternalRuleAdded(ruleNode,
													 contextDispatcherNotified);
						}
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void RemoveRule(RuleBase rule)
		{
			// Each engine is notified even when the rule had no rule node, in which case it
			// receives null together with the rule.
			IlrRuleNode ruleNode = RemoveFromNetwork(rule);
			for (int i = contexts.Count, j = 0; j < i; j ++)
			{
				WeakReference weakRef = (WeakReference)contexts[j];
				RuleEngineBase engine = (RuleEngineBase)
				weakRef.Target;
				if (engine != null)
				{
					engine.InternalRuleRemoved(ruleNode, rule);
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		[EditorBrowsable(EditorBrowsableState.Never)]
	    public virtual void DefineTaskset()
		{
			// Each live engine re-initialises its ruleflow from the rule set.
			for (int i = contexts.Count, j = 0; j < i; j ++)
			{
				WeakReference weakRef = (WeakReference)contexts[j];
				RuleEngineBase engine = (RuleEngineBase)
				weakRef.Target;
				if (engine != null)
				{
					engine.InitRuleflow(ruleset);
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		[EditorBrowsable(EditorBrowsableState.Never)]
	    public virtual void ClearRuleset()
		{
			// Each live engine clears its ruleset, with true passed as its argument.
			for (int i = contexts.Count, j = 0; j < i; j ++)
			{
				WeakReference weakRef = (WeakReference)contexts[j];
				RuleEngineBase engine = (RuleEngineBase)
				weakRef.Target;
				if (engine != null)
				{
					engine.ClearRuleset(true);
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void NotifyRulesetVariables(IlrRulesetFactory factory)
		{
			// Each live engine receives the factory describing the rule set variables.
			for (int i = contexts.Count, j = 0; j < i; j ++)
			{
				WeakReference weakRef = (WeakReference)contexts[j];
				RuleEngineBase engine = (RuleEngineBase)
				weakRef.Target;
				if (engine != null)
				{
					engine.NotifyRulesetVariables(factory);
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void NotifyRulesetVariablesCalculation()
		{
			// Each live engine is notified about the rule set variables calculation.
			for (int i = contexts.Count, j = 0; j < i; j ++)
			{
				WeakReference weakRef = (WeakReference)contexts[j];
				RuleEngineBase engine = (RuleEngineBase)
				weakRef.Target;
				if (engine != null)
				{
					engine.NotifyRulesetVariablesCalculation();
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IList GetAllContexts()
		{
			// Returns a new list of strong references to the engines still alive, in attachment
			// order; collected entries are left out but not removed.
			ArrayList retVal = new ArrayList();
			for (int i = contexts.Count, j = 0; j < i; j ++)
			{
				WeakReference weakRef = (WeakReference)contexts[j];
				Object obj = weakRef.Target;
				if (obj != null)
				{
					Collections.Add(retVal, obj);
				}
			}
			
			return retVal;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetAllContexts(IList vect)
		{
			// Each element is wrapped by AddContext; no duplicate check is made, so an engine that
			// is already present is added again.
			for (int i = vect.Count, j = 0; j < i; j ++)
			{
				AddContext(vect[j]);
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		[EditorBrowsable(EditorBrowsableState.Never)]
	    public virtual void AddContext(Object context)
		{
			// Wrapping the context in a WeakReference leaves its lifetime to its other owners.
			Collections.Add(contexts, new WeakReference(context));
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		[EditorBrowsable(EditorBrowsableState.Never)]
	    public virtual bool ContainContext(Object context)
		{
			// Matches by reference identity. Since a collected entry's Target is null, passing
			// null returns true whenever any collected entry remains.
			for (int i = 0; i < contexts.Count; i ++)
			{
				Object obj = ((WeakReference)contexts[i]).Target;
				if (context == obj)
				{
					return true;
				}
			}
			
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CutMetadata()
		{
			// Disc node tests are cleared on every class node.
			IList classNodes = this.classNodes;
			int classNodesSize = classNodes.Count;
            for (int i = 0; i < classNodesSize; i++)
            {
                IlrClassNode classNode = (IlrClassNode)classNodes[i];
                ArrayList discNodes = classNode.discNodes;
                for (int j = discNodes.Count, k = 0; k < j; k ++)
                {
                    IlrDiscNode discNode = (IlrDiscNode)discNodes[k];
                    discNode.tests = null;
                }
            }

			// Join tests are cleared on every join node.
			IList joinNodes = this.joinNodes;
			int joinNodesSize = joinNodes.Count;
            for (int i = 0; i < joinNodesSize; i++)
            {
                IlrJoinNode joinNode = (IlrJoinNode)joinNodes[i];
                joinNode.joins = null;
            }

            // Bindings, actions and else parts are cleared only on the rule nodes of rules the
            // rule set currently holds; rules with no rule node are skipped.
            RuleBase[] rules = ruleset.GetAllRules();
			int rulesSize = rules.Length;
            for (int i = 0; i < rulesSize; i++)
            {
                Object o = rules[i].ruleNode;
                if (o != null)
                {
                    IlrRuleNode node = (IlrRuleNode)o;
                    node.bindings = null;
                    node.actions = null;
                    node.elsePart = null;
                }
            }
            // After this point, HasMetadata reports false.
            this.metadataPresent = false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool HasMetadata()
		{
			return metadataPresent;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool OptimizeRuleset(bool wmModifiedByCode, 
											bool hasherGeneration)
		{
			// wmModifiedByCode maps to standardRuleOnly and hasherGeneration maps to
			// hasherGuessing; the method returns true whatever the optimizer does.
			IlrRulesetOptimizer.Config config
				= new IlrRulesetOptimizer.Config();
			config.hasherGuessing = hasherGeneration;
			config.standardRuleOnly = wmModifiedByCode;
			IlrRulesetOptimizer optimizer =
				new IlrRulesetOptimizer(config);
			optimizer.Optimize(ruleset);
			return true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRulesetFunctionJitterI GetRulesetFunctionJitter()
		{
			if (rulesetFunctionJitter != null)
			{
				return rulesetFunctionJitter;
			}
			
			// Without a configured class name, null is returned and no message is written.
			String propertyValue = IlrMeta.ILR_RULESET_FUNCTION_JITTER;
			if (propertyValue == null)
			{
				return null;
			}
			
			IlrReflect reflect = ruleset.GetReflect();
			TextWriter writer = ruleset.GetMessageWriter();
			// The class is looked up by name through the rule set's reflection, and a missing
			// class is reported on the rule set's message writer.
			IlrReflectClass cl = reflect.FindClassByName(propertyValue);
			if (cl == null)
			{
				writer.WriteLine("** Error : could not find the JIT optimizer" +
								 " for functions.");
				writer.WriteLine("** Hint: check that bcel.jar is in the "+
								 "CLASSPATH.");
				return null;
			}
			
			// The class must have a public constructor taking the rule set, which is invoked
			// reflectively.
			Type[] constructorTypes = new Type[]
			{
				typeof(RuleSetBase)
			};
			Object[] constructorArgs = new Object[]{ruleset};
			try
			{
				System.Reflection.ConstructorInfo cons =
					Helper.GetConstructor(cl.GetNativeClass(), constructorTypes);
				rulesetFunctionJitter = (IlrRulesetFunctionJitterI)
					Helper.Invoke(cons, constructorArgs);
			}
			catch (Exception e)
			{
				writer.WriteLine("** Error : exception found while creating" +
								 " the JIT optimizer for functions");
				writer.WriteLine(e.StackTrace);
				return null;
			}
			
			try
			{
				// The instance is already cached in rulesetFunctionJitter before class generation
				// runs.
				rulesetFunctionJitter.GenerateClass();
			}
			catch (Exception e)
			{
				writer.WriteLine("** Error : exception found while jitting" +
								 " the functions");
				writer.WriteLine(e.StackTrace);
				return null;
			}
			
			return rulesetFunctionJitter;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
	    public void RemoveContext(Object context)
		{
			// Enumerates a copy of the list, so entries can be removed while iterating. Each pass
			// also prunes every collected entry, not only the one matching context.
			IEnumerator e = contexts.ToArray().GetEnumerator();
			while (e.MoveNext())
			{
				WeakReference weakRef = (WeakReference)e.Current;
				Object obj = weakRef.Target;
				if (obj == null || obj == context)
				{
					contexts.Remove(weakRef);
				}
			}
		}
	}
}
#pragma warning restore 1591

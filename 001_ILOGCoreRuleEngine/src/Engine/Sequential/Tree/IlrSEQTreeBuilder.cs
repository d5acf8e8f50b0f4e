/*
 * Turns a set of rules into one IlrSEQTree of loops, tests and action calls. MakeTree picks one of
 * three strategies from the mode settings: a stateless tree per rule, a stateful tree built in two
 * passes (disc memories first, then joins over them), or a single-tuple tree driven by
 * IlrTupleRuleCallStrategy. Each rule is built from its last condition back to its first.
 * Conditions reach the builder through ExploreCondition and tests through ExploreTest, while the
 * fields mode, index, positiveRest and negativeRest carry the current continuation and are saved
 * and restored around every nested build. Per-rule trees are merged through IlrSEQTreeUnifier.
 */
using System;
using System.ComponentModel;
using System.Collections;

using ILOG.J2CsMapping;
using ILOG.J2CsMapping.Collections;

using ILOG.Rules;

using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;

using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine.Sequential.Test;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{

	/// <summary>
	/// Visitor over conditions, tests and values. The fields below the settings are scratch state
	/// that changes during a build, so one instance should build only one tree at a time.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSEQTreeBuilder : IlrConditionExplorer
								   , IlrTestExplorer
								   , IlrValueExplorer
	{

		/// <summary>
		/// Merges per-rule and per-condition trees and answers the class relation questions
		/// (equivalence, subtyping) used when choosing null checks or type checks.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTreeUnifier   treeUnifier;
		/// <summary>
		/// One of the private *_MODE constants. It picks which builder each ExploreCondition
		/// overload dispatches to, and it is set and restored around each condition build.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int					mode;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int					statefulMode;
		/// <summary>
		/// Computed by MakeTree for each build. It is passed into every then and else block and
		/// decides whether MakeRandTreeWhenAgenda wraps subtrees.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool				hasAgenda;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int					agendaMode;
		/// <summary>
		/// When set, MakeRandTree wraps its input in an IlrSEQRand node. When clear, trees pass
		/// through unchanged.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool				isRandomMode;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool				isSingleTupleMode;
		/// <summary>
		/// Passed to SetUnifiable on foreach, collect and memory-walk nodes. When it is false,
		/// MakeTree also skips the agenda and stateful checks and builds a stateless tree without
		/// an agenda.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool            	isSharingActionLoops;
		/// <summary>
		/// Maps a condition to the IlrSEQMemory that its disc tree fills. Join builders look
		/// conditions up here, and a missing entry sends them back to the stateless form.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable			discMemories;
		/// <summary>
		/// Used only by IsTopLevel to list the variables a value refers to.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRtValueVariableCollector isTopLevelVariableCollector;
		/// <summary>
		/// Turns a rule signature and the objectClasses into arrays of call indexes. An empty
		/// result means the rule cannot be called with these classes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrTupleRuleCallStrategy ruleCallStrategy;
		/// <summary>
		/// Optional classes of the input tuple. Null or empty means every rule is applicable, and
		/// in single-tuple mode null falls back to the stateless build.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrReflectClass[]	objectClasses;
		/// <summary>
		/// Cache filled by GetIndexWrapper, one slot for each index from -1 to TUPLE_SIZE - 1.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int?[]	            indexWrappers;

		/// <summary>
		/// Tuple slot of the condition currently being built, taken from condition.index. Emitted
		/// loop, load and check nodes use it as their slot.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int                 index;
		/// <summary>
		/// Tree to continue with when the current condition or test succeeds. negativeRest is the
		/// tree to continue with when it fails, and either may be null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree			positiveRest;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree          negativeRest;
		/// <summary>
		/// When set, the positive continuation is marked with SetUnique once it is placed as a
		/// branch. isNegativeUnique does the same for the negative continuation.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool				isPositiveUnique;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool				isNegativeUnique;

		/// <summary>
		/// Public values for SetStatefulMode.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public  const int   STATEFUL_AUTO		= 0;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public  const int   STATEFUL_OFF		= 1;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public  const int   STATEFUL_ON			= 2;

		/// <summary>
		/// Public values for SetAgendaMode.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public  const int   AGENDA_AUTO			= 0;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public  const int   AGENDA_OFF			= 1;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public  const int   AGENDA_ON			= 2;

		/// <summary>
		/// Internal values of the mode field, one for each family of condition builders.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int   STATELESS_MODE		= 0;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int   DISC_MODE			= 1;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int   JOIN_MODE			= 2;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int   SINGLE_TUPLE_MODE	= 3;

		/// <summary>
		/// Upper bound for cached indexes. Indexes from -1 to 31 map to cache keys 0 to 32.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int   TUPLE_SIZE          = 32;

		/// <summary>
		/// Leaves every collaborator null and turns action-loop sharing off. Only the public
		/// constructor creates the unifier, the disc memory table, the variable collector, the call
		/// strategy and the index cache.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTreeBuilder()
		{
			this.treeUnifier							= null;
			this.mode                                   = STATELESS_MODE;
			this.statefulMode                           = STATEFUL_AUTO;
			this.hasAgenda                              = false;
			this.agendaMode                             = AGENDA_AUTO;
			this.isRandomMode                           = false;
			this.isSingleTupleMode                      = false;
			this.isSharingActionLoops                   = false;
			this.discMemories                           = null;
			this.isTopLevelVariableCollector			= null;
			this.ruleCallStrategy						= null;
			this.objectClasses                          = null;
			this.indexWrappers                          = null;
			this.index									= -1;
			this.positiveRest							= null;
			this.negativeRest							= null;
			this.isPositiveUnique						= false;
			this.isNegativeUnique						= false;
		}

		/// <summary>
		/// Starts stateless, with automatic stateful and agenda choice, random and single-tuple
		/// modes off, and action-loop sharing on.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQTreeBuilder(IlrRtTestRelationKindComputer testRelationKindComputer)
		{
			this.treeUnifier							= new IlrSEQTreeUnifier(testRelationKindComputer);
			this.mode                                   = STATELESS_MODE;
			this.statefulMode                           = STATEFUL_AUTO;
			this.hasAgenda                              = false;
			this.agendaMode                             = AGENDA_AUTO;
			this.isRandomMode                           = false;
			this.isSingleTupleMode                      = false;
			this.isSharingActionLoops                   = true;
			this.discMemories                           = new Hashtable();
			this.isTopLevelVariableCollector			= new IlrRtTestVariableCollector();
			// Configures the collector before IsTopLevel relies on it.
			this.isTopLevelVariableCollector.SetStopOnVariable(false);
			this.ruleCallStrategy						= new IlrTupleRuleCallStrategy();
			this.objectClasses                          = null;
			// One extra slot so that index -1 gets key 0.
			this.indexWrappers                          = new int?[TUPLE_SIZE + 1];
			this.index									= -1;
			this.positiveRest							= null;
			this.negativeRest							= null;
			this.isPositiveUnique						= false;
			this.isNegativeUnique						= false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetStatefulMode()
		{
			return statefulMode;
		}

		/// <summary>
		/// The value is not checked. IsStatefulTreeRequired treats any value other than STATEFUL_ON
		/// or STATEFUL_AUTO like STATEFUL_OFF.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetStatefulMode(int mode)
		{
			this.statefulMode = mode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetAgendaMode()
		{
			return agendaMode;
		}

		/// <summary>
		/// The value is not checked. IsAgendaRequired treats any value other than AGENDA_AUTO or
		/// AGENDA_OFF like AGENDA_ON.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetAgendaMode(int mode)
		{
			this.agendaMode = mode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsRandomMode()
		{
			return this.isRandomMode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetRandomMode(bool on)
		{
			this.isRandomMode = on;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsSingleTupleMode()
		{
			return this.isSingleTupleMode;
		}

		/// <summary>
		/// Takes precedence over every other mode in MakeTree. It also changes how the stateless
		/// builders handle store conditions.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetSingleTupleMode(bool on)
		{
			this.isSingleTupleMode = on;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsSharingActionLoops()
		{
			return this.isSharingActionLoops;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetSharingActionLoops(bool on)
		{
			this.isSharingActionLoops = on;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectClass[] GetObjectClasses()
		{
			return this.objectClasses;
		}

		/// <summary>
		/// Read by IsApplicableRule, GetTupleIndexes and the single-tuple builders during MakeTree,
		/// so set it before building.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetObjectClasses(IlrReflectClass[] classes)
		{
			this.objectClasses = classes;
		}

		/// <summary>
		/// Every fold over rules and conditions starts from null and merges each new subtree in
		/// through this method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQTree Unify(IlrSEQTree first, 
										IlrSEQTree second)
		{
			return treeUnifier.Unify(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool AreEquivalent(IlrReflectClass first,
										  IlrReflectClass second)
		{
			return treeUnifier.AreEquivalent(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsSubTypeOf(IlrReflectClass first,
										IlrReflectClass second)
		{
			return treeUnifier.IsSubTypeOf(first, second);
		}

		/// <summary>
		/// True only when first is an array type whose component class is a subtype of second. For
		/// non-array collections it returns false, so "in" conditions over them take the runtime
		/// type-check path.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsComponentSubTypeOf(IlrReflectClass first,
												 IlrReflectClass second)
		{
			if (((IlrType) first).IsArray())
			{
				IlrReflectClass firstComponent = first.GetComponentClass();
				return IsSubTypeOf(firstComponent, second);
			}
			return false; 
		}

		/// <summary>
		/// Returns null when no disc tree registered a memory for the condition.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQMemory GetDiscMemory(IlrRtCondition condition)
		{
			return (IlrSEQMemory) discMemories[condition];
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void PutDiscMemory(IlrRtCondition condition, 
								   IlrSEQMemory   memory)
		{
			discMemories[condition] = memory;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ClearDiscMemories()
		{
			discMemories.Clear();
		}

		/// <summary>
		/// Chooses the strategy and sets hasAgenda before building, because every then and else
		/// block captures hasAgenda when it is created. Single-tuple mode always runs without an
		/// agenda. The agenda and stateful checks are made only while action-loop sharing is on;
		/// otherwise the tree is stateless with no agenda.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQTree MakeTree(RuleBase[] rules)
		{
			if (isSingleTupleMode)
			{
				this.hasAgenda = false;
				return MakeSingleTupleTree(rules); 
			}
			if (IsSharingActionLoops())
			{
				hasAgenda = IsAgendaRequired(rules);
				if (IsStatefulTreeRequired(rules))
				{
					return MakeStatefulTree(rules);
				}
				else
				{
					return MakeStatelessTree(rules);
				}
			}
			hasAgenda = false;
			return MakeStatelessTree(rules);
		}

		/// <summary>
		/// With AGENDA_AUTO an agenda is needed only for more than one rule. For example, two rules
		/// where one walks the store qualify, while a single rule never does, whatever its
		/// conditions.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool IsAgendaRequired(RuleBase[] rules)
		{
			switch (agendaMode)
			{
				case AGENDA_AUTO :
					return ((rules.Length > 1) && ExistsAgendaRule(rules));
				case AGENDA_OFF :
					return false;
				default :
					return true;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ExistsAgendaRule(RuleBase[] rules)
		{
			int length = rules.Length;
			for (int i = 0; i < length; i++)
			{
				RuleBase rule = rules[i];
				if (IsAgendaRule(rule))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A rule needs the agenda if any class condition has a null clause or the "in" clause.
		/// Only "from" conditions and non-class conditions leave it out.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool IsAgendaRule(RuleBase rule)
		{
			int length = rule.GetConditionCount();
			for (int i = 0; i < length; i++)
			{
				IlrRtCondition condition = rule.GetConditionAt(i);
				if (condition is IlrRtClassCondition)
				{
					IlrRtClassCondition cls = (IlrRtClassCondition) condition;
					string              clause = cls.clause;
					if (clause == null)
					{
						return true;
					}
					if (clause.Equals("in"))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// STATEFUL_ON always builds a stateful tree, and STATEFUL_AUTO builds one only if some
		/// rule is stateful.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool IsStatefulTreeRequired(RuleBase[] rules)
		{
			switch(statefulMode)
			{
				case STATEFUL_ON :
					return true;
				case STATEFUL_AUTO :
					return ExistsStatefulRule(rules);
				default :
					return false;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ExistsStatefulRule(RuleBase[] rules)
		{
			int length = rules.Length;
			for (int i = 0; i < length; i++)
			{
				RuleBase rule = rules[i];
				if (IsStatefulRule(rule))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The loop starts at 1, so the first condition never makes a rule stateful. A later class
		/// condition does if its clause is null, or if it is "in" over a top-level collection.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool IsStatefulRule(RuleBase rule)
		{
			int length = rule.GetConditionCount();
			for (int i = 1; i < length; i++)
			{
				IlrRtCondition condition = rule.GetConditionAt(i);
				if (condition is IlrRtClassCondition)
				{
					IlrRtClassCondition cls = (IlrRtClassCondition) condition;
					string              clause = cls.clause;
					if (clause == null)
					{
						return true;
					}
					if (clause.Equals("in"))
					{
						IlrRtValue enumerator = cls.enumerator;
						if (IsTopLevel(enumerator))
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The signature lists the classes of the enumerator-free class conditions. The rule is
		/// kept only if the strategy finds at least one way to call it on objectClasses.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool IsApplicableRule(RuleBase rule)
		{
			if ((objectClasses == null) || (objectClasses.Length == 0))
			{
				return true;
			}
			IlrReflectClass[] ruleSignature = GetRuleSignature(rule);
			int[][] indexes = ruleCallStrategy.GetRuleCallIndexes(ruleSignature, 
																  objectClasses);
			return (indexes.Length != 0);
		}

		/// <summary>
		/// Two passes: the first counts the enumerator-free class conditions to size the array, and
		/// the second fills it in condition order. For example, the conditions [A from store, B in
		/// x, evaluate, C from store] give [A, C].
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrReflectClass[] GetRuleSignature(RuleBase rule)
		{
			int length = GetRuleSignatureLength(rule); 
			IlrReflectClass[] signature = new IlrReflectClass[length];
			int index = 0;
			int conditionCount = rule.GetConditionCount();
			for (int i = 0; i < conditionCount; i++)
			{
				IlrRtCondition condition = rule.GetConditionAt(i);
				if (condition is IlrRtClassCondition)
				{
					IlrRtClassCondition cls = (IlrRtClassCondition) condition;
					IlrRtValue          enumerator = cls.enumerator;
					if (enumerator == null)
					{
						signature[index++] = cls.clazz;
					}
				}
			}
			return signature;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetRuleSignatureLength(RuleBase rule)
		{
			int length = 0;
			int conditionCount = rule.GetConditionCount();
			for (int i = 0; i < conditionCount; i++)
			{
				IlrRtCondition condition = rule.GetConditionAt(i);
				if (condition is IlrRtClassCondition)
				{
					IlrRtClassCondition cls = (IlrRtClassCondition) condition;
					IlrRtValue          enumerator = cls.enumerator;
					if (enumerator == null)
					{
						length++;
					}
				}
			}
			return length;
		}

		/// <summary>
		/// Also rebinds the positiveRest field to the new call, so later reads of the field share
		/// the same subroutine.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakePositiveRestCall()
		{
			MakeCall(positiveRest);
			return positiveRest;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeNegativeRestCall()
		{
			MakeCall(negativeRest);
			return negativeRest;
		}

		/// <summary>
		/// Wraps a continuation in a subroutine so that several branches can jump to it without
		/// copying it. A tree that is already a call gets a fresh call to the same subroutine
		/// rather than a nested one. Null stays null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeCall(IlrSEQTree tree)
		{
			if (tree == null)
			{
				return null;
			}
			IlrSEQCall call;
			if (tree is IlrSEQCall)
			{
				IlrSEQCall        oldCall = (IlrSEQCall) tree;
				IlrSEQSubRoutine  subRoutine = oldCall.GetSubRoutine();
				call = new IlrSEQCall(subRoutine);
				subRoutine.AddCall(call);
			}
			else
			{
				IlrSEQSubRoutine subRoutine = new IlrSEQSubRoutine(tree);
				call = new IlrSEQCall(subRoutine);
				subRoutine.AddCall(call);
			}
			// Rebinds whichever field held the wrapped tree, so nodes built afterwards in the same
			// frame refer to the call instead of the raw subtree.
			if (tree == positiveRest)
			{
				positiveRest = call;
			}
			if (tree == negativeRest)
			{
				negativeRest = call;
			}
			return call;
		}

		/// <summary>
		/// Starts from null and folds each applicable rule's tree in with Unify. Rules rejected by
		/// IsApplicableRule contribute null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeStatelessTree(RuleBase[] rules)
		{
			int length = rules.Length;
			IlrSEQTree tree = null;
			for (int i = 0; i < length; i++)
			{
				RuleBase rule = rules[i];
				IlrSEQTree subTree = MakeStatelessTree(rule);
				tree = Unify(tree, subTree);
			}
			return tree;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeStatelessTree(RuleBase rule)
		{
			if (IsApplicableRule(rule))
			{
				return MakeStatelessTree(rule, 0);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Builds from condition index to the end. The tree for index + 1 is built first and
		/// becomes the positive continuation of condition index. For example, with 2 conditions the
		/// call chain is index 0 → 1 → 2 (the then action), and the tree nests as
		/// cond0(cond1(action)).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeStatelessTree(RuleBase rule, int index)
		{
			int conditionCount = rule.GetConditionCount();
			// All conditions matched: run the rule's then block.
			if (index == conditionCount)
			{
				IlrSEQRuleThenBlock block = new IlrSEQRuleThenBlock(hasAgenda, rule);
				IlrSEQAction action = new IlrSEQAction(block);
				return action;
			}
			else if (index == (conditionCount-1)) 
			{
				// Only the last condition receives the else action as its negative continuation.
				// Earlier conditions fail with a null continuation.
				IlrRtCondition last = rule.GetConditionAt(index);
				IlrSEQTree tree = MakeStatelessTree(rule, (index + 1));
				IlrElseRule elseRule = rule.GetElsePart();
				if (elseRule == null)
				{
					IlrSEQTree stateless = MakeStatelessTree(last, tree, null);
					return stateless;
				}
				else
				{
					IlrSEQRuleElseBlock block = new IlrSEQRuleElseBlock(hasAgenda, rule);
					IlrSEQAction        action = new IlrSEQAction(block);
					IlrSEQTree          stateless = MakeStatelessTree(last, tree, action);
					return stateless;
				}
			}
			else
			{
				IlrRtCondition condition = rule.GetConditionAt(index);
				IlrSEQTree     tree = MakeStatelessTree(rule, (index + 1));
				IlrSEQTree     stateless = MakeStatelessTree(condition, tree, null);
				return stateless;
			}
		}

		/// <summary>
		/// The disc pass has to run before the join pass, because the join builders find their
		/// memories in discMemories. Both roots are marked not unifiable before they are merged.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeStatefulTree(RuleBase[] rules)
		{
			try
			{
				IlrSEQTree discTree = MakeDiscTree(rules);
				IlrSEQTree joinTree = MakeJoinTree(rules);
				if (discTree != null)
				{
					discTree.SetUnifiable(false);
				}
				if (joinTree != null)
				{
					joinTree.SetUnifiable(false);
				}
				return Unify(discTree, joinTree);
			}
			finally
			{
				// Empties the memory table even when building throws, so the next MakeTree starts
				// with no memories.
				ClearDiscMemories();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeDiscTree(RuleBase[] rules)
		{
			IlrSEQTree tree = null;
			int length = rules.Length;
			for (int i = 0; i < length; i++)
			{
				RuleBase rule = rules[i];
				IlrSEQTree subTree = MakeDiscTree(rule);
				tree = Unify(tree, subTree);
			}
			return tree;
		}

		/// <summary>
		/// Each condition of the rule gets its own disc tree with no continuation, and these trees
		/// are unified. Conditions without discriminant tests, or with unsupported enumerators,
		/// contribute null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeDiscTree(RuleBase rule)
		{
			IlrSEQTree tree = null;
			if (IsApplicableRule(rule))
			{
				int length = rule.GetConditionCount();
				for (int i = 0; i < length; i++)
				{
					IlrRtCondition condition = rule.GetConditionAt(i);
					IlrSEQTree subTree = MakeDiscTree(condition);
					tree = Unify(tree, subTree);
				}
			}
			return tree;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeJoinTree(RuleBase[] rules)
		{
			IlrSEQTree tree = null;
			int length = rules.Length;
			for (int i = 0; i < length; i++)
			{
				RuleBase rule = rules[i];
				IlrSEQTree subTree = MakeJoinTree(rule);
				tree = Unify(tree, subTree);
			}
			return tree;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeJoinTree(RuleBase rule)
		{
			if (IsApplicableRule(rule))
			{
				return MakeJoinTree(rule, 0);
			}
			else
			{
				return null;
			}
		}
		
		/// <summary>
		/// Same shape as the stateless recursion. Only the condition builder differs: it switches
		/// to JOIN_MODE, which reuses disc memories where they exist.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeJoinTree(RuleBase rule, int index)
		{
			int conditionCount = rule.GetConditionCount();
			if (index == conditionCount)
			{
				IlrSEQRuleThenBlock block = new IlrSEQRuleThenBlock(hasAgenda, rule);
				IlrSEQAction action = new IlrSEQAction(block);
				return action;
			}
			else if (index==(conditionCount-1)) 
			{
				IlrRtCondition last = rule.GetConditionAt(index);
				IlrSEQTree tree = MakeJoinTree(rule, (index + 1));
				IlrElseRule elseRule = rule.GetElsePart();
				if (elseRule == null)
				{
					IlrSEQTree join = MakeJoinTree(last, tree, null);
					return join;
				}
				else
				{
					IlrSEQRuleElseBlock block = new IlrSEQRuleElseBlock(hasAgenda, rule);
					IlrSEQAction        action = new IlrSEQAction(block);
					IlrSEQTree          join = MakeJoinTree(last, tree, action);
					return join;
				}
			}
			else
			{
				IlrRtCondition condition = rule.GetConditionAt(index);
				IlrSEQTree     tree = MakeJoinTree(rule, (index + 1));
				IlrSEQTree     join = MakeJoinTree(condition, tree, null);
				return join; 
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeSingleTupleTree(RuleBase[] rules)
		{
			int length = rules.Length;
			IlrSEQTree tree = null;
			for (int i = 0; i < length; i++)
			{
				RuleBase rule = rules[i];
				IlrSEQTree subTree = MakeSingleTupleTree(rule);
				tree = Unify(tree, subTree);
			}
			return tree;
		}

		/// <summary>
		/// Without objectClasses the rule is built the stateless way, which still emits the
		/// single-tuple null checks. Otherwise one mapped tree is built for each call index array,
		/// and the trees are unified.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeSingleTupleTree(RuleBase rule)
		{
			if (objectClasses == null)
			{
				return MakeStatelessTree(rule);
			}
			IlrReflectClass[] ruleSignature = GetRuleSignature(rule);
			int[][]           indexes = ruleCallStrategy.GetRuleCallIndexes(ruleSignature,
																			objectClasses); 
			int length = indexes.Length;
			IlrSEQTree tree = null;
			for (int i = 0; i < length; i++)
			{
				int[] indexArray = indexes[i];
				int[] tupleIndexes = GetTupleIndexes(rule, indexArray);
				IlrSEQTree subTree = MakeSingleTupleTree(rule, tupleIndexes);
				tree = Unify(tree, subTree);
			}
			return tree;
		}

		/// <summary>
		/// Produces one slot for each non-evaluate condition. A store condition takes the next call
		/// index in order, while a conditional condition with an enumerator, or any other
		/// non-evaluate condition, takes -1. For example, [A from store, evaluate, B from x] with
		/// callIndexes [2] gives [2, -1].
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int[] GetTupleIndexes(RuleBase rule, int[] callIndexes)
		{
			int conditionCount = rule.GetConditionCount();
			ArrayList indexList = new ArrayList();
			int i;
			int callIndex = 0;
			for (i = 0; i < conditionCount; i++)
			{
				IlrRtCondition condition = rule.GetConditionAt(i);
				if (condition is IlrSimpleClassCondition)
				{
					IlrSimpleClassCondition cls = (IlrSimpleClassCondition) condition;
					IlrRtValue          enumerator = cls.enumerator;
					if (enumerator == null)
					{
						int        index = callIndexes[callIndex++];
						int?       index_ren = GetIndexWrapper(index);
						indexList.Add(index_ren);
					}
					else
					{
						int?  index_ren = GetIndexWrapper(-1);
						indexList.Add(index_ren);
					}
				}
				else if (!(condition is IlrRtEvaluateCondition))
				{
					// Non-class conditions still take a position, but they are not fed from the
					// tuple.
					int?  index_ren = GetIndexWrapper(-1);
					indexList.Add(index_ren);
				}
			}
			// Pads with -1 for each position from conditionCount up to objectClasses.Length. For
			// example, 3 conditions with 5 object classes add 2 entries, and nothing is added when
			// there are no more classes than conditions.
			for (i = conditionCount; i < objectClasses.Length; i++)
			{
				int?  index_ren = GetIndexWrapper(-1);
				indexList.Add(index_ren);
			}
			int length = indexList.Count;
			int[] indexes = new int[length];
			for (i = 0; i < length; i++)
			{
				int? index_ren = (int?) indexList[i];
				int  index = (int) index_ren;
				indexes[i] = index;
			}
			return indexes;
		}

		/// <summary>
		/// Returns a nullable holding index. For -1 to 31 the value is kept in the slot at index +
		/// 1, and other indexes are returned without touching the cache. For example, index 4 uses
		/// key 5, and index 40 gives key 41, which is above 32 and so is not cached.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int? GetIndexWrapper(int index)
		{
			int key = index + 1;
			if ((key < 0) || (key > TUPLE_SIZE))
			{
				return index;
			}
			int? index_ren = indexWrappers[key];
			if (index_ren == null)
			{
				index_ren = index;
			}
			indexWrappers[key] = index_ren;
			return index_ren;
		}

		/// <summary>
		/// The mapping node carries the tuple slot assignment for this one way of calling the rule.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeSingleTupleTree(RuleBase rule, int[] tupleIndexes)
		{
			IlrSEQTree tree = MakeSingleTupleTree(rule, 0);
			IlrSEQTree mapped = new IlrSEQMapTuple(tupleIndexes, tree);
			return mapped;
		}

		/// <summary>
		/// Same shape as the stateless recursion, but each condition is built in SINGLE_TUPLE_MODE
		/// and no random wrapper is added.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeSingleTupleTree(RuleBase rule, int index)
		{
			int conditionCount = rule.GetConditionCount();
			if (index == conditionCount)
			{
				IlrSEQRuleThenBlock block = new IlrSEQRuleThenBlock(hasAgenda, rule);
				IlrSEQAction action = new IlrSEQAction(block);
				return action;
			}
			else if (index == (conditionCount-1)) 
			{
				IlrRtCondition last = rule.GetConditionAt(index);
				IlrSEQTree tree = MakeSingleTupleTree(rule, (index + 1));
				IlrElseRule elseRule = rule.GetElsePart();
				if (elseRule == null)
				{
					IlrSEQTree join = MakeSingleTupleTree(last, tree, null);
					return join;
				}
				else
				{
					IlrSEQRuleElseBlock block = new IlrSEQRuleElseBlock(hasAgenda, rule);
					IlrSEQAction        action = new IlrSEQAction(block);
					IlrSEQTree          join = MakeSingleTupleTree(last, tree, action);
					return join;
				}
			}
			else
			{
				IlrRtCondition condition = rule.GetConditionAt(index);
				IlrSEQTree     tree = MakeSingleTupleTree(rule, (index + 1));
				IlrSEQTree     join = MakeSingleTupleTree(condition, tree, null);
				return join; 
			}
		}

		/// <summary>
		/// Swaps mode for this one condition and restores it in finally, so nested builds of other
		/// kinds do not leak their mode. Agenda wrapping is applied to the result.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeStatelessTree(IlrRtCondition condition,
											 IlrSEQTree     positiveRest,
											 IlrSEQTree     negativeRest)
		{
			int oldMode = mode;
			mode      = STATELESS_MODE;
			try
			{
				IlrSEQTree tree = MakeTree(condition, positiveRest, negativeRest);
				IlrSEQTree rand = MakeRandTreeWhenAgenda(tree);
				return rand;
			}
			finally
			{
				mode = oldMode;
			}
		}

		/// <summary>
		/// Disc trees have no continuations. Their effect is to fill memories, and they are wrapped
		/// by MakeRandTree even when there is no agenda.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeDiscTree(IlrRtCondition condition)
		{
			int oldMode = mode;
			mode      = DISC_MODE;
			try
			{
				IlrSEQTree tree = MakeTree(condition, null, null);
				IlrSEQTree disc = MakeRandTree(tree);
				return disc;
			}
			finally
			{
				mode = oldMode;
			}
		}

		/// <summary>
		/// In random mode a tree that is already an IlrSEQRand is returned as is rather than
		/// wrapped twice.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeRandTree(IlrSEQTree tree)
		{
			if (tree == null)
			{
				return null;
			}
			if (isRandomMode)
			{
				if (tree is IlrSEQRand)
				{
					return tree;
				}
				IlrSEQRand rand = new IlrSEQRand();
				rand.AddTree(tree);
				return rand;
			}
			else
			{
				return tree;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeJoinTree(IlrRtCondition condition,
										IlrSEQTree     positiveRest,
										IlrSEQTree     negativeRest)
		{
			int oldMode = mode;
			mode = JOIN_MODE;
			try
			{
				IlrSEQTree tree   = MakeTree(condition, positiveRest, negativeRest);
				IlrSEQTree rand   = MakeRandTreeWhenAgenda(tree);
				return rand;
			}
			finally
			{
				mode = oldMode;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeRandTreeWhenAgenda(IlrSEQTree tree)
		{
			if (hasAgenda)
			{
				return MakeRandTree(tree);
			}
			else
			{
				return tree;
			}
		}

		/// <summary>
		/// No agenda wrapping here, matching the single-tuple path's hasAgenda of false.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeSingleTupleTree(IlrRtCondition condition,
											   IlrSEQTree     positiveRest,
											   IlrSEQTree     negativeRest)
		{
			int oldMode = mode;
			mode = SINGLE_TUPLE_MODE;
			try
			{
				return MakeTree(condition, positiveRest, negativeRest);
			}
			finally
			{
				mode = oldMode;
			}
		}

		/// <summary>
		/// Installs the continuations and the condition's tuple slot as the current state, then
		/// dispatches to the condition's ExploreCondition overload. The previous state is restored
		/// in finally, so the callers' rests survive even when building throws.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeTree(IlrRtCondition condition,
									IlrSEQTree     positiveRest,
									IlrSEQTree     negativeRest)
		{
			IlrSEQTree oldPositiveRest = this.positiveRest;
			IlrSEQTree oldNegativeRest = this.negativeRest;
			int        oldIndex        = this.index;
			this.positiveRest = positiveRest;
			this.negativeRest = negativeRest;
			this.index        = condition.index;
			try
			{
				IlrSEQTree tree = (IlrSEQTree) condition.ExploreCondition(this);
				return tree;
			}
			finally
			{
				this.positiveRest = oldPositiveRest; 
				this.negativeRest = oldNegativeRest; 
				this.index        = oldIndex; 
			}
		}

		/// <summary>
		/// SINGLE_TUPLE_MODE reuses the stateless builders, which check isSingleTupleMode
		/// themselves. An unknown mode throws.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreCondition(IlrRtEvaluateCondition condition)
		{
			switch (mode)
			{
				case STATELESS_MODE : 
					return MakeStatelessTree(condition);
				case DISC_MODE : 
					return MakeDiscTree(condition);
				case JOIN_MODE : 
					return MakeJoinTree(condition);
				case SINGLE_TUPLE_MODE : 
					return MakeStatelessTree(condition);
				default :
					throw new RuntimeException();
			}
		}

		/// <summary>
		/// Without an else part this condition adds no node and passes control straight to
		/// positiveRest. With one, the else part's tests decide between the two continuations.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeStatelessTree(IlrRtEvaluateCondition condition)
		{
			RuleBase    rule = condition.rule;
			IlrElseRule elseRule = rule.GetElsePart();
			if (elseRule == null)
			{
				return positiveRest;
			}
			ArrayList   tests = elseRule.tests;
			IlrSEQTree  test = MakeTestsTree(tests, positiveRest, negativeRest);
			IlrSEQTree  tree = MakeRandTreeWhenAgenda(test);
			return tree;
		}

		/// <summary>
		/// Evaluate conditions add nothing to the disc pass.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeDiscTree(IlrRtEvaluateCondition condition)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeJoinTree(IlrRtEvaluateCondition condition)
		{
			RuleBase    rule = condition.rule;
			IlrElseRule elseRule = rule.GetElsePart();
			if (elseRule == null)
			{
				return positiveRest;
			}
			ArrayList   tests = elseRule.tests;
			IlrSEQTree  test = MakeTestsTree(tests, positiveRest, negativeRest);
			IlrSEQTree  tree = MakeRandTreeWhenAgenda(test);
			return tree;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreCondition(IlrSimpleClassCondition condition)
		{
			switch (mode)
			{
				case STATELESS_MODE : 
					return MakeStatelessTree(condition);
				case DISC_MODE : 
					return MakeDiscTree(condition);
				case JOIN_MODE : 
					return MakeJoinTree(condition);
				case SINGLE_TUPLE_MODE : 
					return MakeStatelessTree(condition);
				default :
					throw new RuntimeException();
			}
		}

		/// <summary>
		/// The shape of the tree depends on the enumerator and its clause: none (store or tuple
		/// slot), "from" (a single value) or "in" (a collection). Any other clause throws.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeStatelessTree(IlrSimpleClassCondition condition)
		{
			IlrReflectClass type = condition.clazz;
			ArrayList       tests = GetStatelessTreeTests(condition);
			IlrRtValue      enumerator = condition.enumerator;
			string          clause = condition.clause;
			if (enumerator == null)
			{
				// In single-tuple mode the object is already in slot index, so the builder checks
				// it for null instead of walking the store. A null slot goes to negativeRest.
				if (isSingleTupleMode)
				{
					// The continuation is wrapped into a call first, because the same negativeRest
					// is reached both from the tests and from the null check built below.
					IlrSEQTree testTree = MakeTestsTree(tests, positiveRest,
					                                    MakeNegativeRestCall());
					IlrSEQTree randTree = MakeRandTreeWhenAgenda(testTree);
					IlrSEQTree tupleTree = new IlrSEQIfNull(index, negativeRest, 
															randTree);
					return tupleTree;
                }
                else
                {
					IlrSEQTree testTree = MakeTestsTree(tests, positiveRest, negativeRest);
					IlrSEQTree randTree = MakeRandTreeWhenAgenda(testTree);
					// Walks every store object of the type into slot index and runs the tests for
					// each one. A failed test goes to negativeRest rather than stopping the walk.
					IlrSEQStoreForeach walkTree = new IlrSEQStoreForeach(index, type, randTree);
					walkTree.SetUnifiable(isSharingActionLoops); 
					return walkTree;
                }
			}
			// "from" loads one value into the slot. A null check is enough when the value's static
			// type is already a subtype of the condition class; otherwise a runtime type check
			// guards the tests.
			if (clause.Equals("from"))
			{
				IlrReflectClass objectType = enumerator.type;
				IlrSEQSeq       seq = new IlrSEQSeq();
				IlrSEQTree      load = new IlrSEQLoadValue(index, enumerator);
				IlrSEQTree      test = MakeTestsTree(tests, positiveRest,
													 MakeNegativeRestCall());
				IlrSEQTree      rand = MakeRandTreeWhenAgenda(test);
				seq.AddTree(load);
				if (IsSubTypeOf(objectType, type))
				{
					IlrSEQTree ifnull = new IlrSEQIfNull(index, negativeRest, rand);
					seq.AddTree(ifnull);
				}
				else
				{
					IlrSEQTree iftype = new IlrSEQIfType(index, type, rand, negativeRest);
					seq.AddTree(iftype);
				}
				return seq;
			}
			// "in" iterates the collection into the slot. Array collections whose component type
			// fits need only a null check, and every other collection gets a type check for each
			// element.
			if (clause.Equals("in"))
			{
				IlrReflectClass collectionType = enumerator.type;
				IlrSEQValueForeach valueForeach = new IlrSEQValueForeach();
				IlrSEQTree         test = MakeTestsTree(tests, positiveRest,
														MakeNegativeRestCall());
				IlrSEQTree         rand = MakeRandTreeWhenAgenda(test);
				valueForeach.SetUnifiable(isSharingActionLoops);
				valueForeach.SetIndex(index);
				valueForeach.SetCollection(enumerator);
				if (IsComponentSubTypeOf(collectionType, type))
				{
					IlrSEQTree ifnull = new IlrSEQIfNull(index, negativeRest, rand);
					valueForeach.SetBody(ifnull);
				}
				else
				{
					IlrSEQTree iftype = new IlrSEQIfType(index, type, rand, negativeRest);
					valueForeach.SetBody(iftype);
				}
				return valueForeach;
			}
			throw new RuntimeException();
		}

		/// <summary>
		/// The discriminant tests run before the join tests. When one list is empty the other list
		/// itself is returned rather than a copy.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList GetStatelessTreeTests(IlrRtClassCondition condition)
		{
			ArrayList discs = condition.discs;
			ArrayList joins = condition.joins;
			if (discs.Count == 0)
			{
				return joins;
			}
			if (joins.Count == 0)
			{
				return discs;
			}
			ArrayList result = new ArrayList();
			result.AddRange(discs);
			result.AddRange(joins);
			return result;
		}

		/// <summary>
		/// Walks the store, runs only the discriminant tests and adds each passing object to a new
		/// memory. The memory is registered under the condition for the join pass.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeDiscTree(IlrSimpleClassCondition condition)
		{
			IlrRtValue enumerator = condition.enumerator;
			string     clause = condition.clause;
			if (enumerator == null)
			{
				ArrayList discs = condition.discs;
				// Without discriminant tests no memory is made, and the join pass falls back to
				// the stateless build for this condition.
				if (discs.Count == 0)
				{
					return null;
				}
				IlrReflectClass type = condition.clazz;
				IlrSEQMemory    memory = new IlrSEQMemory(type);
				IlrSEQMemoryAdd memoryAdd = new IlrSEQMemoryAdd(index, memory);
				IlrSEQTree      test = MakeTestsTree(discs, memoryAdd, null);
				IlrSEQTree      rand = MakeRandTree(test);
				IlrSEQStoreForeach walkTree = new IlrSEQStoreForeach(index, type, rand);
				walkTree.AddMemory(memory);
				PutDiscMemory(condition, memory);
				return walkTree; 
			}
			// "from" conditions are never memorized.
			if (clause.Equals("from"))
			{
				return null;
			}
			if (clause.Equals("in"))
			{
				// Only collections that do not depend on object variables are walked here. This
				// pass runs per condition, outside any rule chain.
				if (!IsTopLevel(enumerator))
				{
					return null;
				}
				ArrayList discs = condition.discs;
				if (discs.Count == 0)
				{
					return null;
				}
				IlrReflectClass valueForeach = enumerator.type;
				IlrSEQValueForeach collection = new IlrSEQValueForeach();
				IlrReflectClass elementType = condition.clazz;
				IlrSEQMemory memory = new IlrSEQMemory(elementType);
				IlrSEQMemoryAdd memoryAdd = new IlrSEQMemoryAdd(index, memory);
				IlrSEQTree test = MakeTestsTree(discs, memoryAdd, null);
				IlrSEQTree rand = MakeRandTree(test);
				collection.SetIndex(index);
				collection.SetCollection(enumerator);
				if (IsComponentSubTypeOf(valueForeach, elementType))
				{
					IlrSEQTree ifnull = new IlrSEQIfNull(index, null, rand);
					collection.SetBody(ifnull);
				}
				else
				{
					IlrSEQTree iftype = new IlrSEQIfType(index, elementType, rand, null);
					collection.SetBody(iftype);
				}
				collection.AddMemory(memory);
				PutDiscMemory(condition, memory);
				return collection; 
			}
			throw new RuntimeException();
		}

		/// <summary>
		/// Walks the memory filled in the disc pass and runs only the join tests, because the
		/// discriminant tests were already applied when the memory was filled.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeJoinTree(IlrSimpleClassCondition condition)
		{
			IlrRtValue enumerator = condition.enumerator;
			string     clause = condition.clause;
			if (enumerator == null)
			{
				IlrSEQMemory memory = GetDiscMemory(condition);
				if (memory == null)
				{
					return MakeStatelessTree(condition);
				}
				ArrayList      joins = condition.joins;
				IlrSEQTree     test = MakeTestsTree(joins, positiveRest, negativeRest);
				IlrSEQTree     rand = MakeRandTreeWhenAgenda(test);
				IlrSEQMemoryForeach walkMemory = new IlrSEQMemoryForeach(index, memory, rand);
				walkMemory.SetUnifiable(isSharingActionLoops); 
				return walkMemory;
			}
			// "from" conditions always use the stateless form, since the disc pass makes no memory
			// for them.
			if (clause.Equals("from"))
			{
				return MakeStatelessTree(condition);
			}
			if (clause.Equals("in"))
			{
				IlrSEQMemory memory = GetDiscMemory(condition);
				if (memory == null)
				{
					return MakeStatelessTree(condition);
				}
				ArrayList      joins = condition.joins;
				IlrSEQTree     test = MakeTestsTree(joins, positiveRest, negativeRest);
				IlrSEQTree     rand = MakeRandTreeWhenAgenda(test);
				IlrSEQMemoryForeach walkMemory = new IlrSEQMemoryForeach(index, memory, rand);
				walkMemory.SetUnifiable(isSharingActionLoops);
				return walkMemory;
			}
			throw new RuntimeException();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreCondition(IlrNotClassCondition condition)
		{
			switch (mode)
			{
				case STATELESS_MODE : 
					return MakeStatelessTree(condition);
				case DISC_MODE : 
					return MakeDiscTree(condition);
				case JOIN_MODE : 
					return MakeJoinTree(condition);
				case SINGLE_TUPLE_MODE : 
					return MakeStatelessTree(condition);
				default :
					throw new RuntimeException();
			}
		}

		/// <summary>
		/// A negative condition: the tests send matching objects to IlrSEQFound, which sets a
		/// register, and once the search ends IlrSEQIfFound picks the continuation. Its branches
		/// are given as negativeRest then positiveRest, the reverse of the exists builder.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeStatelessTree(IlrNotClassCondition condition)
		{
			IlrReflectClass type = condition.clazz;
			ArrayList       tests = GetStatelessTreeTests(condition);
			IlrRtValue      enumerator = condition.enumerator;
			string          clause = condition.clause;
			if (enumerator == null)
			{
				// Single-tuple mode has no store search for negated conditions.
				if (isSingleTupleMode)
				{
					throw new NotSupportedException();
				}
				IlrSEQFindRegister findRegister = new IlrSEQFindRegister();
				IlrSEQFound        found = new IlrSEQFound(findRegister);
				IlrSEQIfFound      ifFound = new IlrSEQIfFound(findRegister, negativeRest, positiveRest);
				IlrSEQTree         test = MakeTestsTree(tests, found, null);
				IlrSEQTree         rand = MakeRandTree(test);
				IlrSEQStoreFind    find = new IlrSEQStoreFind(index, type, rand, ifFound);
				find.AddRegister(findRegister);
				return find;
			}
			if (clause.Equals("from"))
			{
				IlrReflectClass objectType = enumerator.type;
				IlrSEQSeq       seq = new IlrSEQSeq();
				IlrSEQTree      load = new IlrSEQLoadValue(index, enumerator);
				// The continuations are swapped: passing the tests means the object exists, so
				// control goes to negativeRest, and failing goes to a call of positiveRest.
				IlrSEQTree      test = MakeTestsTree(tests, negativeRest,
													 MakePositiveRestCall());
				IlrSEQTree      rand = MakeRandTreeWhenAgenda(test);
				seq.AddTree(load);
				if (IsSubTypeOf(objectType, type))
				{
					// A null value or a value of the wrong type counts as no match, so the
					// alternative branch here is positiveRest.
					IlrSEQTree ifnull = new IlrSEQIfNull(index, positiveRest, rand);
					seq.AddTree(ifnull);
				}
				else
				{
					IlrSEQTree iftype = new IlrSEQIfType(index, type, rand, positiveRest);
					seq.AddTree(iftype);
				}
				return seq;
			}
			if (clause.Equals("in"))
			{
				IlrReflectClass  collectionType = enumerator.type;
				IlrSEQFindRegister findRegister = new IlrSEQFindRegister();
				IlrSEQFound        found = new IlrSEQFound(findRegister);
				IlrSEQIfFound      ifFound = new IlrSEQIfFound(findRegister, negativeRest, positiveRest);
				IlrSEQTree         test = MakeTestsTree(tests, found, null);
				IlrSEQTree         rand = MakeRandTree(test);
				IlrSEQValueFind    valueFind = new IlrSEQValueFind(index, enumerator, null, ifFound);
				valueFind.AddRegister(findRegister);
				if (IsComponentSubTypeOf(collectionType, type))
				{
					IlrSEQTree ifnull = new IlrSEQIfNull(index, null, rand);
					valueFind.SetBody(ifnull);
				}
				else
				{
					IlrSEQTree iftype = new IlrSEQIfType(index, type, rand, null);
					valueFind.SetBody(iftype);
				}
				return valueFind;
			}
			throw new RuntimeException();
		}

		/// <summary>
		/// Builds the same memory as the positive disc builder, but refuses single-tuple mode.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeDiscTree(IlrNotClassCondition condition)
		{
			IlrRtValue  enumerator = condition.enumerator;
			string      clause = condition.clause;
			if (enumerator == null)
			{
				if (isSingleTupleMode)
				{
					throw new NotSupportedException();
				}
				ArrayList discs = condition.discs;
				if (discs.Count == 0)
				{
					return null;
				}
				IlrReflectClass type = condition.clazz;
				IlrSEQMemory    memory = new IlrSEQMemory(type);
				IlrSEQMemoryAdd memoryAdd = new IlrSEQMemoryAdd(index, memory);
				IlrSEQTree      test = MakeTestsTree(discs, memoryAdd, null);
				IlrSEQTree      rand = MakeRandTree(test);
				IlrSEQStoreForeach walkTree = new IlrSEQStoreForeach(index, type, rand);
				walkTree.AddMemory(memory);
				PutDiscMemory(condition, memory);
				return walkTree; 
			}
			if (clause.Equals("from"))
			{
				return null;
			}
			if (clause.Equals("in"))
			{
				if (!IsTopLevel(enumerator))
				{
					return null;
				}
				ArrayList discs = condition.discs;
				if (discs.Count == 0)
				{
					return null;
				}
				IlrReflectClass valueForeach = enumerator.type;
				IlrSEQValueForeach collection = new IlrSEQValueForeach();
				IlrReflectClass elementType = condition.clazz;
				IlrSEQMemory memory = new IlrSEQMemory(elementType);
				IlrSEQMemoryAdd memoryAdd = new IlrSEQMemoryAdd(index, memory);
				IlrSEQTree test = MakeTestsTree(discs, memoryAdd, null);
				IlrSEQTree rand = MakeRandTree(test);
				collection.SetIndex(index);
				collection.SetCollection(enumerator);
				if (IsComponentSubTypeOf(valueForeach, elementType))
				{
					IlrSEQTree ifnull = new IlrSEQIfNull(index, null, rand);
					collection.SetBody(ifnull);
				}
				else
				{
					IlrSEQTree iftype = new IlrSEQIfType(index, elementType, rand, null);
					collection.SetBody(iftype);
				}
				collection.AddMemory(memory);
				PutDiscMemory(condition, memory);
				return collection; 
			}
			throw new RuntimeException();
		}

		/// <summary>
		/// Searches the disc memory with the join tests only. When no memory was registered it
		/// falls back to the full stateless search.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeJoinTree(IlrNotClassCondition condition)
		{
			IlrRtValue enumerator = condition.enumerator;
			string     clause = condition.clause;
			if (enumerator == null)
			{
				if (isSingleTupleMode)
				{
					throw new NotSupportedException();
				}
				IlrSEQMemory memory = GetDiscMemory(condition);
				if (memory == null)
				{
					return MakeStatelessTree(condition);
				}
				ArrayList       joins = condition.joins;
				IlrSEQFindRegister findRegister = new IlrSEQFindRegister();
				IlrSEQFound        found = new IlrSEQFound(findRegister);
				IlrSEQIfFound      ifFound = new IlrSEQIfFound(findRegister, negativeRest, positiveRest);
				IlrSEQTree         test = MakeTestsTree(joins, found, null);
				IlrSEQTree         rand = MakeRandTree(test);
				IlrSEQMemoryFind   find = new IlrSEQMemoryFind(index, memory, rand, ifFound);
				find.AddRegister(findRegister);
				return find;
			}
			if (clause.Equals("from"))
			{
				return MakeStatelessTree(condition);
			}
			if (clause.Equals("in"))
			{
				IlrSEQMemory memory = GetDiscMemory(condition);
				if (memory == null)
				{
					return MakeStatelessTree(condition);
				}
				ArrayList          joins = condition.joins;
				IlrSEQFindRegister findRegister = new IlrSEQFindRegister();
				IlrSEQFound        found = new IlrSEQFound(findRegister);
				IlrSEQIfFound      ifFound = new IlrSEQIfFound(findRegister, negativeRest, positiveRest);
				IlrSEQTree         test = MakeTestsTree(joins, found, null);
				IlrSEQTree         rand = MakeRandTree(test);
				IlrSEQMemoryFind   find = new IlrSEQMemoryFind(index, memory, rand, ifFound);
				find.AddRegister(findRegister);
				return find;
			}
			throw new RuntimeException();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreCondition(IlrExistsClassCondition condition)
		{
			switch (mode)
			{
				case STATELESS_MODE : 
					return MakeStatelessTree(condition);
				case DISC_MODE : 
					return MakeDiscTree(condition);
				case JOIN_MODE :
					return MakeJoinTree(condition);
				case SINGLE_TUPLE_MODE : 
					return MakeStatelessTree(condition);
				default :
					throw new RuntimeException();
			}
		}

		/// <summary>
		/// The register logic matches the negated form, but IlrSEQIfFound gets positiveRest first
		/// and negativeRest second.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeStatelessTree(IlrExistsClassCondition condition)
		{
			IlrReflectClass type = condition.clazz;
			ArrayList       tests = GetStatelessTreeTests(condition);
			IlrRtValue      enumerator = condition.enumerator;
			string          clause = condition.clause;
			if (enumerator == null)
			{
				if (isSingleTupleMode)
				{
					throw new NotSupportedException();
				}
				IlrSEQFindRegister findRegister = new IlrSEQFindRegister();
				IlrSEQFound        found = new IlrSEQFound(findRegister);
				IlrSEQIfFound      ifFound = new IlrSEQIfFound(findRegister, positiveRest, negativeRest);
				IlrSEQTree         test = MakeTestsTree(tests, found, null);
				IlrSEQTree         rand = MakeRandTree(test);
				IlrSEQStoreFind    find = new IlrSEQStoreFind(index, type, rand, ifFound);
				find.AddRegister(findRegister);
				return find;
			}
			if (clause.Equals("from"))
			{
				IlrReflectClass objectType = enumerator.type;
				IlrSEQSeq       seq = new IlrSEQSeq();
				IlrSEQTree      load = new IlrSEQLoadValue(index, enumerator);
				// "from" behaves like a plain positive "from" condition, because a single value
				// exists exactly when it passes.
				IlrSEQTree      test = MakeTestsTree(tests, positiveRest,
													 MakeNegativeRestCall());
				IlrSEQTree      rand = MakeRandTreeWhenAgenda(test);
				seq.AddTree(load);
				if (IsSubTypeOf(objectType, type))
				{
					IlrSEQTree ifnull = new IlrSEQIfNull(index, negativeRest, rand);
					seq.AddTree(ifnull);
				}
				else
				{
					IlrSEQTree iftype = new IlrSEQIfType(index, type, rand, negativeRest);
					seq.AddTree(iftype);
				}
				return seq;
			}
			if (clause.Equals("in"))
			{
				IlrReflectClass  collectionType = enumerator.type;
				IlrSEQFindRegister findRegister = new IlrSEQFindRegister();
				IlrSEQFound        found = new IlrSEQFound(findRegister);
				IlrSEQIfFound      ifFound = new IlrSEQIfFound(findRegister, positiveRest, negativeRest);
				IlrSEQTree         test = MakeTestsTree(tests, found, null);
				IlrSEQTree         rand = MakeRandTree(test);
				IlrSEQValueFind    valueFind = new IlrSEQValueFind(index, enumerator, null, ifFound);
				valueFind.AddRegister(findRegister);
				if (IsComponentSubTypeOf(collectionType, type))
				{
					IlrSEQTree ifnull = new IlrSEQIfNull(index, null, rand);
					valueFind.SetBody(ifnull);
				}
				else
				{
					IlrSEQTree iftype = new IlrSEQIfType(index, type, rand, null);
					valueFind.SetBody(iftype);
				}
				return valueFind;
			}
			throw new RuntimeException();
		}

		/// <summary>
		/// Identical memory building to the other disc builders, registered under this condition.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeDiscTree(IlrExistsClassCondition condition)
		{
			IlrRtValue enumerator = condition.enumerator;
			string     clause = condition.clause;
			if (enumerator == null)
			{
				if (isSingleTupleMode)
				{
					throw new NotSupportedException();
				}
				ArrayList discs = condition.discs;
				if (discs.Count == 0)
				{
					return null;
				}
				IlrReflectClass type = condition.clazz;
				IlrSEQMemory    memory = new IlrSEQMemory(type);
				IlrSEQMemoryAdd memoryAdd = new IlrSEQMemoryAdd(index, memory);
				IlrSEQTree      test = MakeTestsTree(discs, memoryAdd, null);
				IlrSEQTree      rand = MakeRandTree(test);
				IlrSEQStoreForeach walkTree = new IlrSEQStoreForeach(index, type, rand);
				walkTree.AddMemory(memory);
				PutDiscMemory(condition, memory);
				return walkTree; 
			}
			if (clause.Equals("from"))
			{
				return null;
			}
			if (clause.Equals("in"))
			{
				if (!IsTopLevel(enumerator))
				{
					return null;
				}
				ArrayList discs = condition.discs;
				if (discs.Count == 0)
				{
					return null;
				}
				IlrReflectClass valueForeach = enumerator.type;
				IlrSEQValueForeach collection = new IlrSEQValueForeach();
				IlrReflectClass elementType = condition.clazz;
				IlrSEQMemory memory = new IlrSEQMemory(elementType);
				IlrSEQMemoryAdd memoryAdd = new IlrSEQMemoryAdd(index, memory);
				IlrSEQTree test = MakeTestsTree(discs, memoryAdd, null);
				IlrSEQTree rand = MakeRandTree(test);
				collection.SetIndex(index);
				collection.SetCollection(enumerator);
				if (IsComponentSubTypeOf(valueForeach, elementType))
				{
					IlrSEQTree ifnull = new IlrSEQIfNull(index, null, rand);
					collection.SetBody(ifnull);
				}
				else
				{
					IlrSEQTree iftype = new IlrSEQIfType(index, elementType, rand, null);
					collection.SetBody(iftype);
				}
				collection.AddMemory(memory);
				PutDiscMemory(condition, memory);
				return collection; 
			}
			throw new RuntimeException();
		}

		/// <summary>
		/// Same search over the disc memory as the negated join, with the IlrSEQIfFound branches in
		/// the exists order.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeJoinTree(IlrExistsClassCondition condition)
		{
			IlrRtValue enumerator = condition.enumerator;
			string     clause = condition.clause;
			if (enumerator == null)
			{
				if (isSingleTupleMode)
				{
					throw new NotSupportedException();
				}
				IlrSEQMemory memory = GetDiscMemory(condition);
				if (memory == null)
				{
					return MakeStatelessTree(condition);
				}
				ArrayList      joins = condition.joins;
				IlrSEQFindRegister findRegister = new IlrSEQFindRegister();
				IlrSEQFound        found = new IlrSEQFound(findRegister);
				IlrSEQIfFound      ifFound = new IlrSEQIfFound(findRegister, positiveRest, negativeRest);
				IlrSEQTree         test = MakeTestsTree(joins, found, null);
				IlrSEQTree         rand = MakeRandTree(test);
				IlrSEQMemoryFind   find = new IlrSEQMemoryFind(index, memory, rand, ifFound);
				find.AddRegister(findRegister);
				return find;
			}
			if (clause.Equals("from"))
			{
				return MakeStatelessTree(condition);
			}
			if (clause.Equals("in"))
			{
				IlrSEQMemory memory = GetDiscMemory(condition);
				if (memory == null)
				{
					return MakeStatelessTree(condition);
				}
				ArrayList          joins = condition.joins;
				IlrSEQFindRegister findRegister = new IlrSEQFindRegister();
				IlrSEQFound        found = new IlrSEQFound(findRegister);
				IlrSEQIfFound      ifFound = new IlrSEQIfFound(findRegister, positiveRest, negativeRest);
				IlrSEQTree         test = MakeTestsTree(joins, found, null);
				IlrSEQTree         rand = MakeRandTree(test);
				IlrSEQMemoryFind   find = new IlrSEQMemoryFind(index, memory, rand, ifFound);
				find.AddRegister(findRegister);
				return find;
			}
			throw new RuntimeException();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreCondition(IlrCollectClassCondition condition)
		{
			switch (mode)
			{
				case STATELESS_MODE : 
					return MakeStatelessTree(condition);
				case DISC_MODE : 
					return MakeDiscTree(condition);
				case JOIN_MODE :
					return MakeJoinTree(condition);
				case SINGLE_TUPLE_MODE : 
					return MakeStatelessTree(condition);
				default :
					throw new RuntimeException();
			}
		}

		/// <summary>
		/// Objects that pass the tests are added to an IlrSEQCollector. After collection, the
		/// collectTests tree decides between the two continuations, so the rule's continuations run
		/// from the collector rather than once for each object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeStatelessTree(IlrCollectClassCondition condition)
		{
			IlrReflectClass type = condition.clazz;
			IlrRtValue      collector = condition.collector;
			ArrayList       tests = GetStatelessTreeTests(condition);
			ArrayList       collectTests = condition.collectTests;
			IlrRtValue      enumerator = condition.enumerator;
			if (enumerator == null)
			{
				if (isSingleTupleMode)
				{
					throw new NotSupportedException();
				}
				IlrSEQTree         collectTest = MakeTestsTree(collectTests, positiveRest, negativeRest);
				IlrSEQCollector    collector_ren = new IlrSEQCollector(collector, collectTest);
				IlrSEQCollectorAdd collectorAdd = new IlrSEQCollectorAdd(index, collector_ren);
				// Per-object tests have no failure continuation: an object that fails is simply
				// not collected.
				IlrSEQTree         test = MakeTestsTree(tests, collectorAdd, null);
				IlrSEQTree         rand = MakeRandTree(test);
				IlrSEQStoreCollect storeCollect = new IlrSEQStoreCollect(index, type, rand);
				storeCollect.SetUnifiable(isSharingActionLoops); 
				storeCollect.AddCollector(collector_ren);
				return storeCollect;
			}
			string clause = condition.clause;
			bool isFrom = clause.Equals("from");
			bool isIn = clause.Equals("in");
			if (isFrom || isIn)
			{
				IlrReflectClass objectType = enumerator.type;
				// "from" compares the value's type directly, while "in" compares the array
				// component type. The body then uses a null check or a type check, neither with an
				// alternative branch.
				bool isSubTypeOf = isFrom ? IsSubTypeOf(objectType, type)
									  	  : IsComponentSubTypeOf(objectType, type);
				IlrSEQTree         collectTest = MakeTestsTree(collectTests, positiveRest, negativeRest);
				IlrSEQCollector    collector_ren = new IlrSEQCollector(collector, collectTest);
				IlrSEQCollectorAdd collectorAdd = new IlrSEQCollectorAdd(index, collector_ren);
				IlrSEQTree         test = MakeTestsTree(tests, collectorAdd, null);
				IlrSEQTree         rand = MakeRandTree(test);
				// isFrom tells the collect node whether the enumerator is a single value or a
				// collection.
				IlrSEQValueCollect valueCollect = new IlrSEQValueCollect(index, enumerator, null, isFrom);
				valueCollect.SetUnifiable(isSharingActionLoops); 
				valueCollect.AddCollector(collector_ren);
				if (isSubTypeOf)
				{
					IlrSEQTree ifnull = new IlrSEQIfNull(index, null, rand);
					valueCollect.SetBody(ifnull);
				}
				else
				{
					IlrSEQTree iftype = new IlrSEQIfType(index, type, rand, null);
					valueCollect.SetBody(iftype);
				}
				return valueCollect;
			}
			throw new RuntimeException();
		}

		/// <summary>
		/// Same memory building as the other disc builders. The collector itself is built only in
		/// the join pass.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeDiscTree(IlrCollectClassCondition condition)
		{
			IlrRtValue enumerator = condition.enumerator;
			string     clause = condition.clause;
			if (enumerator == null)
			{
				if (isSingleTupleMode)
				{
					throw new NotSupportedException();
				}
				ArrayList discs = condition.discs;
				if (discs.Count == 0)
				{
					return null;
				}
				IlrReflectClass type = condition.clazz;
				IlrSEQMemory    memory = new IlrSEQMemory(type);
				IlrSEQMemoryAdd memoryAdd = new IlrSEQMemoryAdd(index, memory);
				IlrSEQTree      test = MakeTestsTree(discs, memoryAdd, null);
				IlrSEQTree      rand = MakeRandTree(test);
				IlrSEQStoreForeach walkTree = new IlrSEQStoreForeach(index, type, rand);
				walkTree.AddMemory(memory);
				PutDiscMemory(condition, memory);
				return walkTree; 
			}
			if (clause.Equals("from"))
			{
				return null;
			}
			if (clause.Equals("in"))
			{
				if (!IsTopLevel(enumerator))
				{
					return null;
				}
				ArrayList discs = condition.discs;
				if (discs.Count == 0)
				{
					return null;
				}
				IlrReflectClass valueForeach = enumerator.type;
				IlrSEQValueForeach collection = new IlrSEQValueForeach();
				IlrReflectClass elementType = condition.clazz;
				IlrSEQMemory memory = new IlrSEQMemory(elementType);
				IlrSEQMemoryAdd memoryAdd = new IlrSEQMemoryAdd(index, memory);
				IlrSEQTree test = MakeTestsTree(discs, memoryAdd, null);
				IlrSEQTree rand = MakeRandTree(test);
				collection.SetIndex(index);
				collection.SetCollection(enumerator);
				if (IsComponentSubTypeOf(valueForeach, elementType))
				{
					IlrSEQTree ifnull = new IlrSEQIfNull(index, null, rand);
					collection.SetBody(ifnull);
				}
				else
				{
					IlrSEQTree iftype = new IlrSEQIfType(index, elementType, rand, null);
					collection.SetBody(iftype);
				}
				collection.AddMemory(memory);
				PutDiscMemory(condition, memory);
				return collection; 
			}
			throw new RuntimeException();
		}

		/// <summary>
		/// Fills the collector from the disc memory, running only the join tests. The collectTests
		/// continuations are the same as in the stateless form.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeJoinTree(IlrCollectClassCondition condition)
		{
			IlrRtValue enumerator = condition.enumerator;
			string     clause = condition.clause;
			if (enumerator == null)
			{
				if (isSingleTupleMode)
				{
					throw new NotSupportedException();
				}
				IlrSEQMemory memory = GetDiscMemory(condition);
				if (memory == null)
				{
					return MakeStatelessTree(condition);
				}
				IlrRtValue      collector = condition.collector;
				ArrayList       joins = condition.joins;
				ArrayList       collectTests = condition.collectTests;
				IlrSEQTree         collectTest = MakeTestsTree(collectTests, positiveRest, negativeRest);
				IlrSEQCollector    collector_ren = new IlrSEQCollector(collector, collectTest);
				IlrSEQCollectorAdd collectorAdd = new IlrSEQCollectorAdd(index, collector_ren);
				IlrSEQTree         test = MakeTestsTree(joins, collectorAdd, null);
				IlrSEQTree         rand = MakeRandTree(test);
				IlrSEQMemoryCollect memoryCollect = new IlrSEQMemoryCollect(index, memory, rand);
				memoryCollect.SetUnifiable(isSharingActionLoops); 
				memoryCollect.AddCollector(collector_ren);
				return memoryCollect;
			}
			if (clause.Equals("from"))
			{
				return MakeStatelessTree(condition);
			}
			if (clause.Equals("in"))
			{
				IlrSEQMemory memory = GetDiscMemory(condition);
				if (memory == null)
				{
					return MakeStatelessTree(condition);
				}
				ArrayList          joins = condition.joins;
				IlrRtValue      collector = condition.collector;
				ArrayList       collectTests = condition.collectTests;
				IlrSEQTree         collectTest = MakeTestsTree(collectTests, positiveRest, negativeRest);
				IlrSEQCollector    collector_ren = new IlrSEQCollector(collector, collectTest);
				IlrSEQCollectorAdd collectorAdd = new IlrSEQCollectorAdd(index, collector_ren);
				IlrSEQTree         test = MakeTestsTree(joins, collectorAdd, null);
				IlrSEQTree         rand = MakeRandTree(test);
				IlrSEQMemoryCollect memoryCollect = new IlrSEQMemoryCollect(index, memory, rand);
				memoryCollect.SetUnifiable(isSharingActionLoops); 
				memoryCollect.AddCollector(collector_ren);
				return memoryCollect;
			}
			throw new RuntimeException();
		}

		/// <summary>
		/// Time conditions cannot be compiled into a sequential tree.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreCondition(IlrRtTimeCondition condition)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// A continuation is marked unique only when one is present, so SetUnique is never called
		/// on null through this overload.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeTestsTree(ArrayList tests, 
										 IlrSEQTree positiveRest, 
										 IlrSEQTree negativeRest)
		{
			return MakeTestsTree(tests,
								 positiveRest,
								 negativeRest,
								 (positiveRest != null),
								 (negativeRest != null));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeTestsTree(ArrayList tests, 
										 IlrSEQTree positiveRest, 
										 IlrSEQTree negativeRest,
										 bool isPositiveUnique,
										 bool isNegativeUnique)
		{
			int length = tests.Count;
			IlrRtTest[] array = new IlrRtTest[length];
			// Copies the ArrayList into a typed array, because the and/or builders index into
			// arrays.
			IlrRtTest[] ts = (IlrRtTest[]) ILOG.J2CsMapping.Collections.Collections.ToArray(tests, array);
			IlrSEQTree tree = MakeAndTree(ts, 
										  0, 
										  positiveRest, 
										  negativeRest,
										  isPositiveUnique,
										  isNegativeUnique);
			return tree;
		}

		/// <summary>
		/// Builds the tests as a chain. Each test's success leads to the chain for the remaining
		/// tests, and every failure leads to a call of one shared negativeRest subroutine. For
		/// example, [t1, t2] with P and N gives IfTest(t1, IfTest(t2, P, call N), call N), where
		/// both calls share one subroutine.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeAndTree(IlrRtTest[]  tests, 
									   int          index,  
									   IlrSEQTree   positiveRest,
									   IlrSEQTree   negativeRest,
									   bool			isPositiveUnique,
									   bool			isNegativeUnique)
		{
			int length = tests.Length;
			// With all tests consumed, or with none at all, the positive continuation itself is
			// returned.
			if (index == length)
			{
				if (isPositiveUnique)
				{
					positiveRest.SetUnique();
				}
				return positiveRest;
			}
			// Each level wraps its own call, so the shared failure subtree is never duplicated.
			negativeRest = MakeCall(negativeRest);
			IlrRtTest   test = tests[index];
			IlrSEQTree  rest = MakeAndTree(tests, index + 1, positiveRest,
										   negativeRest, isPositiveUnique, false);
			// The negative unique flag only survives at index 0.
			IlrSEQTree  tree = MakeTree(test, rest, negativeRest, isPositiveUnique,
										isNegativeUnique && (index == 0));
			return tree;
		}

		/// <summary>
		/// The dual of MakeAndTree: every success jumps to a call of the shared positiveRest, and
		/// each failure falls through to the next test. When all tests fail, negativeRest is
		/// reached.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeOrTree(IlrRtTest[]  tests, 
									  int          index,  
									  IlrSEQTree   positiveRest,
									  IlrSEQTree   negativeRest,
									  bool			isPositiveUnique,
									  bool			isNegativeUnique)
		{
			int length = tests.Length;
			if (index == length)
			{
				if (isNegativeUnique)
				{
					negativeRest.SetUnique();
				}
				return negativeRest;
			}
			// Only the first test may mark the positive continuation unique.
			positiveRest = MakeCall(positiveRest);
			IlrRtTest   test = tests[index];
			IlrSEQTree  rest = MakeOrTree(tests,
										  index + 1,
										  positiveRest,
										  negativeRest,
										  false,
										  isNegativeUnique);
			IlrSEQTree  tree = MakeTree(test, 
										positiveRest,
										rest,
										(isPositiveUnique && (index == 0)),
										isNegativeUnique);
			return tree;
		}

		/// <summary>
		/// Installs the continuations and unique flags for one test, and restores them in finally,
		/// because nested and, or and not tests overwrite them.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeTree(IlrRtTest  test, 
									IlrSEQTree positiveRest, 
									IlrSEQTree negativeRest,
									bool	   isPositiveUnique,
									bool	   isNegativeUnique)
		{
			IlrSEQTree oldPositiveRest      = this.positiveRest;
			IlrSEQTree oldNegativeRest      = this.negativeRest;
			bool       oldIsPositiveUnique  = this.isPositiveUnique;
			bool       oldIsNegativeUnique  = this.isNegativeUnique;
			this.positiveRest     = positiveRest; 
			this.negativeRest     = negativeRest; 
			this.isPositiveUnique = isPositiveUnique;
			this.isNegativeUnique = isNegativeUnique;
			try
			{
				IlrSEQTree tree = (IlrSEQTree) test.ExploreTest(this);
				return tree;
			}
			finally
			{
				this.positiveRest     = oldPositiveRest;
				this.negativeRest     = oldNegativeRest;
				this.isPositiveUnique = oldIsPositiveUnique;
				this.isNegativeUnique = oldIsNegativeUnique;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreTest(IlrTrueTest test)
		{
			return MakeAtomicTree(test);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreTest(IlrRtBinaryTest test)
		{
			return MakeAtomicTree(test);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreTest(IlrRtInstanceOfTest test)
		{
			return MakeAtomicTree(test);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreTest(IlrRtUnknownTest test)
		{
			return MakeAtomicTree(test);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreTest(IlrRtUnaryTemporalTest test)
		{
			return MakeAtomicTree(test);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreTest(IlrRtBinaryTemporalTest test)
		{
			return MakeAtomicTree(test);
		}

		/// <summary>
		/// Negation builds the inner test with the continuations and unique flags swapped. It adds
		/// no node of its own.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreTest(IlrNegatedTest test)
		{
			return MakeTree(test.test, negativeRest, positiveRest,
						 isNegativeUnique, isPositiveUnique);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreTest(IlrAndTest test)
		{
			return MakeAndTree(test);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreTest(IlrOrTest test)
		{
			return MakeOrTree(test);
		}

		/// <summary>
		/// A leaf test becomes one conditional node. The unique marks are applied to the
		/// continuations here because each is placed as a branch at this point.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeAtomicTree(IlrRtTest test)
		{
			if (isPositiveUnique)
			{
				positiveRest.SetUnique();
			}
			if (isNegativeUnique)
			{
				negativeRest.SetUnique();
			}
			return new IlrSEQIfTest(test, positiveRest, negativeRest);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeAndTree(IlrAndTest test)
		{
			IlrRtTest[] array = test.tests;
			return MakeAndTree(array, 0, positiveRest, negativeRest,
							   isPositiveUnique, isNegativeUnique);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree MakeOrTree(IlrOrTest test)
		{
			IlrRtTest[] array = test.tests;
			return MakeOrTree(array, 0, positiveRest, negativeRest,
							  isPositiveUnique, isNegativeUnique);
		}

		/// <summary>
		/// A value counts as top level when no variable reported by the collector is an
		/// IlrRtObjectValue, and a value with no variables counts too. Stateful detection and the
		/// disc "in" builders rely on this.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool IsTopLevel(IlrRtValue value_ren)
		{
			IlrRtValueSet variables = isTopLevelVariableCollector.GetVariables(value_ren);
			int           size = variables.Size();
			for (int i = 0; i < size; i++)
			{
				IlrRtValue variable = variables.Get(i);
				if (variable is IlrRtObjectValue)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The builder needs nothing from values: every ExploreValue overload returns null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreValue(IlrRtConstantValue value_ren)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreValue(IlrRtContextValue value_ren)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreValue(IlrRtInstanceValue value_ren)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreValue(IlrRtScopeValue value_ren)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreValue(IlrVariableBinding value_ren)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreValue(IlrRtCastValue value_ren)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreValue(IlrRtUnaryValue value_ren)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreValue(IlrRtBinaryValue value_ren)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreValue(IlrRtArrayLength value_ren)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreValue(IlrRtArrayElement value_ren)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreValue(IlrRtObjectValue value_ren)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreValue(IlrRtEventTimeValue value_ren)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreValue(IlrRtStaticFieldValue value_ren)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreValue(IlrRtFieldValue value_ren)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreValue(IlrRtTestValue value_ren)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreValue(IlrStaticMethodValue value_ren)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreValue(IlrMethodValue value_ren)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreValue(IlrFunctionValue value_ren)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreValue(IlrRtNewInstanceValue value_ren)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreValue(IlrRtNewArrayInstanceValue value_ren)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreValue(IlrRtIntervalValue value_ren)
		{
			return null;
		}

		/// <summary>
		/// Property values also return null, like every other value kind.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreValue(IlrRtComponentPropertyValue arg)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreValue(IlrRtIndexedComponentPropertyValue arg)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreValue(IlrRtAsValue value_ren)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreValue(IlrRtCollectInSourceValue value_ren)
		{
			return null;
		}

		/// <summary>
		/// Last value kind, also ignored.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ExploreValue(IlrRtPropertyAccessValue value_ren)
		{
			return null;
		}

	}

}

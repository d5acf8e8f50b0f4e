/*
 * Gives each rule name a consecutive integer index as AddRule is called, and keeps an array of
 * activated indexes that the activation methods replace wholesale. MatchObjects resets the firing
 * count, clears the caches, then calls the abstract CallRules(index, objects) once per activated
 * index in array order. When the firing limit exception is thrown, the loop stops early and the
 * count reached so far is returned. GetDomainRules looks up every mapped name in the ruleset once
 * and keeps the array.
 */
#pragma warning disable 1591

#pragma warning disable 1574

using System;
using System.Collections;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine.Sequential
{

	/// <summary> An abstract tuple matcher which may handle dynamically activated or
	/// deactivated rules.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	abstract public class IlrAbstractDynamicTupleMatcher:IlrAbstractTupleMatcher, IlrDynamicTupleMatcher
	{
		/// <summary>
		/// Next index to hand out, so it equals the number of AddRule calls so far;
		/// ActivateAllRules treats it as the rule count.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int ruleIndexGenerator;

		/// <summary>
		/// Rule name to boxed index; the context constructor sizes it from a ruleset property.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable ruleNameIndexMap;

		/// <summary>
		/// Filled by the first GetDomainRules call and returned unchanged afterwards, even if rules
		/// are added later.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private RuleBase[] domainRules;

		/// <summary>
		/// Indexes run by each match, in this order; starts as the shared empty array, so nothing
		/// runs until rules are activated.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int[] activatedRuleIndexes;

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrAbstractDynamicTupleMatcher()
			: base()
		{
			this.ruleIndexGenerator = 0;
			this.ruleNameIndexMap = new Hashtable();
			this.domainRules = null;
			this.activatedRuleIndexes = noRuleIndexes;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrAbstractDynamicTupleMatcher(RuleEngineBase context)
			: this(context, null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrAbstractDynamicTupleMatcher(RuleEngineBase context, IlrJitterClassDriver classDriver)
			: base(context, classDriver)
		{
			this.ruleIndexGenerator = 0;
			this.ruleNameIndexMap = new Hashtable(GetRuleNameIndexMapSize(context));
			this.domainRules = null;
			this.activatedRuleIndexes = noRuleIndexes;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private static int GetRuleNameIndexMapSize(RuleEngineBase context)
		{
			int size;
			RuleSetBase ruleset = context.GetRuleset();
			// Initial map capacity comes from the ruleset property, with 2000 passed as the
			// default.
			size = ruleset.GetIntProperty("ilog.rules.engine.sequential.rulemapsize", 2000);
			return size;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal int GetRuleIndex(RuleBase rule)
		{
			string name = rule.GetName();
			return GetRuleIndex(name);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal int GetRuleIndex(string name)
		{
			// A name never added gives a null boxed value, and .Value then throws
			// InvalidOperationException.
			int? index = (int?) ruleNameIndexMap[name];
			return index.Value;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void  AddRule(string name)
		{
			// Post-increment hands out 0, 1, 2…; adding a name again remaps it to a new index
			// while the old index stays counted.
			int index = this.ruleIndexGenerator++;
			Int32 indexValue = (int)index;
			ruleNameIndexMap[name] = indexValue;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ActivateRules(System.Collections.ICollection rules)
		{
			// Input order decides CallRules order, and a rule listed twice is run twice per match.
			int size = rules.Count;
			int[] indexes = new int[size];

			IIterator it = new IteratorAdapter(rules.GetEnumerator());
			int count = 0;
			while (it.HasNext())
			{
				RuleBase rule = (RuleBase) it.Next();
				int index = GetRuleIndex(rule);
				indexes[count++] = index;
			}
			this.activatedRuleIndexes = indexes;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ActivateRules(RuleBase[] rules)
		{
			int size = rules.Length;
			int[] indexes = new int[size];

			for (int i = 0; i < size; i++)
			{
				RuleBase rule = rules[i];
				int index = GetRuleIndex(rule);
				indexes[i] = index;
			}
			this.activatedRuleIndexes = indexes;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ActivateNamedRules(System.Collections.ICollection names)
		{
			int size = names.Count;
			int[] indexes = new int[size];
			System.Collections.IEnumerator e = names.GetEnumerator();
			int count = 0;
			while (e.MoveNext())
			{
				System.String name = (string)e.Current;
				int index = GetRuleIndex(name);
				indexes[count++] = index;
			}
			this.activatedRuleIndexes = indexes;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void  ActivateNamedRules(System.String[] names)
		{
			int size = names.Length;
			int[] indexes = new int[size];

			for (int i = 0; i < size; i++)
			{
				System.String name = names[i];
				int index = GetRuleIndex(name);
				indexes[i] = index;
			}
			this.activatedRuleIndexes = indexes;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ActivateAllRules()
		{
			// Activates every index handed out, in creation order; e.g. after three AddRule calls
			// the array is {0, 1, 2}.
			int size = this.ruleIndexGenerator;
			int[] indexes = new int[size];
			for (int i = 0; i < size; i++)
			{
				indexes[i] = i;
			}
			this.activatedRuleIndexes = indexes;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void  DeactivateAllRules()
		{
			this.activatedRuleIndexes = noRuleIndexes;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		abstract protected internal void  CallRules(int index, object[] objects);

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override RuleBase[] GetDomainRules()
		{
			if (this.domainRules == null)
			{
				// The array follows the order in which the names are enumerated, not their
				// indexes.
				ISet names = new ListSet(ruleNameIndexMap.Keys);
				int size = ((ICollection) names).Count;

				IIterator it = new IteratorAdapter(((IEnumerable) names).GetEnumerator());
				RuleBase[] rules = new RuleBase[size];
				RuleSetBase ruleset = baseContext.GetRuleset();
				int count = 0;
				while (it.HasNext())
				{
					System.String name = (string)it.Next();
					RuleBase rule = ruleset.GetRule(name);
					rules[count++] = rule;
				}
				this.domainRules = rules;
			}
			return this.domainRules;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		override public int MatchObjects(object[] objects)
		{
			// Resets the count and clears the caches so the result reports only this call's
			// firings.
			this.firingCount = 0;
			ClearValueCache();
			ClearTestCache();
			try
			{
				try
				{
					CallRules(objects);
				}
				catch (IlrFiringLimitReachedException)
				{
					//ignore
				}
			}
			finally
			{
				// Clears the current rule instance even when another exception escapes.
				this.ruleInstance = null;
			}
			return this.firingCount;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CallRules(object[] objects)
		{
			int size = this.activatedRuleIndexes.Length;
			for (int i = 0; i < size; i++)
			{
				int index = this.activatedRuleIndexes[i];
				CallRules(index, objects);
			}
		}

		/// <summary>
		/// Shared zero-length array used whenever no rules are active.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		static private readonly int[] noRuleIndexes = new int[0];
	}
}

#pragma warning disable 1591

#pragma warning disable 1574

using System.Collections;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine.Sequential
{
	/// <summary> An abstract tuple matcher from which may be derived various implementations
	/// of tuple matchers.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	abstract public class IlrAbstractTupleMatcher:IlrAbstractActionRunner, IlrTupleMatcher
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal bool orderedMatch;

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal bool matchingAll;

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal int firingCount;

		/// <summary>
		/// Effective limit. Zero means no limit. It can differ from setFiringLimit because matching
		/// first forces it to 1.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal int firingLimit;

		/// <summary>
		/// Limit the caller asked for, kept so that switching back to matching all restores it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal int setFiringLimit;

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal RuleInstance ruleInstance;

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrAbstractTupleMatcher()
		{
			orderedMatch = false;
			matchingAll = false;
			firingCount = 0;
			firingLimit = 0;
			setFiringLimit = 0;
			ruleInstance = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrAbstractTupleMatcher(RuleEngineBase context)
			: this(context, null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrAbstractTupleMatcher(RuleEngineBase context, IlrJitterClassDriver classDriver)
			: base(context, classDriver)
		{
			orderedMatch = false;
			matchingAll = false;
			firingCount = 0;
			firingLimit = 0;
			setFiringLimit = 0;
			ruleInstance = null;
		}

		/// <summary>
		/// Subclasses return true so that matching first keeps the requested limit instead of
		/// forcing 1.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		virtual public bool IsStructural()
		{
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsOrderedMatch()
		{
			return orderedMatch;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsRandomMatch()
		{
			return !orderedMatch;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  SetOrderedMatch(bool on)
		{
			this.orderedMatch = on;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  SetRandomMatch(bool on)
		{
			this.orderedMatch = !on;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsMatchingAll()
		{
			return this.matchingAll;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsMatchingFirst()
		{
			return !this.matchingAll;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  SetMatchingAll(bool on)
		{
			this.matchingAll = on;

			if (!on && !IsStructural())
			{
				// A fundamental difference between matching all and
				// matching first which was found during J2C# testing is that
				// whereas structural statements keep the firing limit as is
				// non structural statements such as matching first should always
				// have a firing limit after matching all.
				this.firingLimit = 1;
			}
			else
			{
				// Matching all, or a structural matcher, uses the limit the caller requested.
				this.firingLimit = this.setFiringLimit;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  SetMatchingFirst(bool on)
		{
			SetMatchingAll(!on);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetFiringLimit()
		{
			return this.firingLimit;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  SetFiringLimit(int limit)
		{
			setFiringLimit = limit;
			// The requested limit is always recorded, but while matching first on a non-structural
			// matcher the effective limit stays 1.
			if (!matchingAll && !IsStructural())
			{
				// A fundamental difference between matching all and
				// matching first which was found during J2C# testing is that
				// whereas structural statements keep the firing
				// limit as is, non structural statements such as matching first
				// should always have a firing limit of 1.
				this.firingLimit = 1;
			}
			else
			{
				this.firingLimit = limit;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		abstract public int MatchObjects(object[] objects);

		/// <summary> Return the number of times rules were fired.</summary>
		/// <returns> the number of rules effectively fired.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetFiringCount()
		{
			return firingCount;
		}

		/// <summary> Update the firing count after a rule firing.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void  UpdateFiringCount()
		{
			ruleInstance = null;
			firingCount++;
			if (firingLimit != 0 && firingCount == firingLimit)
			{
				throw new IlrFiringLimitReachedException();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		virtual public bool SelectRule(RuleBase rule)
		{
			return true;
		}

		/// <summary>
		/// Keeps the domain order and returns an empty array when nothing is selected.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		virtual public RuleBase[] SelectRules(RuleBase[] domain)
		{
			int size = domain.Length;

			ArrayList rules = new ArrayList();
			for (int i = 0; i < size; i++)
			{
				RuleBase rule = domain[i];
				if (SelectRule(rule))
				{
					rules.Add(rule);
				}
			}

			int n = rules.Count;
			RuleBase[] selected = new RuleBase[n];
			selected = (RuleBase[]) Collections.ToArray(rules, selected);
			return selected;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		virtual public RuleBase[] GetDomainRules()
		{
			// Null, not an empty array, when a subclass does not provide domain rules.
			return null; // if not implemented.
		}
	}
}

using System.Collections;
using System.ComponentModel;
using ILOG.Rules;
using ILOG.CoreRuleEngine.Engine.Analysis;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine
{
	/// <summary>
	/// Guesses hashers from the rules: every equality test that compares a member of a
	/// condition's object with another value makes that member a candidate, counted once a test.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRuleHasherFinder
	{
		/// <summary>
		/// A member worth hashing on, and how many equality tests read it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class HasherGuess
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			public IlrReflectMember member;
			/// <summary>
			/// True when no action of the ruleset changes the member.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public bool constantFlag;
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal int occurence;
			[EditorBrowsable(EditorBrowsableState.Never)]
			public HasherGuess(IlrReflectMember member, bool constantFlag)
			{
				this.member = member;
				this.constantFlag = constantFlag;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public int GetOccurence()
			{
				return occurence;
			}
		}

		/// <summary>
		/// When true, only the first candidate of each condition is counted.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool oneHasherPerCondition;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRuleHasherFinder(bool oneHasherPerCondition)
		{
			this.oneHasherPerCondition = oneHasherPerCondition;
		}

		/// <summary>
		/// Returns the guesses keyed by member.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Hashtable GuessHashers(RuleSetBase ruleset, IlrModelAnalysis model)
		{
			Hashtable guesses = new Hashtable();
			RuleBase[] rules = ruleset.GetAllRules();
			for (int i = 0; i < rules.Length; i++)
			{
				for (int j = 0, n = rules[i].GetConditionCount(); j < n; j++)
				{
					IlrRtClassCondition cond = rules[i].GetConditionAt(j) as IlrRtClassCondition;
					if (cond != null && (!GuessHashers(cond, cond.discs, model, guesses) || !oneHasherPerCondition))
					{
						GuessHashers(cond, cond.joins, model, guesses);
					}
				}
			}
			return guesses;
		}

		/// <summary>
		/// Counts the candidates of the tests; returns true when one was found.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool GuessHashers(IlrRtClassCondition cond, ArrayList tests, IlrModelAnalysis model, Hashtable guesses)
		{
			bool found = false;
			for (int i = 0; tests != null && i < tests.Count && !(found && oneHasherPerCondition); i++)
			{
				IlrRtBinaryTest test = tests[i] as IlrRtBinaryTest;
				if (test == null || test.tester.GetKind() != IlrBinaryTester_Constants.EQUAL)
				{
					continue;
				}
				IlrReflectMember member = GetConditionMember(cond, test.first);
				if (member == null)
				{
					member = GetConditionMember(cond, test.second);
				}
				if (member != null)
				{
					HasherGuess guess = (HasherGuess)guesses[member];
					if (guess == null)
					{
						guess = new HasherGuess(member, model.IsConstantMemberForHasher(member));
						guesses[member] = guess;
					}
					guess.occurence++;
					found = true;
				}
			}
			return found;
		}

		/// <summary>
		/// The field or property that value reads on the object matched by cond; null otherwise.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private static IlrReflectMember GetConditionMember(IlrRtClassCondition cond, IlrRtValue value)
		{
			IlrRtValue objectValue;
			IlrReflectMember member;
			if (value is IlrRtFieldValue)
			{
				objectValue = ((IlrRtFieldValue)value).objectValue;
				member = ((IlrRtFieldValue)value).field;
			}
			else if (value is IlrRtComponentPropertyValue)
			{
				objectValue = ((IlrRtComponentPropertyValue)value).objectValue;
				member = ((IlrRtComponentPropertyValue)value).property;
			}
			else
			{
				return null;
			}
			IlrRtObjectValue obj = objectValue as IlrRtObjectValue;
			return obj != null && obj.condition == cond ? member : null;
		}
	}
}

/*
 * Decides whether two decision-table predicates can both hold for the same value. Each predicate
 * is reduced to equality or membership literals. Included values go into one pooled set and
 * excluded values into another. The second predicate is tested against what the first recorded.
 * Sets are borrowed from and returned to a per-instance pool around each check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ILOG.Rules.Collections;
using ILOG.Rules.Dt.Expression;
using ILOG.Rules.Dt.Model;
using ILOG.Rules.Dt.Model.Expression;

namespace ILOG.Rules.Dtx.Services.Check
{
	public class DTObjectOverlapAnalyzer : IDTOverlapAnalyzer
	{
		#region Singleton

		/// <summary>
		/// Holds cleared sets for reuse; AllocSet and ReleaseSet guard it with a lock on the
		/// instance.
		/// </summary>
		private readonly Stack<HashSet<object>> _setPool;
		private static DTObjectOverlapAnalyzer _instance;

		/// <summary>
		/// Creates the shared instance lazily with a double-checked lock.
		/// </summary>
		public static DTObjectOverlapAnalyzer Instance
		{
			get
			{
				if (_instance == null)
				{
					lock (typeof(DTObjectOverlapAnalyzer))
					{
						if (_instance == null)
						{
							_instance = new DTObjectOverlapAnalyzer();
						}
					}
				}

				return _instance;
			}
		}

		#endregion

		protected DTObjectOverlapAnalyzer()
		{
			_setPool = new Stack<HashSet<object>>();
		}

		public OverlapCheckResult CheckOverlap(DTExpressionInstance predicate1, DTExpressionInstance predicate2)
		{
			HashSet<object> set1 = AllocSet();
			HashSet<object> set2 = AllocSet();
			
			OverlapCheckResult result = CheckPredicate(predicate1.BrlExpressionInstance, set1, set2);
			// The second predicate runs only when the first gave Distinct, so an Undefined first
			// predicate ends the check.
			if (result == OverlapCheckResult.Distinct)
			{
				result = CheckPredicate(predicate2.BrlExpressionInstance, set1, set2);
			}
			
			// Sets are cleared on release so the next check starts empty.
			ReleaseSet(set1);
			ReleaseSet(set2);
			return result;
		}

		private HashSet<object> AllocSet()
		{
			HashSet<object> result;
			lock (this)
			{
				result = _setPool.Count > 0 ? _setPool.Pop() : new HashSet<object>();
			}
			return result;
		}

		private void ReleaseSet(HashSet<object> set)
		{
			set.Clear();
			lock (this)
			{
				_setPool.Push(set);
			}
		}

		private static OverlapCheckResult CheckPredicate(IlrDTExpressionInstance predicate, HashSet<object> set, HashSet<object> excludedSet)
		{
			DTPredicateOpCode opCode = DTCheckUtilities.GetPredicateOpCode(predicate);
			switch (opCode)
			{
				case DTPredicateOpCode.Equals:
				case DTPredicateOpCode.DoesNotEqual:
				case DTPredicateOpCode.IsIn:
				case DTPredicateOpCode.IsNotIn:
					ICollection values = GetExpressionValues(predicate, 0);
					if (values == null)
					{
						return OverlapCheckResult.Undefined;
					}
					// Negated opcodes record their values in excludedSet, the rest in set.
					bool exclude = (opCode == DTPredicateOpCode.DoesNotEqual || opCode == DTPredicateOpCode.IsNotIn);
					bool added = (exclude ? ExcludeValues(excludedSet, values) : IncludeValues(set, values));
					// Example: Equals 5 then DoesNotEqual 7 gives set {5} and excludedSet {7}; 5
					// lies outside the exclusion, so the result is Overlap. Equals 5 twice fails
					// the add and also gives Overlap.
					if (!added || AreOverlapped(set, excludedSet))
					{
						return OverlapCheckResult.Overlap;
					}
					return OverlapCheckResult.Distinct;
			}
			return OverlapCheckResult.Undefined;
		}

		private static bool AreOverlapped(HashSet<object> set, HashSet<object> excludedSet)
		{
			return excludedSet.Count > 0 && set.Any(value => !excludedSet.Contains(value));
		}
		
		private static bool IncludeValues(HashSet<object> set, ICollection values)
		{
			foreach (object value in values)
			{
				if (!set.Add(value))
				{
					return false;
				}
			}
			return true;
		}

		private static bool ExcludeValues(HashSet<object> set, ICollection values)
		{
			// Only the first exclusion is recorded; a second one returns false, which
			// CheckPredicate treats as Overlap.
			if (set.Count == 0)
			{
				foreach (object value in values)
				{
					set.Add(value);
				}
				return true;
			}
			return false;
		}

		private static ICollection GetExpressionValues(IlrDTExpressionInstance expression, int index)
		{
			IlrDTExpressionParameter param = expression.GetParameter(index);
			// A non-literal parameter yields null, which CheckPredicate reports as Undefined.
			if (!param.IsLiteral())
			{
				return null;
			}
			if (!ExpressionHelper.IsCollection(param))
			{
				return new SingletonCollection(param.GetValue());
			}
			return param.GetValue() as ICollection;
		}
	}
}

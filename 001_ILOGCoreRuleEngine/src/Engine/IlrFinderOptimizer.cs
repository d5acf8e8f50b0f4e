/*
 * Rewrites a class condition so that its objects come from one of the class's finder methods.
 * OptimizeFinder runs on one shared instance. ValueSeparator walks the condition's tests and
 * builds Pair records, each tying a field or property of the current condition to a value from
 * earlier conditions or from no condition. GetBestFinderMatch checks each parsed finder against
 * those pairs and keeps the highest scoring one. Equality pairs are tried first and inequality
 * pairs only if no finder fits; the chosen finder becomes a Result, and in the equality case the
 * condition's enumerator and tests are changed in place.
 */
using System;
using System.Collections;
using System.Reflection;
using System.IO;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal sealed class IlrFinderOptimizer
	{
		/// <summary>
		/// Links one test to the value on its other side (left) and to the field or property of the
		/// current condition it compares (right, rightMember). joinTest is true when left refers to
		/// earlier conditions and false when it refers to none. leftRightTestKind is 2 for equality
		/// pairs, and for inequality pairs it is the tester kind, complemented when the operands
		/// were swapped.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private class Pair
		{
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal IlrRtTest test;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal IlrRtValue left;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal IlrRtValue right;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal IlrReflectMember rightMember;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal int leftRightTestKind;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal bool joinTest;
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal Pair(IlrRtTest test_0, IlrRtValue left_1, IlrRtFieldValue right_2, bool joinTest_3, int leftRightTestKind_4)
			{
				this.test = test_0;
				this.left = left_1;
				this.right = right_2;
				// rightMember is what finder field mappings are compared against, so each
				// constructor takes it from the field or from the property.
				this.rightMember = right_2.field;
				this.joinTest = joinTest_3;
				this.leftRightTestKind = leftRightTestKind_4;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal Pair(IlrRtTest test_0, IlrRtValue left_1, IlrRtComponentPropertyValue right_2, bool joinTest_3, int effectiveTestKind)
			{
				this.test = test_0;
				this.left = left_1;
				this.right = right_2;
				this.rightMember = right_2.property;
				this.joinTest = joinTest_3;
				this.leftRightTestKind = effectiveTestKind;
			}

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal bool MatchRightMember(IlrReflectFinder finder_0, IlrReflectMember member)
			{
				// Kind 2, the kind stored for equality pairs, only needs the member to match; any
				// other kind also needs the finder to accept inequality tests.
				if (this.leftRightTestKind == 2)
				{
					return this.rightMember == member;
				}
				return finder_0.IsInequalitySupported() && this.rightMember == member;
			}
		}
		
		/// <summary>
		/// One shared instance, so every OptimizeFinder call reuses the same ValueSeparator, whose
		/// working state is set at the start of each separation.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private static IlrFinderOptimizer optimizer = new IlrFinderOptimizer();
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrFinderOptimizer.ValueSeparator valueSeparator;
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrFinderOptimizer()
		{
			this.valueSeparator = new IlrFinderOptimizer.ValueSeparator();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal static IlrFinderOptimizer.Result OptimizeFinder(TextWriter writer, IlrRtClassCondition cond)
		{
			return optimizer.OptimizeWithFinder(writer, cond);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrFinderOptimizer.Result OptimizeWithFinder(TextWriter writer, IlrRtClassCondition cond)
		{
			IlrReflectClass clazz = cond.clazz;
			// A condition that already has an enumerator, or whose class does not use finders, is
			// left unchanged and null is returned.
			if (cond.enumerator != null || !clazz.IsUsingFinders())
			{
				return null;
			}
			// Equality pairs come first; inequality pairs are only collected and tried when no
			// finder fits the equality pairs.
			IList equalityPairs = this.valueSeparator.SeparateEqualityValues(cond, clazz.IsUsingEquals());
			IlrFinderOptimizer.FinderMatch equalityMatch = this.GetBestFinderMatch(writer, cond, equalityPairs);
			if (equalityMatch != null)
			{
				return this.OptimizeEqualityWithFinder(cond, equalityMatch, equalityPairs);
			}
			IList inequalityPairs = this.valueSeparator.SeparateInequalityValues(cond);
			IlrFinderOptimizer.FinderMatch inequalityMatch = this.GetBestFinderMatch(writer, cond, inequalityPairs);
			if (inequalityMatch != null)
			{
				return this.OptimizeInequalityWithFinder(cond, inequalityMatch, inequalityPairs);
			}
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrFinderOptimizer.FinderMatch GetBestFinderMatch(TextWriter writer, IlrRtClassCondition cond, IList pairs)
		{
			IlrReflectClass clazz = cond.clazz;
			IlrFinderOptimizer.FinderMatch bestMatch = null;
			// writer is only passed through to ParseFinders.
			IlrReflectFinder[] finders = clazz.ParseFinders(writer);
			int count = finders.Length;
			for (int i = 0; i < count; i++)
			{
				if (this.IsMatchingArguments(finders[i], pairs, cond))
				{
					// Static finders need no object to call on. Instance finders are kept only
					// when GetFinderInvokedObject can supply one, and are skipped otherwise.
					if (finders[i].IsStatic())
					{
						if (bestMatch == null)
						{
							bestMatch = new IlrFinderOptimizer.FinderMatch(finders[i], null);
						}
						else if (this.IsBetterFinder(finders[i], bestMatch.finder))
						{
							bestMatch.finder = finders[i];
							bestMatch.invokedObject = null;
						}
					}
					else
					{
						IlrRtValue invokedObject = this.GetFinderInvokedObject(cond, finders[i]);
						if (invokedObject != null)
						{
							if (bestMatch == null)
							{
								bestMatch = new IlrFinderOptimizer.FinderMatch(finders[i], invokedObject);
							}
							else if (this.IsBetterFinder(finders[i], bestMatch.finder))
							{
								bestMatch.finder = finders[i];
								bestMatch.invokedObject = invokedObject;
							}
						}
					}
				}
			}
			return bestMatch;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private bool IsBetterFinder(IlrReflectFinder finder1, IlrReflectFinder finder2)
		{
			// Flags outweigh argument count: unary adds 32, accurate 16, constant 8, plus one per
			// argument. A unary finder with 1 argument scores 33 and beats an accurate constant
			// finder with 3 arguments, which scores 27. Because the test is strict, a tie keeps
			// the finder found first.
			int score1 = 32 * (finder1.IsUnary() ? 1 : 0) + 16 * (finder1.IsAccurate() ? 1 : 0) + 8 * (finder1.IsConstant() ? 1 : 0) + finder1.GetArgumentNumber();
			int score2 = 32 * (finder2.IsUnary() ? 1 : 0) + 16 * (finder2.IsAccurate() ? 1 : 0) + 8 * (finder2.IsConstant() ? 1 : 0) + finder2.GetArgumentNumber();
			return score1 > score2;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private bool IsMatchingArguments(IlrReflectFinder finder_0, IList pairs, IlrRtClassCondition cond)
		{
			// Every member in the finder's field mapping needs a matching pair, and one unmatched
			// member rejects the finder. With an empty mapping the loop does not run and the
			// finder matches.
			IlrReflectMember[] mapping = finder_0.GetFieldMapping();
			int count = mapping.Length;
			// Event conditions never take hasher finders.
			if (cond.eventCondition && finder_0.IsHasher())
			{
				return false;
			}
			for (int i = 0; i < count; i++)
			{
				bool found = false;
				for (int j = 0; j < pairs.Count; j++)
				{
                    IlrReflectMember test = mapping[i];
					IlrFinderOptimizer.Pair pair = (IlrFinderOptimizer.Pair)pairs[j];
					if (pair.MatchRightMember(finder_0, test))
					{
						// A pair whose left value refers to no condition only counts for finders
						// where IsFinder is true; join pairs count for any finder.
						if (finder_0.IsFinder() || pair.joinTest)
						{
							found = true;
							break;
						}
					}
				}
				if (!found)
				{
					return false;
				}
			}
			return true;
		}

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrRtValue GetFinderInvokedObject(IlrRtClassCondition cond, IlrReflectFinder finder_0)
		{
			IlrReflectClass declaringClass = finder_0.GetMethod().GetDeclaringReflectClass();
			ILOG.Rules.RuleBase rule = cond.rule;
			IlrReflectClass contextClass = rule.contextClass;
			// The finder is called on the rule's context when its declaring class is assignable
			// from the context class.
			if (((IlrType)declaringClass).IsAssignableFrom(contextClass))
			{
				return new IlrRtContextValue(contextClass);
			}
			IList conditions = rule.conditions;
			// Otherwise earlier conditions are searched from the nearest back to the first, and
			// the bound object of the first assignable one is used. Null means the instance finder
			// cannot be called.
			for (int i = cond.index - 1; i >= 0; i--)
			{
				IlrRtCondition condition = (IlrRtCondition)conditions[i];
				if (((IlrType)declaringClass).IsAssignableFrom(condition.clazz))
				{
					return condition.currentObject;
				}
			}
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrFinderOptimizer.Result OptimizeEqualityWithFinder(IlrRtClassCondition cond, IlrFinderOptimizer.FinderMatch match, IList pairs)
		{
			IlrFinderOptimizer.Result result = new IlrFinderOptimizer.Result(match.finder);
			IlrReflectMember[] mapping = match.finder.GetFieldMapping();
			int count = mapping.Length;
			IlrRtTest[] tests = new IlrRtTest[count];
			// Each mapping position takes the first pair whose right member matches, so tests and
			// the result arrays line up with the finder's argument order. A position with no match
			// stays null.
			for (int i = 0; i < mapping.Length; i++)
			{
				for (int j = 0; j < pairs.Count; j++)
				{
					IlrFinderOptimizer.Pair pair = (IlrFinderOptimizer.Pair)pairs[j];
					if (pair.MatchRightMember(match.finder, mapping[i]))
					{
						tests[i] = pair.test;
						result.matchingLeftValues[i] = pair.left;
						result.matchingRightValues[i] = pair.right;
						break;
					}
				}
			}
			// Only finders where IsFinder is true become the condition's enumerator. The matched
			// left values are the call arguments, on the class for static finders or on the
			// invoked object otherwise.
			if (match.finder.IsFinder())
			{
				if (match.finder.IsStatic())
				{
					result.finderValue = new IlrStaticMethodValue(match.finder.GetMethod(), result.matchingLeftValues, null);
				}
				else
				{
					result.finderValue = new IlrMethodValue(match.invokedObject, match.finder.GetMethod(), result.matchingLeftValues);
				}
				// Unary finders are set with the keyword from, others with in.
				string keyword = match.finder.IsUnary() ? "from" : "in";
				cond.SetEnumerator(keyword, result.finderValue);
			}
			// For accurate finders the tests now expressed by the finder call are removed, first
			// from discs and, if not found there, from joins.
			if (match.finder.IsAccurate() && match.finder.IsFinder())
			{
				for (int i = 0; i < tests.Length; i++)
				{
					bool removed = Collections.Remove(cond.discs, tests[i]);
					if (!removed)
					{
						Collections.Remove(cond.joins, tests[i]);
					}
				}
			}
			return result;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrFinderOptimizer.Result OptimizeInequalityWithFinder(IlrRtClassCondition cond, IlrFinderOptimizer.FinderMatch match, IList pairs)
		{
			IlrFinderOptimizer.Result result = new IlrFinderOptimizer.Result(match.finder);
			IlrReflectMember[] mapping = match.finder.GetFieldMapping();
			int count = mapping.Length;
			IlrRtTest[] tests = new IlrRtTest[count];
			// Filled like the equality case, but the test kind is recorded too and the last
			// matched position overwrites it. The condition is not changed here.
			for (int i = 0; i < mapping.Length; i++)
			{
				for (int j = 0; j < pairs.Count; j++)
				{
					IlrFinderOptimizer.Pair pair = (IlrFinderOptimizer.Pair)pairs[j];
					if (pair.MatchRightMember(match.finder, mapping[i]))
					{
						tests[i] = pair.test;
						result.matchingLeftValues[i] = pair.left;
						result.matchingRightValues[i] = pair.right;
						result.leftRightTestKind = pair.leftRightTestKind;
						break;
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Arrays are sized to the finder's field mapping, one slot per finder argument.
		/// leftRightTestKind starts at 2 and is only changed on the inequality path.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal sealed class Result
		{
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal IlrReflectFinder finder;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal IlrRtValue[] matchingLeftValues;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal IlrRtValue[] matchingRightValues;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal int leftRightTestKind;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal IlrRtValue finderValue;
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal Result(IlrReflectFinder finder_0)
			{
				this.finder = finder_0;
				int count = finder_0.GetFieldMapping().Length;
				this.matchingLeftValues = new IlrRtValue[count];
				this.matchingRightValues = new IlrRtValue[count];
				this.leftRightTestKind = 2;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal bool IsFinder()
			{
				return this.finder.IsFinder();
			}
		}
		
		/// <summary>
		/// Turns a condition's tests into Pair records. The flags choose which tests are read,
		/// level is the index of the condition being optimized, and pairs is only non-null during
		/// one Separate call, while ProcessTest adds to it.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public class ValueSeparator
		{
			/// <summary>
			/// Sides returned by GetSide: no condition referenced, only earlier conditions, only
			/// the current condition, or anything else.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private const int NEUTRAL = 0;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private const int LEFT = 1;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private const int RIGHT = 2;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private const int CONFLICT = 3;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private bool usingEquals;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private bool usingEquality;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private bool usingInequality;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private int level;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private IlrRtConditionCollector collector;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private IList pairs;
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public ValueSeparator()
			{
				this.collector = new IlrRtConditionCollector();
				this.level = 1;
				this.usingInequality = true;
				this.usingEquality = true;
				this.usingEquals = false;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IList SeparateEqualityValues(IlrRtClassCondition cond, bool usingEquals_0)
			{
				// usingEquals lets true tests that call an equals method count as equalities; the
				// caller takes it from the class's IsUsingEquals.
				this.usingEquals = usingEquals_0;
				this.usingEquality = true;
				this.usingInequality = false;
				this.level = cond.index;
				this.pairs = new System.Collections.ArrayList();
				int count;
				int i;
				for (count = cond.tests.Count, i = 0; i < count; i++)
				{
					this.ProcessTest(((IlrRtTest)(cond.tests[i])));
				}
				// The list is handed to the caller and the field cleared, so the next call starts
				// from a new list.
				IList result = this.pairs;
				this.pairs = null;
				return result;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IList SeparateInequalityValues(IlrRtClassCondition cond)
			{
				this.usingEquals = false;
				this.usingEquality = false;
				this.usingInequality = true;
				this.level = cond.index;
				this.pairs = new System.Collections.ArrayList();
				int count;
				int i;
				for (count = cond.tests.Count, i = 0; i < count; i++)
				{
					this.ProcessTest(((IlrRtTest)(cond.tests[i])));
				}
				IList result = this.pairs;
				this.pairs = null;
				return result;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public int GetSide(IlrRtValue value_ren)
			{
				// The collector gathers the conditions the value refers to. It is reset before
				// returning, so each call starts empty.
				this.collector.CollectValue(value_ren);
				int side;
				int size = this.collector.Size();
				if (size == 0)
				{
					side = 0;
				}
				else
				{
					IlrRtCondition lastCondition = this.collector.GetLastCondition();
					// With level 3, a value that refers only to condition 3 gives 2. A value whose
					// last collected condition is 1 or 2 gives 1. A value with two conditions, the
					// last collected being 3, or one that refers to a later condition gives 3.
					if (size == 1 && lastCondition.index == this.level)
					{
						side = 2;
					}
					else if (lastCondition.index < this.level)
					{
						side = 1;
					}
					else
					{
						side = 3;
					}
				}
				this.collector.Reset();
				return side;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public void ProcessEqualValues(IlrRtTest arg, IlrRtValue first, IlrRtValue second)
			{
				int firstSide = this.GetSide(first);
				int secondSide = this.GetSide(second);
				// A pair needs one side on the current condition (2) and the other on earlier
				// conditions or on none (1 or 0). The current side must be a field or component
				// property, or nothing is added. When first is the current side, the operands are
				// swapped; two current sides or a conflict add nothing.
				if (firstSide == 1 || firstSide == 0)
				{
					if (secondSide == 2)
					{
						if (second is IlrRtFieldValue)
						{
							Collections.Add(this.pairs, new IlrFinderOptimizer.Pair(arg, first, (IlrRtFieldValue)second, firstSide == 1, 2));
							return;
						}
						if (second is IlrRtComponentPropertyValue)
						{
							Collections.Add(this.pairs, new IlrFinderOptimizer.Pair(arg, first, (IlrRtComponentPropertyValue)second, firstSide == 1, 2));
							return;
						}
					}
				}
				if (firstSide == 2)
				{
					if (secondSide == 1 || secondSide == 0)
					{
						if (first is IlrRtFieldValue)
						{
							Collections.Add(this.pairs, new IlrFinderOptimizer.Pair(arg, second, (IlrRtFieldValue)first, secondSide == 1, 2));
							return;
						}
						if (first is IlrRtComponentPropertyValue)
						{
							Collections.Add(this.pairs, new IlrFinderOptimizer.Pair(arg, second, (IlrRtComponentPropertyValue)first, secondSide == 1, 2));
							return;
						}
					}
				}
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public int GetComplementaryTestKind(int testKind)
			{
				int kind = testKind;
				switch (kind)
				{
				case 5:
					return 6;
				case 4:
					return 7;
				case 7:
					return 4;
				case 6:
					return 5;
				case 2:
					return 2;
				default:
					return -1;
				}
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public void ProcessInequalValues(IlrRtTest arg, IlrRtValue first, IlrRtValue second, int testKind)
			{
				int firstSide = this.GetSide(first);
				int secondSide = this.GetSide(second);
				if (firstSide == 1 || firstSide == 0)
				{
					if (secondSide == 2)
					{
						if (second is IlrRtFieldValue)
						{
							Collections.Add(this.pairs, new IlrFinderOptimizer.Pair(arg, first, (IlrRtFieldValue)second, firstSide == 1, testKind));
							return;
						}
						if (second is IlrRtComponentPropertyValue)
						{
							Collections.Add(this.pairs, new IlrFinderOptimizer.Pair(arg, first, (IlrRtComponentPropertyValue)second, firstSide == 1, testKind));
							return;
						}
					}
				}
				if (firstSide == 2)
				{
					if (secondSide == 1 || secondSide == 0)
					{
						if (first is IlrRtFieldValue)
						{
							// Here the current condition's member was on the left, so the stored
							// kind is complemented: a test of kind 5 is stored as 6.
							Collections.Add(this.pairs, new IlrFinderOptimizer.Pair(arg, second, (IlrRtFieldValue)first, secondSide == 1, this.GetComplementaryTestKind(testKind)));
							return;
						}
						if (first is IlrRtComponentPropertyValue)
						{
							Collections.Add(this.pairs, new IlrFinderOptimizer.Pair(arg, second, (IlrRtComponentPropertyValue)first, secondSide == 1, this.GetComplementaryTestKind(testKind)));
							return;
						}
					}
				}
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public void ProcessTest(IlrRtTest arg)
			{
				// Tests other than true tests, binary tests and and-tests add no pairs.
				if (arg is IlrTrueTest)
				{
					this.ProcessTest((IlrTrueTest)arg);
					return;
				}
				if (arg is IlrRtBinaryTest)
				{
					this.ProcessTest((IlrRtBinaryTest)arg);
					return;
				}
				if (arg is IlrAndTest)
				{
					this.ProcessTest((IlrAndTest)arg);
				}
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public void ProcessTest(IlrTrueTest arg)
			{
				// A true test counts only when usingEquals is set and its value is a method value
				// calling an equals method. The object and the first argument then become the two
				// sides.
				if (!this.usingEquals || !(arg.value_ren is IlrMethodValue))
				{
					return;
				}
				IlrMethodValue methodValue = (IlrMethodValue)arg.value_ren;
				if (!methodValue.method.IsEqualsMethod())
				{
					return;
				}
				this.ProcessEqualValues(arg, methodValue.objectValue, methodValue.arguments[0]);
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public void ProcessTest(IlrRtBinaryTest arg)
			{
				// Kind 2 is read only when usingEquality is set, and kinds 4 to 7 only when
				// usingInequality is set; kind 3 and any other kind are ignored.
				switch (arg.tester.GetKind())
				{
				default:
					return;
				case 2:
					if (!this.usingEquality)
					{
						return;
					}
					this.ProcessEqualValues(arg, arg.first, arg.second);
					return;
				case 4:
				case 5:
				case 6:
				case 7:
					break;
				case 3:
					return;
				}
				if (this.usingInequality)
				{
					this.ProcessInequalValues(arg, arg.first, arg.second, arg.tester.GetKind());
				}
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public void ProcessTest(IlrAndTest test_0)
			{
				// Sub-tests are processed in order and may hold further and-tests.
				IlrRtTest[] subTests = test_0.tests;
				int count = subTests.Length;
				for (int i = 0; i < count; i++)
				{
					this.ProcessTest(subTests[i]);
				}
			}
		}
		
		/// <summary>
		/// Best finder found so far, with the value it is called on for instance finders; that
		/// value is null for static finders.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal class FinderMatch
		{
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal IlrReflectFinder finder;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal IlrRtValue invokedObject;
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal FinderMatch(IlrReflectFinder finder_0, IlrRtValue invokedObject_1)
			{
				this.finder = finder_0;
				this.invokedObject = invokedObject_1;
			}
		}
	}
}

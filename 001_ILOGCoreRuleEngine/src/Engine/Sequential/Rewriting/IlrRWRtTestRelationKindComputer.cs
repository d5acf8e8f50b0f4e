/*
 * Works out how two runtime rule tests relate: equivalent, complementary, disjoint, one containing
 * the other (SUPER or SUB), or unknown. GetRelationKind handles negated tests itself. For two
 * tests of the same runtime class it stores the second in secondTest and lets the first call back
 * one of the ExploreTest overloads, which writes its answer into result. Binary comparisons are
 * matched on a shared operand, the remaining constants are classified as equal, lower,
 * neighbouring and so on, and fixed tables are read per operator pair; interval and constant-array
 * membership is compared as sets. What the tables cannot decide goes to an optional custom
 * comparator, whose codes are translated back. secondTest and result are saved and restored around
 * every dispatch, so And and Or tests can recurse through the same instance.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Sequential.Test;
using ILOG.CoreRuleEngine.Jit;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Rewriting
{
	using IlrReflect = ILOG.CoreRuleEngine.Factory.IlrReflect;

	/// <summary>
	/// Implements several explorer interfaces so that tests can call back into it. Only the
	/// ExploreTest overloads do work; every ExploreValue overload returns null.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRWRtTestRelationKindComputer : IlrRtTestRelationKindComputer, IlrTestingExpressionComparator, IlrTestExplorer, IlrValueExplorer
	{
		/// <summary>
		/// Kinds that GetConstantKind gives a constant's boxed value and MergeConstantKind combines
		/// into one domain for a pair. UNKNOWN_CONSTANT means the pair cannot be compared, for
		/// example a bool against a number.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int UNKNOWN_CONSTANT = 0;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int BOOLEAN_CONSTANT = 1;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int LONG_CONSTANT = 2;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int DOUBLE_CONSTANT = 3;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int OBJECT_CONSTANT = 4;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int ULONG_CONSTANT = 5;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int DECIMAL_CONSTANT = 6;
		/// <summary>
		/// Results of GetConstantRelationKind for an ordered pair (c1, c2). EQ means equal, COMP
		/// two different booleans, and NE two unequal objects without an order. LT and GT mean
		/// strictly lower or higher. PRED means c1 is exactly c2 - 1 and SUCC means c1 is exactly
		/// c2 + 1, so 4 against 5 gives PRED. UNRELATED means no comparison was possible.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int CONSTANT_UNRELATED = 0;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int CONSTANT_EQ = 1;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int CONSTANT_COMP = 2;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int CONSTANT_NE = 3;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int CONSTANT_LT = 4;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int CONSTANT_GT = 5;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int CONSTANT_PRED = 6;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int CONSTANT_SUCC = 7;
		/// <summary>
		/// How two value sets, intervals or constant arrays, relate from the first one's side:
		/// SUPER means the first contains the second, SUB the reverse, and DISJ means they share no
		/// value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int INTERVAL_UNRELATED = 0;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int INTERVAL_EQ = 1;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int INTERVAL_COMP = 2;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int INTERVAL_SUPER = 3;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int INTERVAL_SUB = 4;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int INTERVAL_DISJ = 5;

		// relation kinds between two tests
		private const int REL_UNKNOWN = 0;
		/// <summary>
		/// Read from the first test's side. SUPER means every case passing the second test also
		/// passes the first, and SUB the reverse. COMPLEMENTARY means exactly one of the two
		/// passes, and DISJOINT means they never pass together.
		/// </summary>
		private const int REL_DISJOINT = 1;
		private const int REL_COMPLEMENTARY = 2;
		private const int REL_SUPER = 3;
		private const int REL_EQUIVALENT = 4;
		private const int REL_SUB = 5;

		// binary tester kinds
		private const int TESTER_EQ = 2;
		private const int TESTER_NE = 3;
		private const int TESTER_GT = 4;
		private const int TESTER_GE = 5;
		private const int TESTER_LT = 6;
		private const int TESTER_LE = 7;
		/// <summary>
		/// IN and NOTIN are the only kinds the interval and enumeration tables answer for.
		/// </summary>
		private const int TESTER_IN = 8;
		private const int TESTER_NOTIN = 9;

		// relation kinds returned by a custom comparator
		private const int CUSTOM_UNKNOWN = 0;
		/// <summary>
		/// Codes exchanged with IlrTestingExpressionComparator.CompareBinaryTests. CUSTOM_DISJOINT
		/// is 4 while REL_DISJOINT is 1, so every custom answer is passed through
		/// ConvertCustomRelationKind before use.
		/// </summary>
		private const int CUSTOM_EQUIVALENT = 2;
		private const int CUSTOM_COMPLEMENTARY = 3;
		private const int CUSTOM_DISJOINT = 4;
		private const int CUSTOM_SUB = 5;
		private const int CUSTOM_SUPER = 6;

		/// <summary>
		/// Supplies the reflect model and the value and test ordering. Compare casts it to
		/// IlrRWRtValueComparator, so the object given to the constructor must also be one.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRWRtTestComparator testComparator;
		/// <summary>
		/// Optional. When it is null, every GetCustom helper returns REL_UNKNOWN and only the
		/// built-in tables decide.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrTestingExpressionComparator customComparator;
		/// <summary>
		/// A testing expression for the constant true. It is passed as the right operand so that a
		/// boolean value or a custom-operator call can be put to the custom comparator as value ==
		/// true.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrTestingExpression trueTestingExpression;
		/// <summary>
		/// The test being compared against while the first test dispatches into an ExploreTest
		/// overload. Each overload casts it to its own test class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRtTest secondTest;
		/// <summary>
		/// Answer written by the ExploreTest overloads. GetRelationKind resets it to REL_UNKNOWN
		/// before dispatch, so an overload that writes nothing reports unknown.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int result;
		/// <summary>
		/// This tells whether the operands of the two tests being compared hold whole numbers only.
		/// It is set by GetRelationKind on the operands before the constant tables are read.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool wholeOperands;

		/// <summary>
		/// Mutable triple (first, kind, second) for a comparison after GetNativeBinaryComparison
		/// has rewritten a CompareTo or Equals call against a constant; for example a.CompareTo(b)
		/// &gt; 0 becomes (a, TESTER_GT, b).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class BinaryComparison
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			public IlrRtValue first;
			[EditorBrowsable(EditorBrowsableState.Never)]
			public int kind;
			[EditorBrowsable(EditorBrowsableState.Never)]
			public IlrRtValue second;

			/// <summary>
			/// Defaults to an equality comparison with both operands null.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public BinaryComparison() : this(null, TESTER_EQ, null)
			{
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public BinaryComparison(IlrRtValue first, int kind, IlrRtValue second)
			{
				this.first = first;
				this.kind = kind;
				this.second = second;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRWRtTestRelationKindComputer(): this(null)
		{
		}

		/// <summary>
		/// Builds a computer that relies on the built-in tables only, with no custom comparator.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRWRtTestRelationKindComputer(IlrRWRtTestComparator testComparator): this(testComparator, null)
		{
		}

		/// <summary>
		/// testComparator is used straight away to get the reflect model for the true expression,
		/// so it has to be set here.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRWRtTestRelationKindComputer(IlrRWRtTestComparator testComparator, IlrTestingExpressionComparator customComparator)
		{
			this.testComparator = testComparator;
			this.customComparator = customComparator;
			trueTestingExpression = MakeTrueTestingExpression(testComparator.GetReflect());
			secondTest = null;
			result = REL_UNKNOWN;
			// Registers this instance as the custom comparator's fallback, which links the two
			// objects in both directions. This class's own SetDefaultTestingExpressionComparator
			// refuses such a link.
			if (this.customComparator != null)
			{
				this.customComparator.SetDefaultTestingExpressionComparator(this);
			}
		}

		/// <summary>
		/// Wraps the constant from MakeTrueValue in a value testing expression. The constructor
		/// builds it once per instance.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private static IlrTestingExpression MakeTrueTestingExpression(IlrReflect reflect)
		{
			IlrRtValue v = MakeTrueValue(reflect);
			IlrTestingExpression expr = IlrValueTestingExpression.GetExpression(v);
			return expr;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private static IlrRtValue MakeTrueValue(IlrReflect reflect)
		{
			// The constant is typed with the reflect model's class for System.Object and holds the
			// boxed value true.
			IlrReflectClass objectClass = (IlrReflectClass) reflect.MapNativeType(typeof(System.Object));
			IlrRtConstantValue trueValue = new IlrRtConstantValue(reflect, objectClass, true);
			return trueValue;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflect GetReflect()
		{
			return testComparator.GetReflect();
		}

		/// <summary>
		/// Value ordering is delegated to the test comparator. A result of zero means the two
		/// runtime values count as the same expression, and every Equals check in this class
		/// decides operand identity this way.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Compare(IlrRtValue first, IlrRtValue second)
		{
			return ((IlrRWRtValueComparator) testComparator).Compare(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Equals(IlrRtValue first, IlrRtValue second)
		{
			return Compare(first, second) == 0;
		}

		/// <summary>
		/// Test ordering is delegated the same way, through the same cast.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Compare(IlrRtTest first, IlrRtTest second)
		{
			return ((IlrRWRtValueComparator) testComparator).Compare(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Equals(IlrRtTest first, IlrRtTest second)
		{
			return Compare(first, second) == 0;
		}

		/// <summary>
		/// Compares two test lists position by position: test i of one only against test i of the
		/// other. Lists of different length give REL_UNKNOWN, and two empty arrays give
		/// REL_EQUIVALENT, the starting value. Each element relation is folded into the running
		/// kind with IlrRtTestRelation.MergeKinds, and the loop stops at the first REL_UNKNOWN.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetRelationKind(IlrRtTest[] first, IlrRtTest[] second)
		{
			int firstLength = first.Length;
			int secondLength = second.Length;
			int minLength = System.Math.Min(firstLength, secondLength);
			int maxLength = System.Math.Max(firstLength, secondLength);
			// minLength differs from maxLength exactly when the two lengths differ.
			if (minLength != maxLength)
			{
				return REL_UNKNOWN;
			}
			int kind;
			kind = REL_EQUIVALENT;
			{
				int i;
				for (i = 0; i < minLength; i++)
				{
					{
						IlrRtTest firstElement = first[i];
						IlrRtTest secondElement = second[i];
						int elementRelationKind = GetRelationKind(firstElement, secondElement);
						
						kind = IlrRtTestRelation.MergeKinds(kind, elementRelationKind);
						if (kind == REL_UNKNOWN)
						{
							return REL_UNKNOWN;
						}
					}
				}
			}
			return kind;
		}

		/// <summary>
		/// Decides the relation of two single tests. Negated tests are unwrapped here by recursing
		/// on the inner test and translating the answer, so ExploreTest(IlrNegatedTest) never has
		/// to give a result. Tests of different runtime classes give REL_UNKNOWN even when their
		/// meanings overlap.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetRelationKind(IlrRtTest first, IlrRtTest second)
		{
			if (first is IlrNegatedTest)
			{
				IlrNegatedTest notFirst = (IlrNegatedTest) first;
				if (second is IlrNegatedTest)
				{
					IlrNegatedTest notSecond = (IlrNegatedTest) second;
					// Negating both sides swaps SUB and SUPER. Disjoint tests may both fail, so
					// their negations can overlap and DISJOINT carries no information.
					int kind = GetRelationKind(notFirst.test, notSecond.test);
					switch (kind)
					{
						case REL_DISJOINT:
							return REL_UNKNOWN;
						case REL_SUPER:
							return REL_SUB;
						case REL_SUB:
							return REL_SUPER;
						default:
							return kind;
					}
				}
				else
				{
					// Here kind relates A to B, and the answer relates not A to B. Example: A is x
					// > 5 and B is x > 7, so A is SUPER of B; every case of B fails A, giving
					// DISJOINT. EQUIVALENT and COMPLEMENTARY swap, and the other codes give
					// UNKNOWN.
					int kind = GetRelationKind(notFirst.test, second);
					switch (kind)
					{
						case REL_DISJOINT:
							return REL_UNKNOWN;
						case REL_COMPLEMENTARY:
							return REL_EQUIVALENT;
						case REL_SUPER:
							return REL_DISJOINT;
						case REL_EQUIVALENT:
							return REL_COMPLEMENTARY;
						case REL_SUB:
							return REL_UNKNOWN;
						default:
							return REL_UNKNOWN;
					}
				}
			}
			else if (second is IlrNegatedTest)
			{
				IlrNegatedTest notSecond = (IlrNegatedTest) second;
				// Mirror of the branch above: kind relates A to B, and the answer relates A to not
				// B. If A is SUB of B, no case passing A can pass not B, hence DISJOINT.
				int kind = GetRelationKind(first, notSecond.test);
				switch (kind)
				{
					case REL_DISJOINT:
						return REL_UNKNOWN;
					case REL_COMPLEMENTARY:
						return REL_EQUIVALENT;
					case REL_SUPER:
						return REL_UNKNOWN;
					case REL_EQUIVALENT:
						return REL_COMPLEMENTARY;
					case REL_SUB:
						return REL_DISJOINT;
					default:
						return REL_UNKNOWN;
				}
			}
			else
			{
				Type firstClass = first.GetType();
				Type secondClass = second.GetType();
				// Equal runtime classes let the ExploreTest overload reached from the first test
				// cast secondTest to its own class.
				if (firstClass.Equals(secondClass))
				{
					int kind = REL_UNKNOWN;
					{
						// The previous result and secondTest are saved, then restored in finally,
						// because the And and Or overloads call GetRelationKind again on their
						// parts while the outer dispatch is still running. Without this the outer
						// secondTest and result would be overwritten.
						int oldResult = result;
						IlrRtTest oldSecondTest = secondTest;
						result = REL_UNKNOWN;
						secondTest = second;
						try
						{
							// Double dispatch: the first test calls back one of the ExploreTest
							// overloads below, which writes into result.
							first.ExploreTest(this);
							kind = result;
						}
						finally
						{
							result = oldResult;
							secondTest = oldSecondTest;
						}
					}
					return kind;
				}
				else
				{
					return REL_UNKNOWN;
				}
			}
		}

		/// <summary>
		/// Two true-tests on the same value are equivalent. Otherwise it tries to read both values
		/// as Equals calls against constants through GetEQRelationKind. Failing that, it asks the
		/// custom comparator, posing each value as value == true.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrTrueTest t1)
		{
			IlrTrueTest t2 = (IlrTrueTest) secondTest;
			IlrRtValue x = t1.value_ren;
			IlrRtValue y = t2.value_ren;
			if (Equals(x, y))
			{
				result = REL_EQUIVALENT;
			}
			else
			{
				result = GetEQRelationKind(x, y);
				if (result == REL_UNKNOWN)
				{
					result = GetCustomEQRelationKind(x, y);
				}
			}
			return null;
		}

		/// <summary>
		/// Relates two binary tests, x1 k1 y1 and x2 k2 y2. If exactly one tester uses a custom
		/// operator, nothing is concluded. Two custom operators are equivalent when the operator
		/// and all operands match; any other pair of custom operators goes to the custom
		/// comparator.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtBinaryTest t1)
		{
			IlrRtBinaryTest t2 = (IlrRtBinaryTest) secondTest;
			IlrRtValue x1 = t1.first;
			IlrRtValue x2 = t2.first;
			IlrRtValue y1 = t1.second;
			IlrRtValue y2 = t2.second;
			IlrBinaryTester k1 = t1.tester;
			IlrBinaryTester k2 = t2.tester;
			IlrReflectMethod nk1 = k1.GetCustomOperator();
			IlrReflectMethod nk2 = k2.GetCustomOperator();
			if (nk1 != null)
			{
				if (nk2 != null)
				{
					if (nk1.Equals(nk2) && Equals(x1, x2) && Equals(y1, y2))
					{
						result = REL_EQUIVALENT;
					}
					else
					{
						result = GetCustomRelationKind(nk1, x1, x2, nk2, y1, y2);
					}
				}
				else
				{
					result = REL_UNKNOWN;
				}
			}
			else if (nk2 != null)
			{
				result = REL_UNKNOWN;
			}
			else
			{
				// Built-in operators get three attempts, each only if the previous one left
				// REL_UNKNOWN. The first reads the constant tables on the operands as written. The
				// second reads the same tables after rewriting CompareTo or Equals calls compared
				// with a constant. The last asks the custom comparator with the original operands.
				int kind1 = k1.GetKind();
				int kind2 = k2.GetKind();
				result = GetRelationKind(x1, kind1, y1, x2, kind2, y2);
				if (result == REL_UNKNOWN)
				{
					// Example: x.CompareTo(5) > 0 against x.CompareTo(3) > 0 shares only the
					// constant 0, so the first attempt fails. After rewriting to x > 5 and x > 3
					// the shared operand is x, and the GT table gives SUB when the normalizer
					// accepts both kinds.
					BinaryComparison c1 = GetNativeBinaryComparison(x1, k1, y1);
					if (c1 != null)
					{
						BinaryComparison c2 = GetNativeBinaryComparison(x2, k2, y2);
						if (c2 != null)
						{
							result = GetRelationKind(c1, c2);
						}
					}
				}
				if (result == REL_UNKNOWN)
				{
					result = GetCustomRelationKind(x1, kind1, y1, x2, kind2, y2);
				}
			}
			return null;
		}

		/// <summary>
		/// Finds an operand the two tests share and compares the other two, which must be
		/// constants. If both left and both right operands match, only the operators matter,
		/// through the CONSTANT_EQ table. If only the left operands match, as in x &lt; 3 and x
		/// &lt; 5, the right constants decide. If only the right operands match, as in 3 &lt; x and
		/// 5 &lt; x, the left constants decide. A left operand equal to the other test's right
		/// operand is handled by commuting one kind.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetRelationKind(IlrRtValue first1, int kind1, IlrRtValue second1, IlrRtValue first2, int kind2, IlrRtValue second2)
		{
			int kind = REL_UNKNOWN;
			// Computed before any table lookup because GetBinaryTestRelationKind reads it. A
			// constant counts as whole, so x < 3 against x < 4 qualifies when x is an int but not
			// when x is a double.
			wholeOperands = IsWhole(first1) && IsWhole(second1) && IsWhole(first2) && IsWhole(second2);
			if (Equals(first1, first2))
			{
				if (Equals(second1, second2))
				{
					// Example: x < c against x <= c gives LT against LE, which is SUB.
					kind = GetEQRelationKind(kind1, kind2);
				}
				else
				{
					kind = GetRelationKind(kind1, second1, kind2, second2);
				}
			}
			else if (Equals(second1, second2))
			{
				kind = GetRelationKind(first1, kind1, first2, kind2);
			}
			else if (Equals(first1, second2))
			{
				kind = GetRelationKind(kind1, second1, first2, kind2);
				if (kind == REL_UNKNOWN && Equals(first2, second1))
				{
					kind = GetRelationKind(first1, kind1, kind2, second2);
				}
			}
			else if (Equals(first2, second1))
			{
				kind = GetRelationKind(first1, kind1, kind2, second2);
			}
			return kind;
		}

		/// <summary>
		/// Unpacks two rewritten comparisons into the six-operand overload, which also recomputes
		/// wholeOperands for the new operands.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetRelationKind(BinaryComparison first, BinaryComparison second)
		{
			IlrRtValue first1 = first.first;
			int kind1 = first.kind;
			IlrRtValue first2 = second.first;
			IlrRtValue second1 = first.second;
			int kind2 = second.kind;
			IlrRtValue second2 = second.second;
			return GetRelationKind(first1, kind1, second1, first2, kind2, second2);
		}

		/// <summary>
		/// Both tests share their left operand, as in x k1 y1 and x k2 y2. Ordered operators
		/// compare the two right constants; membership operators compare two intervals or two
		/// constant arrays as sets. Example: x &gt; 5 against x &gt; 3 gives CONSTANT_GT, then SUB
		/// from the GT table.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetRelationKind(int k1, IlrRtValue y1, int k2, IlrRtValue y2)
		{
			// x >=< c1 and x >=< c2
			if ((IlrRWRtTestNormalizer.IsCommutableBinaryTesterKind(k1)) && (IlrRWRtTestNormalizer.IsCommutableBinaryTesterKind(k2)))
			{
				IlrRtConstantValue c1 = AsConstant(y1);
				if (c1 != null)
				{
					IlrRtConstantValue c2 = AsConstant(y2);
					if (c2 != null)
					{
						int CR = GetConstantRelationKind(c1, c2);
						return GetBinaryTestRelationKind(k1, k2, CR);
					}
				}
			}
			
			// x >=< x1..x2 and x >=< x3..x4
			if ((IlrRWRtTestNormalizer.IsInTesterKind(k1)) && (IlrRWRtTestNormalizer.IsInTesterKind(k2)))
			{
				IlrRtIntervalValue i1 = AsInterval(y1);
				if (i1 != null)
				{
					IlrRtIntervalValue i2 = AsInterval(y2);
					if (i2 != null)
					{
						int IR = GetIntervalRelationKind(i1, i2);
						return GetIntervalRelationKind(k1, k2, IR);
					}
				}
				// Arrays are tried when either right operand is not an interval. Both operands
				// must be array creations whose elements are all constants.
				IlrRtNewArrayInstanceValue a1 = AsNewArray(y1);
				if (a1 != null)
				{
					IlrRtNewArrayInstanceValue a2 = AsNewArray(y2);
					if (a2 != null)
					{
						int IR = GetEnumerationRelationKind(a1, a2);
						return GetIntervalRelationKind(k1, k2, IR);
					}
				}
			}
			return REL_UNKNOWN;
		}

		/// <summary>
		/// Both tests share their right operand, as in 3 &lt; x and 5 &lt; x. Each kind is commuted
		/// so that the tables read the tests as x &gt; 3 and x &gt; 5, and CONSTANT_LT between 3
		/// and 5 then gives SUPER.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetRelationKind(IlrRtValue x1, int k1, IlrRtValue x2, int k2)
		{
			IlrRtConstantValue c1 = AsConstant(x1);
			IlrRtConstantValue c2 = AsConstant(x2);
			if (c1 != null && c2 != null && IlrRWRtTestNormalizer.IsCommutableBinaryTesterKind(k1) && IlrRWRtTestNormalizer.IsCommutableBinaryTesterKind(k2))
			{
				int CR = GetConstantRelationKind(c1, c2);
				int kx1 = IlrRWRtTestNormalizer.GetCommutedBinaryTesterKind(k1);
				int kx2 = IlrRWRtTestNormalizer.GetCommutedBinaryTesterKind(k2);
				return GetBinaryTestRelationKind(kx1, kx2, CR);
			}
			else
			{
				return REL_UNKNOWN;
			}
		}

		/// <summary>
		/// The first test's left operand is the second test's right operand, as in x &lt; y and z
		/// &gt; x. Only the second kind is commuted, and y and z must both be constants. Example: x
		/// &lt; 3 against 5 &gt; x becomes x &lt; 3 against x &lt; 5, which is SUB.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetRelationKind(int k1, IlrRtValue y, IlrRtValue z, int k2)
		{
			IlrRtConstantValue c1 = AsConstant(y);
			IlrRtConstantValue c2 = AsConstant(z);
			if (c1 != null && c2 != null && IlrRWRtTestNormalizer.IsCommutableBinaryTesterKind(k1) && IlrRWRtTestNormalizer.IsCommutableBinaryTesterKind(k2))
			{
				int CR = GetConstantRelationKind(c1, c2);
				int k2y = IlrRWRtTestNormalizer.GetCommutedBinaryTesterKind(k2);
				return GetBinaryTestRelationKind(k1, k2y, CR);
			}
			else
			{
				return REL_UNKNOWN;
			}
		}

		/// <summary>
		/// The second test's left operand is the first test's right operand, as in x k1 y and y k2
		/// z. Only the first kind is commuted, and x and z must both be constants.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetRelationKind(IlrRtValue x, int k1, int k2, IlrRtValue z)
		{
			IlrRtConstantValue c1 = AsConstant(x);
			IlrRtConstantValue c2 = AsConstant(z);
			if (c1 != null && c2 != null && IlrRWRtTestNormalizer.IsCommutableBinaryTesterKind(k1) && IlrRWRtTestNormalizer.IsCommutableBinaryTesterKind(k2))
			{
				int CR = GetConstantRelationKind(c1, c2);
				int k1x = IlrRWRtTestNormalizer.GetCommutedBinaryTesterKind(k1);
				return GetBinaryTestRelationKind(k1x, k2, CR);
			}
			else
			{
				return REL_UNKNOWN;
			}
		}

		/// <summary>
		/// Reads two values as a.Equals(b) calls. When the calls share one operand and the other
		/// two are constants, it compares those constants as two equality tests. Example:
		/// x.Equals(3) against x.Equals(3) is EQUIVALENT, and against x.Equals(4) DISJOINT. The
		/// four branches cover the shared operand on either side of either call.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetEQRelationKind(IlrRtValue x, IlrRtValue y)
		{
			if (x is IlrMethodValue && y is IlrMethodValue)
			{
				IlrMethodValue xm = (IlrMethodValue) x;
				IlrMethodValue ym = (IlrMethodValue) y;
				IlrReflectMethod xMethod = xm.method;
				IlrReflectMethod yMethod = ym.method;
				if (IlrSEQReflectTester.IsEqualsMethod(xMethod) && IlrSEQReflectTester.IsEqualsMethod(yMethod))
				{
					IlrRtValue xc = xm.objectValue;
					IlrRtValue yc = ym.objectValue;
					IlrRtValue xv = xm.arguments[0];
					IlrRtValue yv = ym.arguments[0];
					if (Equals(xc, yc))
					{
						IlrRtConstantValue vc1 = AsConstant(xv);
						IlrRtConstantValue vc2 = AsConstant(yv);
						if (vc1 != null && vc2 != null)
						{
							int CR = GetConstantRelationKind(vc1, vc2);
							return GetBinaryTestRelationKind(TESTER_EQ, TESTER_EQ, CR);
						}
					}
					else if (Equals(xc, yv))
					{
						IlrRtConstantValue vc1 = AsConstant(xv);
						IlrRtConstantValue vc2 = AsConstant(yc);
						if (vc1 != null && vc2 != null)
						{
							int CR = GetConstantRelationKind(vc1, vc2);
							return GetBinaryTestRelationKind(TESTER_EQ, TESTER_EQ, CR);
						}
					}
					else if (Equals(yc, xv))
					{
						IlrRtConstantValue vc1 = AsConstant(xc);
						IlrRtConstantValue vc2 = AsConstant(yv);
						if (vc1 != null && vc2 != null)
						{
							int CR = GetConstantRelationKind(vc1, vc2);
							return GetBinaryTestRelationKind(TESTER_EQ, TESTER_EQ, CR);
						}
					}
					else if (Equals(xv, yv))
					{
						IlrRtConstantValue vc1 = AsConstant(xc);
						IlrRtConstantValue vc2 = AsConstant(yc);
						if (vc1 != null && vc2 != null)
						{
							int CR = GetConstantRelationKind(vc1, vc2);
							return GetBinaryTestRelationKind(TESTER_EQ, TESTER_EQ, CR);
						}
					}
				}
			}
			return REL_UNKNOWN;
		}

		/// <summary>
		/// Picks the table for how c1 relates to c2, then reads the cell for the two operator
		/// kinds, each test being x k1 c1 and x k2 c2. CONSTANT_UNRELATED gives REL_UNKNOWN.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetBinaryTestRelationKind(int k1, int k2, int CR)
		{
			switch (CR)
			{
				case CONSTANT_EQ:
					return GetEQRelationKind(k1, k2);
				case CONSTANT_COMP:
					return GetCOMPRelationKind(k1, k2);
				case CONSTANT_NE:
					return GetNERelationKind(k1, k2);
				case CONSTANT_LT:
					return GetLTRelationKind(k1, k2);
				case CONSTANT_GT:
					return GetGTRelationKind(k1, k2);
				case CONSTANT_PRED:
					// Neighbouring whole constants leave no value between them only when the
					// operand holds whole numbers; x / 2.0 can be 3.5, between 3 and 4.
					return wholeOperands ? GetPREDRelationKind(k1, k2) : GetLTRelationKind(k1, k2);
				case CONSTANT_SUCC:
					return wholeOperands ? GetSUCCRelationKind(k1, k2) : GetGTRelationKind(k1, k2);
				default:
					return REL_UNKNOWN;
			}
		}

		/// <summary>
		/// Table for equal constants, x k1 c against x k2 c. Example: x &lt; c against x &gt;= c
		/// splits every value between them, so COMPLEMENTARY. x &lt;= c against x &gt;= c share c
		/// and together cover everything, which no code expresses, so UNKNOWN.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetEQRelationKind(int k1, int k2)
		{
			switch (k1)
			{
				case TESTER_EQ:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_EQUIVALENT;
						case TESTER_NE:
							return REL_COMPLEMENTARY;
						case TESTER_GT:
							return REL_DISJOINT;
						case TESTER_GE:
							return REL_SUB;
						case TESTER_LT:
							return REL_DISJOINT;
						case TESTER_LE:
							return REL_SUB;
						default:
							return REL_UNKNOWN;
					}
					break;
				case TESTER_NE:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_COMPLEMENTARY;
						case TESTER_NE:
							return REL_EQUIVALENT;
						case TESTER_GT:
							return REL_SUPER;
						case TESTER_GE:
							return REL_UNKNOWN;
						case TESTER_LT:
							return REL_SUPER;
						case TESTER_LE:
							return REL_UNKNOWN;
						default:
							return REL_UNKNOWN;
					}
					break;
				case TESTER_LT:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_DISJOINT;
						case TESTER_NE:
							return REL_SUB;
						case TESTER_GT:
							return REL_DISJOINT;
						case TESTER_GE:
							return REL_COMPLEMENTARY;
						case TESTER_LT:
							return REL_EQUIVALENT;
						case TESTER_LE:
							return REL_SUB;
						default:
							return REL_UNKNOWN;
					}
					break;
				case TESTER_LE:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_SUPER;
						case TESTER_NE:
							return REL_UNKNOWN;
						case TESTER_GT:
							return REL_COMPLEMENTARY;
						case TESTER_GE:
							return REL_UNKNOWN;
						case TESTER_LT:
							return REL_SUPER;
						case TESTER_LE:
							return REL_EQUIVALENT;
						default:
							return REL_UNKNOWN;
					}
					break;
				case TESTER_GT:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_DISJOINT;
						case TESTER_NE:
							return REL_SUB;
						case TESTER_GT:
							return REL_EQUIVALENT;
						case TESTER_GE:
							return REL_SUB;
						case TESTER_LT:
							return REL_DISJOINT;
						case TESTER_LE:
							return REL_COMPLEMENTARY;
						default:
							return REL_UNKNOWN;
					}
					break;
				case TESTER_GE:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_SUPER;
						case TESTER_NE:
							return REL_UNKNOWN;
						case TESTER_GT:
							return REL_SUPER;
						case TESTER_GE:
							return REL_EQUIVALENT;
						case TESTER_LT:
							return REL_COMPLEMENTARY;
						case TESTER_LE:
							return REL_UNKNOWN;
						default:
							return REL_UNKNOWN;
					}
					break;
				// Membership kinds reach this table only when both operands of the two tests are
				// equal, so IN and NOTIN on the same set are equivalent to themselves and
				// complementary to each other.
				case TESTER_IN:
					switch (k2)
					{
						case TESTER_IN:
							return REL_EQUIVALENT;
						case TESTER_NOTIN:
							return REL_COMPLEMENTARY;
						default:
							return REL_UNKNOWN;
					}
					break;
				case TESTER_NOTIN:
					switch (k2)
					{
						case TESTER_IN:
							return REL_COMPLEMENTARY;
						case TESTER_NOTIN:
							return REL_EQUIVALENT;
						default:
							return REL_UNKNOWN;
					}
					break;
				default:
					return REL_UNKNOWN;
			}
		}

		/// <summary>
		/// Table for two different booleans. x == true against x == false is complementary, and x
		/// == true against x != false is equivalent. Ordered kinds have no meaning here and give
		/// UNKNOWN.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetCOMPRelationKind(int k1, int k2)
		{
			switch (k1)
			{
				case TESTER_EQ:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_COMPLEMENTARY;
						case TESTER_NE:
							return REL_EQUIVALENT;
						default:
							return REL_UNKNOWN;
					}
					break;
				case TESTER_NE:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_EQUIVALENT;
						case TESTER_NE:
							return REL_COMPLEMENTARY;
						default:
							return REL_UNKNOWN;
					}
					break;
				default:
					return REL_UNKNOWN;
			}
		}

		/// <summary>
		/// Table for two unequal constants without an order. Only two equality tests can be
		/// decided, and they are disjoint because x cannot equal both.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetNERelationKind(int k1, int k2)
		{
			switch (k1)
			{
				case TESTER_EQ:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_DISJOINT;
						case TESTER_NE:
							return REL_UNKNOWN;
						default:
							return REL_UNKNOWN;
					}
					break;
				case TESTER_NE:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_UNKNOWN;
						case TESTER_NE:
							return REL_UNKNOWN;
						default:
							return REL_UNKNOWN;
					}
					break;
				default:
					return REL_UNKNOWN;
			}
		}

		/// <summary>
		/// Table for c1 &lt; c2 with room between them, x k1 c1 against x k2 c2. Example: x &lt; 3
		/// against x &lt; 7 is SUB, and x &gt; 3 against x == 7 is SUPER. It also stands in for the
		/// PRED table when the operand may hold fractions, because none of its answers depend on
		/// the gap being empty.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetLTRelationKind(int k1, int k2)
		{
			switch (k1)
			{
				case TESTER_EQ:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_DISJOINT;
						case TESTER_NE:
							return REL_SUB;
						case TESTER_GT:
						case TESTER_GE:
							return REL_DISJOINT;
						case TESTER_LT:
						case TESTER_LE:
							return REL_SUB;
						default:
							return REL_UNKNOWN;
					}
					break;
				case TESTER_NE:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_SUPER;
						case TESTER_NE:
							return REL_UNKNOWN;
						case TESTER_GT:
						case TESTER_GE:
							return REL_SUPER;
						case TESTER_LT:
						case TESTER_LE:
							return REL_UNKNOWN;
						default:
							return REL_UNKNOWN;
					}
					break;
				case TESTER_LT:
				case TESTER_LE:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_DISJOINT;
						case TESTER_NE:
							return REL_SUB;
						case TESTER_GT:
						case TESTER_GE:
							return REL_DISJOINT;
						case TESTER_LT:
						case TESTER_LE:
							return REL_SUB;
						default:
							return REL_UNKNOWN;
					}
					break;
				case TESTER_GT:
				case TESTER_GE:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_SUPER;
						case TESTER_NE:
							return REL_UNKNOWN;
						case TESTER_GT:
						case TESTER_GE:
							return REL_SUPER;
						case TESTER_LT:
						case TESTER_LE:
							return REL_UNKNOWN;
						default:
							return REL_UNKNOWN;
					}
					break;
				default:
					return REL_UNKNOWN;
			}
		}

		/// <summary>
		/// Table for c1 = c2 - 1 on whole operands, where no value lies strictly between them. It
		/// differs from the LT table exactly where that gap matters: x &lt;= 3 against x &lt; 4 is
		/// EQUIVALENT, x &lt;= 3 against x &gt;= 4 is COMPLEMENTARY, and x &gt; 3 against x &gt;= 4
		/// is EQUIVALENT.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetPREDRelationKind(int k1, int k2)
		{
			switch (k1)
			{
				case TESTER_EQ:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_DISJOINT;
						case TESTER_NE:
							return REL_SUB;
						case TESTER_GT:
						case TESTER_GE:
							return REL_DISJOINT;
						case TESTER_LT:
						case TESTER_LE:
							return REL_SUB;
						default:
							return REL_UNKNOWN;
					}
					break;
				case TESTER_NE:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_SUPER;
						case TESTER_NE:
							return REL_UNKNOWN;
						case TESTER_GT:
						case TESTER_GE:
							return REL_SUPER;
						case TESTER_LT:
						case TESTER_LE:
							return REL_UNKNOWN;
						default:
							return REL_UNKNOWN;
					}
					break;
				case TESTER_LT:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_DISJOINT;
						case TESTER_NE:
							return REL_SUB;
						case TESTER_GT:
						case TESTER_GE:
							return REL_DISJOINT;
						case TESTER_LT:
						case TESTER_LE:
							return REL_SUB;
						default:
							return REL_UNKNOWN;
					}
					break;
				case TESTER_LE:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_DISJOINT;
						case TESTER_NE:
							return REL_SUB;
						case TESTER_GT:
							return REL_DISJOINT;
						case TESTER_GE:
							return REL_COMPLEMENTARY;
						case TESTER_LT:
							return REL_EQUIVALENT;
						case TESTER_LE:
							return REL_SUB;
						default:
							return REL_UNKNOWN;
					}
					break;
				case TESTER_GT:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_SUPER;
						case TESTER_NE:
							return REL_UNKNOWN;
						case TESTER_GT:
							return REL_SUPER;
						case TESTER_GE:
							return REL_EQUIVALENT;
						case TESTER_LT:
							return REL_COMPLEMENTARY;
						case TESTER_LE:
							return REL_UNKNOWN;
						default:
							return REL_UNKNOWN;
					}
					break;
				case TESTER_GE:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_SUPER;
						case TESTER_NE:
							return REL_UNKNOWN;
						case TESTER_GT:
						case TESTER_GE:
							return REL_SUPER;
						case TESTER_LT:
						case TESTER_LE:
							return REL_UNKNOWN;
						default:
							return REL_UNKNOWN;
					}
					break;
				default:
					return REL_UNKNOWN;
			}
		}

		/// <summary>
		/// Table for c1 &gt; c2 with room between them, the mirror of the LT table. Example: x &gt;
		/// 7 against x &gt; 3 is SUB, and x &lt; 7 against x == 3 is SUPER.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetGTRelationKind(int k1, int k2)
		{
			switch (k1)
			{
				case TESTER_EQ:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_DISJOINT;
						case TESTER_NE:
							return REL_SUB;
						case TESTER_GT:
						case TESTER_GE:
							return REL_SUB;
						case TESTER_LT:
						case TESTER_LE:
							return REL_DISJOINT;
						default:
							return REL_UNKNOWN;
					}
					break;
				case TESTER_NE:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_SUPER;
						case TESTER_NE:
						case TESTER_GT:
						case TESTER_GE:
							return REL_UNKNOWN;
						case TESTER_LT:
						case TESTER_LE:
							return REL_SUPER;
						default:
							return REL_UNKNOWN;
					}
					break;
				case TESTER_LT:
				case TESTER_LE:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_SUPER;
						case TESTER_NE:
							return REL_UNKNOWN;
						case TESTER_GT:
						case TESTER_GE:
							return REL_UNKNOWN;
						case TESTER_LT:
						case TESTER_LE:
							return REL_SUPER;
						default:
							return REL_UNKNOWN;
					}
					break;
				case TESTER_GT:
				case TESTER_GE:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_DISJOINT;
						case TESTER_NE:
							return REL_SUB;
						case TESTER_GT:
						case TESTER_GE:
							return REL_SUB;
						case TESTER_LT:
						case TESTER_LE:
							return REL_DISJOINT;
						default:
							return REL_UNKNOWN;
					}
					break;
				default:
					return REL_UNKNOWN;
			}
		}

		/// <summary>
		/// Table for c1 = c2 + 1 on whole operands. x &lt; 4 against x &lt;= 3 is EQUIVALENT, x
		/// &gt;= 4 against x &gt; 3 is EQUIVALENT, and x &lt; 4 against x &gt; 3 is COMPLEMENTARY.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetSUCCRelationKind(int k1, int k2)
		{
			switch (k1)
			{
				case TESTER_EQ:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_DISJOINT;
						case TESTER_NE:
						case TESTER_GT:
						case TESTER_GE:
							return REL_SUB;
						case TESTER_LT:
						case TESTER_LE:
							return REL_DISJOINT;
						default:
							return REL_UNKNOWN;
					}
					break;
				case TESTER_NE:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_SUPER;
						case TESTER_NE:
						case TESTER_GT:
						case TESTER_GE:
							return REL_UNKNOWN;
						case TESTER_LT:
						case TESTER_LE:
							return REL_SUPER;
						default:
							return REL_UNKNOWN;
					}
					break;
				case TESTER_LT:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_SUPER;
						case TESTER_NE:
							return REL_UNKNOWN;
						case TESTER_GT:
							return REL_COMPLEMENTARY;
						case TESTER_GE:
							return REL_UNKNOWN;
						case TESTER_LT:
							return REL_SUPER;
						case TESTER_LE:
							return REL_EQUIVALENT;
						default:
							return REL_UNKNOWN;
					}
					break;
				case TESTER_LE:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_SUPER;
						case TESTER_NE:
							return REL_UNKNOWN;
						case TESTER_GT:
						case TESTER_GE:
							return REL_UNKNOWN;
						case TESTER_LT:
						case TESTER_LE:
							return REL_SUPER;
						default:
							return REL_UNKNOWN;
					}
					break;
				case TESTER_GT:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_DISJOINT;
						case TESTER_NE:
							return REL_SUB;
						case TESTER_GT:
						case TESTER_GE:
							return REL_SUB;
						case TESTER_LT:
						case TESTER_LE:
							return REL_DISJOINT;
						default:
							return REL_UNKNOWN;
					}
					break;
				case TESTER_GE:
					switch (k2)
					{
						case TESTER_EQ:
							return REL_DISJOINT;
						case TESTER_NE:
							return REL_SUB;
						case TESTER_GT:
							return REL_EQUIVALENT;
						case TESTER_GE:
							return REL_SUB;
						case TESTER_LT:
							return REL_DISJOINT;
						case TESTER_LE:
							return REL_COMPLEMENTARY;
						default:
							return REL_UNKNOWN;
					}
					break;
				default:
					return REL_UNKNOWN;
			}
		}

		/// <summary>
		/// Only literal constant values feed the tables. Any other value gives null, and the caller
		/// falls back to REL_UNKNOWN or INTERVAL_UNRELATED.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRtConstantValue AsConstant(IlrRtValue v)
		{
			if (v is IlrRtConstantValue)
			{
				return (IlrRtConstantValue) v;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Used for OBJECT_CONSTANT pairs. A null value is not IComparable, so it yields null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private System.IComparable AsComparable(System.Object o)
		{
			if (o is System.IComparable)
			{
				return (System.IComparable) o;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Classifies the boxed values of two constants after merging their kinds into one domain.
		/// Integral values get the neighbour codes PRED and SUCC; doubles and decimals get them
		/// only when both values are whole, so 2.0 against 3.0 gives PRED but 2.5 against 3.5 gives
		/// LT. Mixed kinds, such as a bool and an int, give CONSTANT_UNRELATED.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetConstantRelationKind(IlrRtConstantValue c1, IlrRtConstantValue c2)
		{
			int kind1 = GetConstantKind(c1);
			int kind2 = GetConstantKind(c2);
			int kind = MergeConstantKind(kind1, kind2);
			switch (kind)
			{
				case BOOLEAN_CONSTANT:
					{
						bool v1 = GetBoolean(c1);
						bool v2 = GetBoolean(c2);
						if (v1 == v2)
						{
							return CONSTANT_EQ;
						}
						else
						{
							return CONSTANT_COMP;
						}
					}
				case LONG_CONSTANT:
					{
						long v1 = GetLong(c1);
						long v2 = GetLong(c2);
						if (v1 == v2)
						{
							return CONSTANT_EQ;
						}
						else if (v1 < v2)
						{
							// v2 - 1 cannot overflow here, because v1 < v2 puts v2 above
							// long.MinValue; in the same way, v1 > v2 below keeps v2 + 1 within
							// range.
							if (v1 == v2 - 1)
							{
								return CONSTANT_PRED;
							}
							else
							{
								return CONSTANT_LT;
							}
						}
						else
						{
							if (v1 == v2 + 1)
							{
								return CONSTANT_SUCC;
							}
							else
							{
								return CONSTANT_GT;
							}
						}
					}
				case ULONG_CONSTANT:
					{
						ulong uv1 = GetULong(c1);
						ulong uv2 = GetULong(c2);
						int delta = SolbevanJITCSharpComparator.Compare(uv1, uv2);
						if (delta == 0)
						{
							return CONSTANT_EQ;
						}
						else if (delta < 0)
						{
							if (SolbevanJITCSharpComparator.IsPRED(uv1, uv2))
							{
								return CONSTANT_PRED;
							}
							else
							{
								return CONSTANT_LT;
							}
						}
						else
						{
							if (SolbevanJITCSharpComparator.IsSUCC(uv1, uv2))
							{
								return CONSTANT_SUCC;
							}
							else
							{
								return CONSTANT_GT;
							}
						}
					}
				case DOUBLE_CONSTANT:
					{
						double v1 = GetDouble(c1);
						double v2 = GetDouble(c2);
						if (v1 == v2)
						{
							return CONSTANT_EQ;
						}
						else if (v1 < v2)
						{
							// A neighbour code is given only for whole values. 2.5 and 3.5 differ
							// by one, yet 3 lies between them.
							if (IsInteger(v1) && IsInteger(v2))
							{
								if (v1 == v2 - 1)
								{
									return CONSTANT_PRED;
								}
								else
								{
									return CONSTANT_LT;
								}
							}
							else
							{
								return CONSTANT_LT;
							}
						}
						else
						{
							if (IsInteger(v1) && IsInteger(v2))
							{
								if (v1 == v2 + 1)
								{
									return CONSTANT_SUCC;
								}
								else
								{
									return CONSTANT_GT;
								}
							}
							else
							{
								return CONSTANT_GT;
							}
						}
					}
				// Same scheme as for doubles, with ordering and neighbour checks done on decimal
				// values through SolbevanJITCSharpComparator.
				case DECIMAL_CONSTANT:
					{
						decimal v1 = GetDecimal(c1);
						decimal v2 = GetDecimal(c2);
						int delta = SolbevanJITCSharpComparator.Compare(v1, v2);
						if (delta == 0)
						{
							return CONSTANT_EQ;
						}
						else if (delta < 0)
						{
							if (IsInteger(v1) && IsInteger(v2))
							{
								if (SolbevanJITCSharpComparator.IsPRED(v1, v2))
								{
									return CONSTANT_PRED;
								}
								else
								{
									return CONSTANT_LT;
								}
							}
							else
							{
								return CONSTANT_LT;
							}
						}
						else
						{
							if (IsInteger(v1) && IsInteger(v2))
							{
								if (SolbevanJITCSharpComparator.IsPRED(v1, v2))
								{
									return CONSTANT_SUCC;
								}
								else
								{
									return CONSTANT_GT;
								}
							}
							else
							{
								return CONSTANT_GT;
							}
						}
					}
				// Objects such as strings are ordered with IComparable.CompareTo, so "a" against
				// "b" gives LT; ordered object pairs never get neighbour codes. Without
				// IComparable on both sides, == on object compares references, so two distinct
				// instances give NE even if they hold equal data, and two nulls give EQ.
				case OBJECT_CONSTANT:
					{
						System.Object v1 = GetObject(c1);
						System.Object v2 = GetObject(c2);
						System.IComparable cv1 = AsComparable(v1);
						System.IComparable cv2 = AsComparable(v2);
						if (cv1 != null && cv2 != null)
						{
							int delta = cv1.CompareTo(cv2);
							if (delta == 0)
							{
								return CONSTANT_EQ;
							}
							else if (delta < 0)
							{
								return CONSTANT_LT;
							}
							else
							{
								return CONSTANT_GT;
							}
						}
						else
						{
							if (v1 == v2)
							{
								return CONSTANT_EQ;
							}
							else
							{
								return CONSTANT_NE;
							}
						}
					}
				default:
					return CONSTANT_UNRELATED;
			}
		}

		/// <summary>
		/// Chooses the domain in which two constants are compared. Booleans and objects match only
		/// their own kind. Any numeric pair with a decimal is compared as decimals, and a double
		/// with a long or ulong is compared as doubles. For example, the long 5 against the double
		/// 5.5 gives DOUBLE_CONSTANT.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int MergeConstantKind(int first, int second)
		{
			switch (first)
			{
				case BOOLEAN_CONSTANT:
					if (second == BOOLEAN_CONSTANT)
					{
						return BOOLEAN_CONSTANT;
					}
					else
					{
						return UNKNOWN_CONSTANT;
					}
				case LONG_CONSTANT:
					switch (second)
					{
						case LONG_CONSTANT:
							return LONG_CONSTANT;
						case ULONG_CONSTANT:
							return ULONG_CONSTANT;
						case DOUBLE_CONSTANT:
							return DOUBLE_CONSTANT;
						case DECIMAL_CONSTANT:
							return DECIMAL_CONSTANT;
						default:
							return UNKNOWN_CONSTANT;
					}
				case ULONG_CONSTANT:
					switch (second)
					{
						case LONG_CONSTANT:
							return LONG_CONSTANT;
						case ULONG_CONSTANT:
							return ULONG_CONSTANT;
						case DOUBLE_CONSTANT:
							return DOUBLE_CONSTANT;
						case DECIMAL_CONSTANT:
							return DECIMAL_CONSTANT;
						default:
							return UNKNOWN_CONSTANT;
					}
				case DOUBLE_CONSTANT:
					switch (second)
					{
						case LONG_CONSTANT:
						case DOUBLE_CONSTANT:
						case ULONG_CONSTANT:
							return DOUBLE_CONSTANT;
						case DECIMAL_CONSTANT:
							return DECIMAL_CONSTANT;
						default:
							return UNKNOWN_CONSTANT;
					}
				case DECIMAL_CONSTANT:
					switch (second)
					{
						case LONG_CONSTANT:
						case DOUBLE_CONSTANT:
						case ULONG_CONSTANT:
						case DECIMAL_CONSTANT:
							return DECIMAL_CONSTANT;
						default:
							return UNKNOWN_CONSTANT;
					}
				case OBJECT_CONSTANT:
					if (second == OBJECT_CONSTANT)
					{
						return OBJECT_CONSTANT;
					}
					else
					{
						return UNKNOWN_CONSTANT;
					}
				default:
					return UNKNOWN_CONSTANT;
			}
		}

		/// <summary>
		/// Moves an open upper bound inward: it returns the constant one below, boxed as the same
		/// type and built with the same reflect model and type. A boxed int matches
		/// System.Nullable&lt;int&gt;, so plain int, long, short, byte and char values are handled.
		/// Any other value, a double bound for instance, gives null, which makes the interval
		/// comparison give up.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRtConstantValue GetPredecessor(IlrRtConstantValue c)
		{
			System.Object v = c.GetValue();
			if (v is System.Nullable<int>)
			{
				System.Nullable<int> temp = (System.Nullable<int>)v;
				int val = temp.Value;
				System.Nullable<int> n = new System.Nullable<int>(val - 1);
				IlrRtConstantValue nc = new IlrRtConstantValue(c.reflect, c.type, n);
				return nc;
			}
			else if (v is System.Nullable<long>)
			{
				System.Nullable<long> temp2 = (System.Nullable<long>)v;
				long val2 = temp2.Value;
				System.Nullable<long> n = new System.Nullable<long>(val2 - 1);
				IlrRtConstantValue nc = new IlrRtConstantValue(c.reflect, c.type, n);
				return nc;
			}
			else if (v is System.Nullable<short>)
			{
				System.Nullable<short> temp3 = (System.Nullable<short>)v;
				short val3 = temp3.Value;
				System.Nullable<short> n = new System.Nullable<short>((short)(val3 - 1));
				IlrRtConstantValue nc = new IlrRtConstantValue(c.reflect, c.type, n);
				return nc;
			}
			else if (v is System.Nullable<byte>)
			{
				System.Nullable<byte> temp4 = (System.Nullable<byte>)v;
				byte val4 = temp4.Value;
				System.Nullable<byte> n = new System.Nullable<byte>((byte)(val4 - 1));
				IlrRtConstantValue nc = new IlrRtConstantValue(c.reflect, c.type, n);
				return nc;
			}
			else if (v is System.Nullable<char>)
			{
				System.Nullable<char> temp5 = (System.Nullable<char>)v;
				char val5 = temp5.Value;
				System.Nullable<char> n = new System.Nullable<char>((char)(val5 - 1));
				IlrRtConstantValue nc = new IlrRtConstantValue(c.reflect, c.type, n);
				return nc;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Counterpart of GetPredecessor for an open lower bound, returning the constant one above,
		/// with the same supported types and null otherwise. Example: an open bound 3 on an int
		/// interval becomes the closed bound 4.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRtConstantValue GetSuccessor(IlrRtConstantValue c)
		{
			System.Object v = c.GetValue();
			if (v is System.Nullable<int>)
			{
				System.Nullable<int> temp = (System.Nullable<int>)v;
				int val = temp.Value;
				System.Nullable<int> n = new System.Nullable<int>(val + 1);
				IlrRtConstantValue nc = new IlrRtConstantValue(c.reflect, c.type, n);
				return nc;
			}
			else if (v is System.Nullable<long>)
			{
				System.Nullable<long> temp2 = (System.Nullable<long>)v;
				long val2 = temp2.Value;
				System.Nullable<long> n = new System.Nullable<long>(val2 + 1);
				IlrRtConstantValue nc = new IlrRtConstantValue(c.reflect, c.type, n);
				return nc;
			}
			else if (v is System.Nullable<short>)
			{
				System.Nullable<short> temp3 = (System.Nullable<short>)v;
				short val3 = temp3.Value;
				System.Nullable<short> n = new System.Nullable<short>((short)(val3 + 1));
				IlrRtConstantValue nc = new IlrRtConstantValue(c.reflect, c.type, n);
				return nc;
			}
			else if (v is System.Nullable<byte>)
			{
				System.Nullable<byte> temp4 = (System.Nullable<byte>)v;
				byte val4 = temp4.Value;
				System.Nullable<byte> n = new System.Nullable<byte>((byte)(val4 + 1));
				IlrRtConstantValue nc = new IlrRtConstantValue(c.reflect, c.type, n);
				return nc;
			}
			else if (v is System.Nullable<char>)
			{
				System.Nullable<char> temp5 = (System.Nullable<char>)v;
				char val5 = temp5.Value;
				System.Nullable<char> n = new System.Nullable<char>((char)(val5 + 1));
				IlrRtConstantValue nc = new IlrRtConstantValue(c.reflect, c.type, n);
				return nc;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Throws RuntimeException when the constant is not a bool, a null value included.
		/// GetEqualsComparison uses it to read the constant an Equals call is compared with.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool GetBoolean(IlrRtConstantValue c)
		{
			System.Object v = c.GetValue();
			if (v is System.Boolean)
			{
				{
					System.Object tmpValue = v;
					return ((System.Boolean) tmpValue);
				}
			}
			else
			{
				throw new RuntimeException();
			}
		}

		/// <summary>
		/// Converts any boxed number with Convert.ToInt64; a null value throws RuntimeException.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private long GetLong(IlrRtConstantValue c)
		{
			System.Object v = c.GetValue();
			if (v != null)
			{
				{
					System.Object tmpObject3;
					tmpObject3 = v;
					return System.Convert.ToInt64(tmpObject3);
				}
			}
			else
			{
				throw new RuntimeException();
			}
		}

		/// <summary>
		/// Also used by GetCompareToComparison, so the constant a CompareTo call is compared with
		/// may be of any numeric type; a null value throws.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private double GetDouble(IlrRtConstantValue c)
		{
			System.Object v = c.GetValue();
			if (v != null)
			{
				{
					System.Object tmpObject4;
					tmpObject4 = v;
					return System.Convert.ToDouble(tmpObject4);
				}
			}
			else
			{
				throw new RuntimeException();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private System.Object GetObject(IlrRtConstantValue c)
		{
			System.Object v = c.GetValue();
			return v;
		}

		/// <summary>
		/// A constant is judged by its own value in GetConstantRelationKind. Any other value holds
		/// whole numbers only when its type is an integral type, such as int or char.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool IsWhole(IlrRtValue v)
		{
			if (v is IlrRtConstantValue)
			{
				return true;
			}
			// A value with no type counts as not whole. The TypeCode values from Char through
			// UInt64 are exactly the integral types char, sbyte, byte, short, ushort, int, uint,
			// long and ulong; Boolean sits just below this range and Single just above.
			TypeCode code = v.type == null ? TypeCode.Empty : Type.GetTypeCode(v.type.GetNativeClass());
			return code >= TypeCode.Char && code <= TypeCode.UInt64;
		}

		/// <summary>
		/// True when rounding leaves the value unchanged, so 3.0 counts and 3.5 does not. NaN never
		/// equals itself, so it is not counted as whole.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool IsInteger(double v)
		{
			double r = System.Math.Round(v);
			return r == v;
		}

		/// <summary>
		/// Relates two type tests on the same value by class assignability. When the tested values
		/// differ, result stays REL_UNKNOWN.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtInstanceOfTest t1)
		{
			IlrRtInstanceOfTest t2 = (IlrRtInstanceOfTest) secondTest;
			IlrRtValue x = t1.value_ren;
			IlrRtValue y = t2.value_ren;
			if (Equals(x, y))
			{
				IlrReflectClass c1 = t1.clazz;
				IlrReflectClass c2 = t2.clazz;
				// Same class gives EQUIVALENT. If c1 is assignable from c2, every c2 instance
				// passes the first test, and the code reports SUPER. Classes unrelated in either
				// direction are treated as DISJOINT, unless one is an interface that an object
				// of the other may also implement.
				if (c1.Equals(c2))
				{
					result = REL_EQUIVALENT;
				}
				else if (((IlrType) c1).IsAssignableFrom(c2))
				{
					result = REL_SUPER;
				}
				else if (((IlrType) c2).IsAssignableFrom(c1))
				{
					result = REL_SUB;
				}
				else if (!c1.IsInterface() && !c2.IsInterface())
				{
					result = REL_DISJOINT;
				}
			}
			return null;
		}

		/// <summary>
		/// Two tests of the unknown flag on the same value: the same flag gives EQUIVALENT and
		/// opposite flags give COMPLEMENTARY. Different values leave REL_UNKNOWN.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtUnknownTest t1)
		{
			IlrRtUnknownTest tu1 = (IlrRtUnknownTest) secondTest;
			IlrRtValue x1 = t1.value_ren;
			IlrRtValue x2 = tu1.value_ren;
			if (Equals(x1, x2))
			{
				if (t1.unknown)
				{
					if (tu1.unknown)
					{
						result = REL_EQUIVALENT;
					}
					else
					{
						result = REL_COMPLEMENTARY;
					}
				}
				else
				{
					if (tu1.unknown)
					{
						result = REL_COMPLEMENTARY;
					}
					else
					{
						result = REL_EQUIVALENT;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Temporal tests are only ever found equivalent, when the event and both bounds match
		/// under Compare. Any difference leaves REL_UNKNOWN, even where one time window contains
		/// the other.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtUnaryTemporalTest t1)
		{
			IlrRtUnaryTemporalTest ut1 = (IlrRtUnaryTemporalTest) secondTest;
			if (Equals(t1.evt0, ut1.evt0) && Equals(t1.lowerBound, ut1.lowerBound) && Equals(t1.upperBound, ut1.upperBound))
			{
				result = REL_EQUIVALENT;
			}
			return null;
		}

		/// <summary>
		/// Same rule as the unary form, adding the before flag and both events to the fields that
		/// must match.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtBinaryTemporalTest t1)
		{
			IlrRtBinaryTemporalTest bt1 = (IlrRtBinaryTemporalTest) secondTest;
			if (t1.before == bt1.before && Equals(t1.firstEvent, bt1.firstEvent) && Equals(t1.secondEvent, bt1.secondEvent) && Equals(t1.lowerBound, bt1.lowerBound) && Equals(t1.upperBound, bt1.upperBound))
			{
				result = REL_EQUIVALENT;
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrNegatedTest t1)
		{
			// the negations are managed by GetRelationKind
			return null;
		}

		/// <summary>
		/// Compares two conjunctions of equal, non-zero length part by part in order, folding each
		/// part's relation with GetAndRelationKind. Example: (x &gt; 5 &amp;&amp; y == 1) against
		/// (x &gt; 3 &amp;&amp; y == 1) gives SUB, then EQUIVALENT, merged to SUB. Parts in a
		/// different order are not matched up, and a fold that reaches REL_UNKNOWN leaves result as
		/// it was.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrAndTest t1)
		{
			IlrAndTest andSecond = (IlrAndTest) secondTest;
			IlrRtTest[] tests1 = t1.tests;
			IlrRtTest[] tests2 = andSecond.tests;
			int length1 = tests1.Length;
			int length2 = tests2.Length;
			if (length1 == length2 && length1 != 0)
			{
				IlrRtTest tsub1 = tests1[0];
				IlrRtTest tsub2 = tests2[0];
				// These nested calls change result and secondTest only for their own duration,
				// because GetRelationKind restores both; andSecond has already been read above.
				int rel = GetRelationKind(tsub1, tsub2);
				int i;
				for (i = 1; i < length1; i++)
				{
					{
						tsub1 = tests1[i];
						tsub2 = tests2[i];
						int k = GetRelationKind(tsub1, tsub2);
						rel = GetAndRelationKind(rel, k);
						if (rel == REL_UNKNOWN)
						{
							break;
						}
					}
				}
				if (rel != REL_UNKNOWN)
				{
					result = rel;
				}
			}
			return null;
		}

		/// <summary>
		/// Merges the relation so far with the relation of the next pair of parts. Containment and
		/// equivalence carry through while they agree in direction: SUPER with EQUIVALENT stays
		/// SUPER, but SUPER with SUB is unknown. A disjoint or complementary part with another
		/// disjoint or complementary part leaves the conjunctions disjoint. Every other pair gives
		/// REL_UNKNOWN.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetAndRelationKind(int k1, int k2)
		{
			switch (k1)
			{
				case REL_DISJOINT:
					switch (k2)
					{
						case REL_DISJOINT:
						case REL_COMPLEMENTARY:
							return REL_DISJOINT;
					}
					break;
				case REL_COMPLEMENTARY:
					switch (k2)
					{
						case REL_DISJOINT:
						// A && B and !A && !B are only disjoint: both fail when A holds and B does not.
						case REL_COMPLEMENTARY:
							return REL_DISJOINT;
					}
					break;
				case REL_SUPER:
					switch (k2)
					{
						case REL_SUPER:
						case REL_EQUIVALENT:
							return REL_SUPER;
					}
					break;
				case REL_EQUIVALENT:
					switch (k2)
					{
						case REL_SUPER:
							return REL_SUPER;
						case REL_EQUIVALENT:
							return REL_EQUIVALENT;
						case REL_SUB:
							return REL_SUB;
					}
					break;
				case REL_SUB:
					switch (k2)
					{
						case REL_EQUIVALENT:
						case REL_SUB:
							return REL_SUB;
					}
					break;
			}
			return REL_UNKNOWN;
		}

		/// <summary>
		/// Same pairwise walk for disjunctions, but GetOrRelationKind keeps only all-equivalent
		/// lists. With a single part the loop does not run, so that part's relation is passed on as
		/// it is.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrOrTest t1)
		{
			IlrOrTest orSecond = (IlrOrTest) secondTest;
			IlrRtTest[] tests1 = t1.tests;
			IlrRtTest[] tests2 = orSecond.tests;
			int length1 = tests1.Length;
			int length2 = tests2.Length;
			if (length1 == length2 && length1 != 0)
			{
				IlrRtTest tsub1 = tests1[0];
				IlrRtTest tsub2 = tests2[0];
				int rel = GetRelationKind(tsub1, tsub2);
				int i;
				for (i = 1; i < length1; i++)
				{
					{
						tsub1 = tests1[i];
						tsub2 = tests2[i];
						int k = GetRelationKind(tsub1, tsub2);
						rel = GetOrRelationKind(rel, k);
						if (rel == REL_UNKNOWN)
						{
							break;
						}
					}
				}
				if (rel != REL_UNKNOWN)
				{
					result = rel;
				}
			}
			return null;
		}

		/// <summary>
		/// For disjunctions only EQUIVALENT with EQUIVALENT survives; anything else, SUB included,
		/// gives REL_UNKNOWN.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetOrRelationKind(int k1, int k2)
		{
			switch (k1)
			{
				case REL_EQUIVALENT:
					switch (k2)
					{
						case REL_EQUIVALENT:
							return REL_EQUIVALENT;
					}
					break;
			}
			return REL_UNKNOWN;
		}

		/// <summary>
		/// Intervals 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRtIntervalValue AsInterval(IlrRtValue v)
		{
			if (v is IlrRtIntervalValue)
			{
				return (IlrRtIntervalValue) v;
			}
			else
			{
				return null;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRtNewArrayInstanceValue AsNewArray(IlrRtValue v)
		{
			if (v is IlrRtNewArrayInstanceValue)
			{
				return (IlrRtNewArrayInstanceValue) v;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Turns a set relation between two right operands into a test relation, using the
		/// membership operators of the two tests. Cases that are not listed give REL_UNKNOWN.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetIntervalRelationKind(int k1, int k2, int IR)
		{
			switch (IR)
			{
				case INTERVAL_EQ:
					return GetEQIntervalRelationKind(k1, k2);
				case INTERVAL_COMP:
					return GetCOMPIntervalRelationKind(k1, k2);
				case INTERVAL_SUPER:
					return GetSUPERIntervalRelationKind(k1, k2);
				case INTERVAL_SUB:
					return GetSUBIntervalRelationKind(k1, k2);
				case INTERVAL_DISJ:
					return GetDISJIntervalRelationKind(k1, k2);
				default:
					return REL_UNKNOWN;
			}
		}

		/// <summary>
		/// Same set on both sides: IN and NOTIN are equivalent to themselves and complementary to
		/// each other.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetEQIntervalRelationKind(int k1, int k2)
		{
			switch (k1)
			{
				case TESTER_IN:
					switch (k2)
					{
						case TESTER_IN:
							return REL_EQUIVALENT;
						case TESTER_NOTIN:
							return REL_COMPLEMENTARY;
					}
					break;
				case TESTER_NOTIN:
					switch (k2)
					{
						case TESTER_IN:
							return REL_COMPLEMENTARY;
						case TESTER_NOTIN:
							return REL_EQUIVALENT;
					}
					break;
			}
			return REL_UNKNOWN;
		}

		/// <summary>
		/// Table for complementary sets, where x IN S1 behaves as x NOTIN S2.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetCOMPIntervalRelationKind(int k1, int k2)
		{
			switch (k1)
			{
				case TESTER_IN:
					switch (k2)
					{
						case TESTER_IN:
							return REL_COMPLEMENTARY;
						case TESTER_NOTIN:
							return REL_EQUIVALENT;
					}
					break;
				case TESTER_NOTIN:
					switch (k2)
					{
						case TESTER_IN:
							return REL_EQUIVALENT;
						case TESTER_NOTIN:
							return REL_COMPLEMENTARY;
					}
					break;
			}
			return REL_UNKNOWN;
		}

		/// <summary>
		/// S1 contains S2. Example: x in [1,10] against x in [3,5] is SUPER, x not in [1,10]
		/// against x in [3,5] is DISJOINT, and the two NOTIN tests are SUB.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetSUPERIntervalRelationKind(int k1, int k2)
		{
			switch (k1)
			{
				case TESTER_IN:
					switch (k2)
					{
						case TESTER_IN:
							return REL_SUPER;
					}
					break;
				case TESTER_NOTIN:
					switch (k2)
					{
						case TESTER_IN:
							return REL_DISJOINT;
						case TESTER_NOTIN:
							return REL_SUB;
					}
					break;
			}
			return REL_UNKNOWN;
		}

		/// <summary>
		/// S1 lies inside S2, the mirror of the SUPER table. Example: x in [3,5] against x not in
		/// [1,10] is DISJOINT.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetSUBIntervalRelationKind(int k1, int k2)
		{
			switch (k1)
			{
				case TESTER_IN:
					switch (k2)
					{
						case TESTER_IN:
							return REL_SUB;
						case TESTER_NOTIN:
							return REL_DISJOINT;
					}
					break;
				case TESTER_NOTIN:
					switch (k2)
					{
						case TESTER_NOTIN:
							return REL_SUPER;
					}
					break;
			}
			return REL_UNKNOWN;
		}

		/// <summary>
		/// S1 and S2 share no value. x in S1 against x not in S2 is SUB, because every member of S1
		/// is outside S2.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetDISJIntervalRelationKind(int k1, int k2)
		{
			switch (k1)
			{
				case TESTER_IN:
					switch (k2)
					{
						case TESTER_IN:
							return REL_DISJOINT;
						case TESTER_NOTIN:
							return REL_SUB;
					}
					break;
				case TESTER_NOTIN:
					switch (k2)
					{
						case TESTER_IN:
							return REL_SUPER;
					}
					break;
			}
			return REL_UNKNOWN;
		}

		/// <summary>
		/// Compares two intervals whose four bounds are constants. Open bounds are first turned
		/// into closed ones with GetSuccessor and GetPredecessor, so (3, 7] on ints becomes [4, 7];
		/// if any bound cannot be moved, the answer is INTERVAL_UNRELATED. Two empty intervals are
		/// equal, and an empty interval against a non-empty one is left unrelated.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetIntervalRelationKind(IlrRtIntervalValue i1, IlrRtIntervalValue i2)
		{
			IlrRtValue l1 = i1.GetLeftValue();
			IlrRtValue r1 = i1.GetRightValue();
			IlrRtValue l2 = i2.GetLeftValue();
			IlrRtValue r2 = i2.GetRightValue();
			IlrRtConstantValue temp_1 = AsConstant(l1);
			IlrRtConstantValue temp_2 = AsConstant(r1);
			IlrRtConstantValue temp_3 = AsConstant(l2);
			IlrRtConstantValue temp_4 = AsConstant(r2);
			if (temp_1 != null && temp_2 != null && temp_3 != null && temp_4 != null)
			{
				bool lo1 = i1.GetLeftOpen();
				bool ro1 = i1.GetRightOpen();
				bool lo2 = i2.GetLeftOpen();
				bool ro2 = i2.GetRightOpen();
				IlrRtConstantValue lc1 = (IlrRtConstantValue) l1;
				IlrRtConstantValue rc1 = (IlrRtConstantValue) r1;
				IlrRtConstantValue lc2 = (IlrRtConstantValue) l2;
				IlrRtConstantValue rc2 = (IlrRtConstantValue) r2;
				if (lo1)
				{
					lc1 = GetSuccessor(lc1);
				}
				if (ro1)
				{
					rc1 = GetPredecessor(rc1);
				}
				if (lo2)
				{
					lc2 = GetSuccessor(lc2);
				}
				if (ro2)
				{
					rc2 = GetPredecessor(rc2);
				}
				if (lc1 != null && rc1 != null && lc2 != null && rc2 != null)
				{
					if (IsClosedIntervalEmpty(lc1, rc1))
					{
						if (IsClosedIntervalEmpty(lc2, rc2))
						{
							return INTERVAL_EQ;
						}
					}
					else if (!IsClosedIntervalEmpty(lc2, rc2))
					{
						return GetNonEmptyClosedIntervalRelationKind(lc1, rc1, lc2, rc2);
					}
				}
			}
			return INTERVAL_UNRELATED;
		}

		/// <summary>
		/// A closed interval is empty when its lower bound is above its upper bound; [5, 4] gives
		/// CONSTANT_SUCC. A single point such as [4, 4] is not empty.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool IsClosedIntervalEmpty(IlrRtConstantValue lower, IlrRtConstantValue upper)
		{
			int kind = GetConstantRelationKind(lower, upper);
			return kind == CONSTANT_GT || kind == CONSTANT_SUCC;
		}

		/// <summary>
		/// Compares two non-empty closed intervals by their bounds. With equal lower bounds, the
		/// upper bounds decide. A first interval that starts lower contains the second if its upper
		/// bound is not below the second's, and is disjoint from it if it ends before the second
		/// starts, as [1,3] does with [5,9]. Partly overlapping intervals such as [1,5] and [3,9]
		/// give INTERVAL_UNRELATED.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetNonEmptyClosedIntervalRelationKind(IlrRtConstantValue lower1, IlrRtConstantValue upper1, IlrRtConstantValue lower2, IlrRtConstantValue upper2)
		{
			int k1 = GetConstantRelationKind(lower1, lower2);
			switch (k1)
			{
				case CONSTANT_EQ:
					{
						int k2 = GetConstantRelationKind(upper1, upper2);
						switch (k2)
						{
							case CONSTANT_EQ:
								return INTERVAL_EQ;
							case CONSTANT_LT:
							case CONSTANT_PRED:
								return INTERVAL_SUB;
							case CONSTANT_GT:
							case CONSTANT_SUCC:
								return INTERVAL_SUPER;
						}
					}
					break;
				case CONSTANT_LT:
				case CONSTANT_PRED:
					{
						int k2 = GetConstantRelationKind(upper1, upper2);
						switch (k2)
						{
							case CONSTANT_EQ:
							case CONSTANT_GT:
							case CONSTANT_SUCC:
								return INTERVAL_SUPER;
							case CONSTANT_LT:
							case CONSTANT_PRED:
								{
									int k3 = GetConstantRelationKind(upper1, lower2);
									switch (k3)
									{
										case CONSTANT_LT:
										case CONSTANT_PRED:
											return INTERVAL_DISJ;
									}
								}
								break;
						}
					}
					break;
				// Mirror case, where the first interval starts higher: it lies inside the second
				// when its upper bound is not above, and is disjoint when the second ends before
				// it starts.
				case CONSTANT_GT:
				case CONSTANT_SUCC:
					{
						int k2 = GetConstantRelationKind(upper1, upper2);
						switch (k2)
						{
							case CONSTANT_EQ:
							case CONSTANT_LT:
							case CONSTANT_PRED:
								return INTERVAL_SUB;
							case CONSTANT_GT:
							case CONSTANT_SUCC:
								{
									int k3 = GetConstantRelationKind(upper2, lower1);
									switch (k3)
									{
										case CONSTANT_LT:
										case CONSTANT_PRED:
											return INTERVAL_DISJ;
									}
								}
								break;
						}
					}
					break;
			}
			return INTERVAL_UNRELATED;
		}

		// the array for interval is a enumeration of constants.
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetEnumerationRelationKind(IlrRtNewArrayInstanceValue a1, IlrRtNewArrayInstanceValue a2)
		{
			// The arrays are read as sets of constants matched with CONSTANT_EQ, so order and
			// duplicates do not matter. {1,2} against {2,1,2} is INTERVAL_EQ, against {1,2,3}
			// INTERVAL_SUB, against {3,4} INTERVAL_DISJ, and against {2,3} unrelated. An empty
			// array lies inside any array, and two empty arrays are equal.
			IlrRtConstantValue[] ce1 = GetEnumerationConstants(a1);
			if (ce1 != null)
			{
				IlrRtConstantValue[] ce2 = GetEnumerationConstants(a2);
				if (ce2 != null)
				{
					if (AreAllConstantsIn(ce1, ce2))
					{
						if (AreAllConstantsIn(ce2, ce1))
						{
							return INTERVAL_EQ;
						}
						else
						{
							return INTERVAL_SUB;
						}
					}
					else if (AreAllConstantsIn(ce2, ce1))
					{
						return INTERVAL_SUPER;
					}
					else
					{
						if ((!ExistsConstantIn(ce1, ce2)) && (!ExistsConstantIn(ce2, ce1)))
						{
							return INTERVAL_DISJ;
						}
					}
				}
			}
			return INTERVAL_UNRELATED;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRtConstantValue[] GetEnumerationConstants(IlrRtNewArrayInstanceValue array)
		{
			// Retrieves values in the array only if
			// they are constants.
			// a new array will be needed...
			IList v = array.GetInitValuesAsVector();
			// Returns null when the array has no list of initial values or when any element is not
			// a constant; a partial list is never returned.
			if (v != null)
			{
				int l = v.Count;
				IlrRtConstantValue[] rcvs = new IlrRtConstantValue[l];
				int i;
				for (i = 0; i < l; i++)
				{
					{
						IlrRtValue rv = (IlrRtValue) v[i];
						IlrRtConstantValue rcv = AsConstant(rv);
						if (rcv == null)
						{
							return null;
						}
						else
						{
							rcvs[i] = rcv;
						}
					}
				}
				return rcvs;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Vacuously true when the first array is empty.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool AreAllConstantsIn(IlrRtConstantValue[] first, IlrRtConstantValue[] second)
		{
			int length = first.Length;
			int i;
			for (i = 0; i < length; i++)
			{
				{
					IlrRtConstantValue c = first[i];
					if (!IsConstantIn(c, second))
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// False when the first array is empty.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ExistsConstantIn(IlrRtConstantValue[] first, IlrRtConstantValue[] second)
		{
			int length = first.Length;
			int i;
			for (i = 0; i < length; i++)
			{
				{
					IlrRtConstantValue c = first[i];
					if (IsConstantIn(c, second))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Membership is by value through GetConstantRelationKind, so the int 3 and the double 3.0
		/// count as equal once both are merged to doubles.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool IsConstantIn(IlrRtConstantValue constant, IlrRtConstantValue[] constants)
		{
			int length = constants.Length;
			int i;
			for (i = 0; i < length; i++)
			{
				{
					IlrRtConstantValue c = constants[i];
					int kind = GetConstantRelationKind(constant, c);
					if (kind == CONSTANT_EQ)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The IlrValueExplorer callbacks have no work in this class: each of them returns null and
		/// changes no field.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtConstantValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtContextValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtInstanceValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrVariableBinding value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtCastValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtAsValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtUnaryValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtBinaryValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtArrayLength value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtArrayElement value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtObjectValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtEventTimeValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtStaticFieldValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtFieldValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtComponentPropertyValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtIndexedComponentPropertyValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtTestValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrStaticMethodValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrMethodValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrFunctionValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtNewInstanceValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtNewArrayInstanceValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtIntervalValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtCollectInSourceValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtPropertyAccessValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtScopeValue value)
		{
			return null;
		}

		/// <summary>
		/// Rewrites a test whose left side is a CompareTo or Equals method call and whose right
		/// side is a constant into a direct comparison of the call's target and argument. Anything
		/// else gives null. Only the call's first argument is read.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private BinaryComparison GetNativeBinaryComparison(IlrRtValue first, IlrBinaryTester tester, IlrRtValue second)
		{
			IlrRtConstantValue constant = AsConstant(second);
			if (constant != null && first is IlrMethodValue)
			{
				IlrMethodValue method = (IlrMethodValue) first;
				IlrReflectMethod declaration = method.method;
				if (IlrSEQReflectTester.IsCompareToMethod(declaration))
				{
					IlrRtValue first2 = method.objectValue;
					IlrRtValue second2 = method.arguments[0];
					return GetCompareToComparison(first2, tester, second2, constant);
				}
				else if (IlrSEQReflectTester.IsEqualsMethod(declaration))
				{
					IlrRtValue first2 = method.objectValue;
					IlrRtValue second2 = method.arguments[0];
					return GetEqualsComparison(first2, tester, second2, constant);
				}
			}
			return null;
		}

		/// <summary>
		/// Maps target.CompareTo(arg) k d to target k' arg. Comparisons with 0 keep the kind, so
		/// a.CompareTo(b) &lt; 0 becomes a &lt; b. Because CompareTo returns an int, &gt;= 1 is the
		/// same as &gt; 0 and &lt;= -1 the same as &lt; 0, which gives the two extra rewrites; any
		/// other constant gives null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private BinaryComparison GetCompareToComparison(IlrRtValue first, IlrBinaryTester tester, IlrRtValue second, IlrRtConstantValue constant)
		{
			int kind = tester.GetKind();
			// The constant is read as a double, so 0, 0L and 0.0 all match; a null constant throws
			// RuntimeException.
			double d = GetDouble(constant);
			switch (kind)
			{
				case TESTER_EQ:
					if (d == 0)
					{
						return new BinaryComparison(first, TESTER_EQ, second);
					}
					else
					{
						return null;
					}
				case TESTER_NE:
					if (d == 0)
					{
						return new BinaryComparison(first, TESTER_NE, second);
					}
					else
					{
						return null;
					}
				case TESTER_GT:
					if (d == 0)
					{
						return new BinaryComparison(first, TESTER_GT, second);
					}
					else
					{
						return null;
					}
				case TESTER_GE:
					if (d == 0)
					{
						return new BinaryComparison(first, TESTER_GE, second);
					}
					else if (d == 1)
					{
						return new BinaryComparison(first, TESTER_GT, second);
					}
					else
					{
						return null;
					}
				case TESTER_LT:
					if (d == 0)
					{
						return new BinaryComparison(first, TESTER_LT, second);
					}
					else
					{
						return null;
					}
				case TESTER_LE:
					if (d == 0)
					{
						return new BinaryComparison(first, TESTER_LE, second);
					}
					else if (d == -1)
					{
						return new BinaryComparison(first, TESTER_LT, second);
					}
					else
					{
						return null;
					}
			}
			return null;
		}

		/// <summary>
		/// Maps a.Equals(b) == true, or != false, to a == b, and == false, or != true, to a != b.
		/// Other kinds give null, and the constant must be a bool or GetBoolean throws.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private BinaryComparison GetEqualsComparison(IlrRtValue first, IlrBinaryTester tester, IlrRtValue second, IlrRtConstantValue constant)
		{
			int kind = tester.GetKind();
			bool trueConstant = GetBoolean(constant);
			switch (kind)
			{
				case TESTER_EQ:
					if (trueConstant)
					{
						return new BinaryComparison(first, TESTER_EQ, second);
					}
					else
					{
						return new BinaryComparison(first, TESTER_NE, second);
					}
				case TESTER_NE:
					if (trueConstant)
					{
						return new BinaryComparison(first, TESTER_NE, second);
					}
					else
					{
						return new BinaryComparison(first, TESTER_EQ, second);
					}
				default:
					return null;
			}
		}

		/// <summary>
		/// As the default comparator, this instance is its own fallback.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrTestingExpressionComparator GetDefaultTestingExpressionComparator()
		{
			return this;
		}

		/// <summary>
		/// Linking a further fallback is not supported; every call throws NotSupportedException.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void SetDefaultTestingExpressionComparator(IlrTestingExpressionComparator comparator)
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Both expressions must be value testing expressions, as built by
		/// IlrValueTestingExpression.GetExpression in this class, or the cast fails. The wrapped
		/// values are then ordered with Compare.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual int CompareExpressions(IlrTestingExpression first, IlrTestingExpression second)
		{
			IlrValueTestingExpression firstExpression = (IlrValueTestingExpression) first;
			IlrValueTestingExpression secondExpression = (IlrValueTestingExpression) second;
			IlrRtValue x = firstExpression.GetValue();
			IlrRtValue y = secondExpression.GetValue();
			return Compare(x, y);
		}

		/// <summary>
		/// As a comparator this class answers nothing for binary tests: it returns CUSTOM_UNKNOWN
		/// for every input and leaves those decisions to its own tables.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual int CompareBinaryTests(IlrTestingExpression first1, int kind1, IlrTestingExpression second1, IlrTestingExpression first2, int kind2, IlrTestingExpression second2)
		{
			return CUSTOM_UNKNOWN;
		}

		/// <summary>
		/// Asks the custom comparator about two custom-operator tests, but only when both operator
		/// methods are static. Each operator call is built as a static method value and posed as
		/// call == true, with trueTestingExpression as the right operand; the custom code is then
		/// translated back.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetCustomRelationKind(IlrReflectMethod method1, IlrRtValue first1, IlrRtValue first2, IlrReflectMethod method2, IlrRtValue second1, IlrRtValue second2)
		{
			if (customComparator == null)
			{
				return REL_UNKNOWN;
			}
			if (method1.IsStatic() && method2.IsStatic())
			{
				IlrRtValue[] arguments1 = new IlrRtValue[2] {first1, first2};
				IlrRtValue[] arguments2 = new IlrRtValue[2] {second1, second2};
				IlrStaticMethodValue smv1 = new IlrStaticMethodValue(method1, arguments1, null);
				IlrStaticMethodValue smv2 = new IlrStaticMethodValue(method2, arguments2, null);
				IlrTestingExpression expr1 = IlrValueTestingExpression.GetExpression(smv1);
				IlrTestingExpression expr2 = IlrValueTestingExpression.GetExpression(smv2);
				int customKind = customComparator.CompareBinaryTests(expr1, TESTER_EQ, trueTestingExpression, expr2, TESTER_EQ, trueTestingExpression);
				return ConvertCustomRelationKind(customKind);
			}
			else
			{
				return REL_UNKNOWN;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private int ConvertCustomRelationKind(int customKind)
		{
			// Custom relation kind values are not equal
			// to IRL ones.
			// Hence the following conversion
			switch (customKind)
			{
				case CUSTOM_EQUIVALENT:
					return REL_EQUIVALENT;
				case CUSTOM_COMPLEMENTARY:
					return REL_COMPLEMENTARY;
				case CUSTOM_DISJOINT:
					return REL_DISJOINT;
				case CUSTOM_SUB:
					return REL_SUB;
				case CUSTOM_SUPER:
					return REL_SUPER;
				default:
					return REL_UNKNOWN;
			}
		}

		/// <summary>
		/// Poses two boolean values to the custom comparator as x == true and y == true. Without a
		/// custom comparator the answer is REL_UNKNOWN.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetCustomEQRelationKind(IlrRtValue x, IlrRtValue y)
		{
			if (customComparator == null)
			{
				return REL_UNKNOWN;
			}
			IlrTestingExpression firstExpression = IlrValueTestingExpression.GetExpression(x);
			IlrTestingExpression secondExpression = IlrValueTestingExpression.GetExpression(y);
			int customKind = customComparator.CompareBinaryTests(firstExpression, TESTER_EQ, trueTestingExpression, secondExpression, TESTER_EQ, trueTestingExpression);
			return ConvertCustomRelationKind(customKind);
		}

		/// <summary>
		/// Last attempt for built-in operators. The four original operands are wrapped as testing
		/// expressions and passed with the two tester kinds unchanged, and the custom code is
		/// translated back.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetCustomRelationKind(IlrRtValue first1, int kind1, IlrRtValue second1, IlrRtValue first2, int kind2, IlrRtValue second2)
		{
			if (customComparator == null)
			{
				return REL_UNKNOWN;
			}
			IlrTestingExpression arg1 = IlrValueTestingExpression.GetExpression(first1);
			IlrTestingExpression arg2 = IlrValueTestingExpression.GetExpression(second1);
			IlrTestingExpression arg3 = IlrValueTestingExpression.GetExpression(first2);
			IlrTestingExpression arg4 = IlrValueTestingExpression.GetExpression(second2);
			int customKind = customComparator.CompareBinaryTests(arg1, kind1, arg2, arg3, kind2, arg4);
			return ConvertCustomRelationKind(customKind);
		}

		/// <summary>
		/// Maps a constant's boxed value to a kind: bool, integral types narrower than ulong,
		/// ulong, float or double, decimal, and everything else as OBJECT_CONSTANT, a null value
		/// included.
		/// </summary>
		private int GetConstantKind(IlrRtConstantValue c)
		{
			System.Object v = c.GetValue();
			if (v is System.Boolean)
			{
				return BOOLEAN_CONSTANT;
			}
			else if (v is System.Int32 || v is System.Int64 || v is System.Int16 || v is System.Char || v is System.SByte || v is System.UInt32 || v is System.UInt16 || v is System.Byte)
			{
				// Unsigned values narrower than ulong fit in a long, so they are compared as
				// longs; a negative constant such as -1 cannot be turned into a ulong.
				return LONG_CONSTANT;
			}
			else if (v is System.UInt64)
			{
				return ULONG_CONSTANT;
			}
			else if (v is System.Single || v is System.Double)
			{
				return DOUBLE_CONSTANT;
			}
			else if (v is System.Decimal)
			{
				return DECIMAL_CONSTANT;
			}
			else
			{
				return OBJECT_CONSTANT;
			}
		}

		/// <summary>
		/// Converts with Convert.ToUInt64; a null value throws.
		/// </summary>
		private ulong GetULong(IlrRtConstantValue c)
		{
			System.Object v = c.GetValue();
			if (v != null)
			{
				{
					System.Object tmpObject5;
					tmpObject5 = v;
					return System.Convert.ToUInt64(tmpObject5);
				}
			}
			else
			{
				throw new System.Exception();
			}
		}

		/// <summary>
		/// Converts with Convert.ToDecimal; a null value throws.
		/// </summary>
		private decimal GetDecimal(IlrRtConstantValue c)
		{
			System.Object v = c.GetValue();
			if (v != null)
			{
				{
					System.Object tmpObject7;
					tmpObject7 = v;
					return System.Convert.ToDecimal(tmpObject7);
				}
			}
			else
			{
				throw new System.Exception();
			}
		}

		/// <summary>
		/// Rounding a decimal is exact, so 4.0m counts as whole and 4.5m does not.
		/// </summary>
		private bool IsInteger(decimal v)
		{
			decimal r = System.Math.Round(v);
			return r == v;
		}
	}
}

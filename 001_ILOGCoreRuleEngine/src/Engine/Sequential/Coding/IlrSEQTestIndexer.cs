/*
 * Works out whether a rule test can be compiled as a table jump, a binary jump or a hash jump, and
 * if so returns an IlrSEQTestIndexing that pairs the tested variable expression with a constant
 * index. Each Get...JumpIndexing entry point accepts only binary tests of kind 2 or 8 that have no
 * custom operator, plus, for hash jumps, true tests over a method call. It strips casts and
 * variable bindings, then takes one side as the variable and the other as the index, trying both
 * orders. The remaining public methods turn the stored index objects (scalars, IlrInterval
 * objects, sorted lists) into typed bounds, classify them, order them and test adjacency. One
 * IlrRWRtTestComparator, built in the constructor, gives the ordering for both list sorting and
 * these comparisons.
 */
using System;
using System.Collections;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine.Sequential.Rewriting;
using ILOG.CoreRuleEngine.Engine.Sequential.Test;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Jit;
using ILOG.CoreRuleEngine.Util;
using ILOG.J2CsMapping;
using ILOG.J2CsMapping.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Coding
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSEQTestIndexer
	{
		/// <summary>
		/// Adapts the test comparator to the non-generic IComparer so that ArrayList.Sort in
		/// GetBinaryJumpIndex can order index values with the same rules used elsewhere in this
		/// class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class WrapperComparator : IComparer
		{
			#region instance Fields declarations

			[EditorBrowsable(EditorBrowsableState.Never)]
			private IlrRWRtTestComparator testComparator;

			#endregion

			#region Constructors

			/// <summary>
			/// Leaves the comparator null. Compare needs a non-null comparator, so instances made
			/// this way must not be used for sorting.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public WrapperComparator() : this((IlrRWRtTestComparator) null)
			{
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public WrapperComparator(IlrRWRtTestComparator testComparator_0)
			{
				testComparator = testComparator_0;
			}

			#endregion

			#region Methods

			/// <summary>
			/// Delegates straight to CompareWrappers. It returns a negative, zero or positive
			/// result as ArrayList.Sort expects.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual int Compare(object first, object second)
			{
				return testComparator.CompareWrappers(first, second);
			}

			#endregion
		}

		#region instance Fields declarations

		/// <summary>
		/// Shared by the nested wrapper and by the interval, list and scalar comparisons below, so
		/// that sorted lists and disjoint-index ordering follow one order.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRWRtTestComparator testComparator;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private WrapperComparator wrapperComparator;

		#endregion

		#region Constructors

		/// <summary>
		/// Leaves both comparators null. Any comparison or list sort on such an instance needs them
		/// set first.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTestIndexer()
		{
			testComparator = null;
			wrapperComparator = null;
		}

		/// <summary>
		/// Builds one comparator from the reflect context and wraps that same instance, so that
		/// sorting and direct comparisons always agree.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQTestIndexer(IlrReflect reflect)
		{
			testComparator = new IlrRWRtTestComparator(reflect);
			wrapperComparator = new WrapperComparator(testComparator);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns null unless the test is a binary test with no custom operator whose kind is 2 or
		/// 8. Those kinds go to the EQUAL and IN builders respectively. A null result means the
		/// test cannot be a table jump.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQTestIndexing GetTableJumpIndexing(IlrRtTest test)
		{
			if (test is IlrRtBinaryTest)
			{
				IlrRtBinaryTest test2 = (IlrRtBinaryTest) test;
				IlrBinaryTester tester = test2.tester;
				IlrReflectMethod customOperator = tester.GetCustomOperator();
				if (customOperator == null)
				{
					int kind = tester.GetKind();
					switch (kind)
					{
						case 2:
							return GetEQUALTableJumpIndexing(test2);

						case 8:
							return GetINTableJumpIndexing(test2);
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Tests shaped like a compareTo call against a constant are refused for table jumps. Only
		/// the hash-jump path handles that shape.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTestIndexing GetEQUALTableJumpIndexing(IlrRtBinaryTest test)
		{
			if (!IsCompareToTest(test))
			{
				return GetDefaultEQUALTableJumpIndexing(test);
			}

			return null;
		}

		/// <summary>
		/// Shares the EQUAL builder. GetTableJumpIndex accepts only scalar constants, so an IN test
		/// whose other side is an array or interval gets no table index here.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTestIndexing GetINTableJumpIndexing(IlrRtBinaryTest test)
		{
			return GetDefaultEQUALTableJumpIndexing(test);
		}

		/// <summary>
		/// Both operands are simplified first so that casts or bindings around the method call or
		/// the constant do not hide the pattern. Both orders are checked, so `c == m()` matches as
		/// well as `m() == c`.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool IsCompareToTest(IlrRtBinaryTest test)
		{
			IlrRtValue first = SimplifyValue(test.first);
			IlrRtValue second = SimplifyValue(test.second);
			return IsCompareToTest(first, second) || IsCompareToTest(second, first);
		}

		/// <summary>
		/// Matches only a method call with a non-null target object on one side and a literal
		/// constant on the other, where the method is recognised by
		/// IlrSEQReflectTester.IsCompareToMethod. Static calls have a null target and never match.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool IsCompareToTest(IlrRtValue first, IlrRtValue second)
		{
			if (first is IlrMethodValue
			    && second is IlrRtConstantValue)
			{
				IlrMethodValue methodValue = (IlrMethodValue) first;
				IlrRtValue objectValue = methodValue.objectValue;
				IlrReflectMethod method = methodValue.method;
				return
					objectValue != null
					&& IlrSEQReflectTester.IsCompareToMethod(
						method);
			}

			return false;
		}

		/// <summary>
		/// Tries the first operand as the variable and the second as the index, then swaps if
		/// either part is missing. For `x == 3`, x becomes the variable and 3 the raw index. For `3
		/// == x` the first try fails because a constant is never a variable, and the swap yields
		/// the same pair. If both sides are constants, or neither gives an index, it returns null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTestIndexing GetDefaultEQUALTableJumpIndexing(
			IlrRtBinaryTest test)
		{
			IlrRtValue first = SimplifyValue(test.first);
			IlrRtValue second = SimplifyValue(test.second);
			IlrRtValue variable = GetVariableValue(first);
			IlrRtValue index = second;
			// rawIndex is null for anything GetTableJumpIndex rejects, such as 2.5 or a
			// non-constant. That triggers the swap.
			Object rawIndex = GetTableJumpIndex(index);

			if (variable == null || rawIndex == null)
			{
				variable = GetVariableValue(second);
				index = first;
				rawIndex = GetTableJumpIndex(index);
			}

			if (variable != null && rawIndex != null)
			{
				IlrSEQTestIndexing testIndexing =
					new IlrSEQTestIndexing(variable, rawIndex, index);

				return testIndexing;
			}

			return null;
		}

		/// <summary>
		/// Same dispatch as GetTableJumpIndexing, on kinds 2 and 8 with no custom operator, but the
		/// builders below accept intervals and arrays as well as scalars.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQTestIndexing GetBinaryJumpIndexing(IlrRtTest test)
		{
			if (test is IlrRtBinaryTest)
			{
				IlrRtBinaryTest test2 = (IlrRtBinaryTest) test;
				IlrBinaryTester tester = test2.tester;
				IlrReflectMethod customOperator = tester.GetCustomOperator();
				if (customOperator == null)
				{
					int kind = tester.GetKind();
					switch (kind)
					{
						case 2:
							return GetEQUALBinaryJumpIndexing(test2);

						case 8:
							return GetINBinaryJumpIndexing(test2);
					}
				}
			}

			return null;
		}

		/// <summary>
		/// compareTo-against-constant tests are refused here too. They are only indexed for hash
		/// jumps.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTestIndexing GetEQUALBinaryJumpIndexing(IlrRtBinaryTest test)
		{
			if (!IsCompareToTest(test))
			{
				return GetDefaultEQUALBinaryJumpIndexing(test);
			}

			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTestIndexing GetINBinaryJumpIndexing(IlrRtBinaryTest test)
		{
			return GetDefaultEQUALBinaryJumpIndexing(test);
		}

		/// <summary>
		/// Mirrors the table-jump builder but uses GetBinaryJumpIndex. The raw index may therefore
		/// be a scalar, an IlrInterval or a sorted ArrayList of indexes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTestIndexing GetDefaultEQUALBinaryJumpIndexing(
			IlrRtBinaryTest test)
		{
			IlrRtValue first = SimplifyValue(test.first);
			IlrRtValue second = SimplifyValue(test.second);
			IlrRtValue variable = GetVariableValue(first);
			IlrRtValue index = second;
			Object rawIndex = GetBinaryJumpIndex(index);

			if (variable == null || rawIndex == null)
			{
				variable = GetVariableValue(second);
				index = first;
				rawIndex = GetBinaryJumpIndex(index);
			}

			if (variable != null && rawIndex != null)
			{
				IlrSEQTestIndexing testIndexing =
					new IlrSEQTestIndexing(variable, rawIndex, index);

				return testIndexing;
			}

			return null;
		}

		/// <summary>
		/// Hash jumps also accept true tests, meaning a boolean expression tested as true, so that
		/// an equals call used as a condition can be indexed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQTestIndexing GetHashJumpIndexing(IlrRtTest test)
		{
			if (test is IlrTrueTest)
			{
				IlrTrueTest trueTest = (IlrTrueTest) test;
				return GetTrueHashJumpIndexing(trueTest);
			}

			if (test is IlrRtBinaryTest)
			{
				IlrRtBinaryTest test2 = (IlrRtBinaryTest) test;
				IlrBinaryTester tester = test2.tester;
				IlrReflectMethod customOperator = tester.GetCustomOperator();
				if (customOperator == null)
				{
					int kind = tester.GetKind();
					switch (kind)
					{
						case 2:
							return GetEQUALHashJumpIndexing(test2);

						case 8:
							return GetINHashJumpIndexing(test2);
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Only a true test whose value is a method call can be indexed. Any other boolean
		/// expression returns null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTestIndexing GetTrueHashJumpIndexing(IlrTrueTest test)
		{
			IlrRtValue value_ren = test.value_ren;
			if (value_ren is IlrMethodValue)
			{
				IlrMethodValue methodValue =
					(IlrMethodValue) value_ren;

				return GetTrueHashJumpIndexing(methodValue);
			}

			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTestIndexing GetTrueHashJumpIndexing(
			IlrMethodValue value_ren)
		{
			return GetEqualsHashJumpIndexing(value_ren);
		}

		/// <summary>
		/// Handles `a.equals(b)`. The call target and the first argument play the roles of the two
		/// comparison sides. The target is tried as the variable with the argument as index, then
		/// swapped. For `name.equals("x")`, name is the variable and "x" the index. For
		/// `"x".equals(name)` the first try fails because a constant target is not a variable, and
		/// the swap gives the same pair.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTestIndexing GetEqualsHashJumpIndexing(
			IlrMethodValue value_ren)
		{
			IlrRtValue objectValue = SimplifyValue(value_ren.objectValue);
			IlrReflectMethod method = value_ren.method;
			IlrRtValue[] arguments = value_ren.arguments;

			if (objectValue != null
			    && IlrSEQReflectTester.IsEqualsMethod(method))
			{
				// arguments[0] is read only after IsEqualsMethod matched, so the method is
				// expected to take at least one argument.
				IlrRtValue value_ren_0 = SimplifyValue(arguments[0]);
				IlrRtValue variable = GetVariableValue(objectValue);
				IlrRtValue index = GetHashJumpIndexValue(value_ren_0);
				Object rawIndex = GetHashJumpIndex(index);
				if (variable == null || rawIndex == null)
				{
					variable = GetVariableValue(value_ren_0);
					index = GetHashJumpIndexValue(objectValue);
					rawIndex = GetHashJumpIndex(index);
				}

				if (variable != null && rawIndex != null)
				{
					IlrSEQTestIndexing testIndexing =
						new IlrSEQTestIndexing(variable, rawIndex, index);

					return testIndexing;
				}
			}

			return null;
		}

		/// <summary>
		/// Unlike the table and binary paths, a compareTo test is accepted here.
		/// GetCompareToHashJumpIndexing indexes it only when it compares with zero.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTestIndexing GetEQUALHashJumpIndexing(
			IlrRtBinaryTest test)
		{
			if (IsCompareToTest(test))
			{
				return GetCompareToHashJumpIndexing(test);
			}

			return GetDefaultEQUALHashJumpIndexing(test);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTestIndexing GetINHashJumpIndexing(IlrRtBinaryTest test)
		{
			return GetDefaultEQUALHashJumpIndexing(test);
		}

		/// <summary>
		/// Tries the method call as the first operand, then as the second, so `a.compareTo(b) == 0`
		/// and `0 == a.compareTo(b)` are both recognised.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTestIndexing GetCompareToHashJumpIndexing(
			IlrRtBinaryTest test)
		{
			IlrRtValue first = SimplifyValue(test.first);
			IlrRtValue second = SimplifyValue(test.second);
			IlrSEQTestIndexing testIndexing =
				GetCompareToHashJumpIndexing(first, second);

			if (testIndexing == null)
			{
				testIndexing = GetCompareToHashJumpIndexing(second, first);
			}

			return testIndexing;
		}

		/// <summary>
		/// Indexes `target.compareTo(arg) == 0` like `target.equals(arg)`. Any other constant on
		/// the other side, for example 1, gives null because the test is then not an equality.
		/// Variable and index come from the target and the first argument, tried in both orders.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTestIndexing GetCompareToHashJumpIndexing(
			IlrRtValue first,
			IlrRtValue second)
		{
			if (first is IlrMethodValue
			    && second is IlrRtConstantValue)
			{
				IlrMethodValue methodValue = (IlrMethodValue) first;
				IlrRtValue objectValue =
					SimplifyValue(methodValue.objectValue);

				IlrReflectMethod method = methodValue.method;
				IlrRtValue value_ren =
					SimplifyValue(methodValue.arguments[0]);

				IlrRtConstantValue constValue =
					(IlrRtConstantValue) second;

				Object constant = constValue.GetValue();
				// GetDoubleIndex runs before the method check. A constant that is neither a value
				// type nor a char therefore throws here rather than returning null.
				double rawConstant = GetDoubleIndex(constant);
				if (objectValue != null
				    && IlrSEQReflectTester.IsCompareToMethod(
					    method)
				    && rawConstant == 0)
				{
					IlrRtValue variable =
						GetVariableValue(objectValue);

					IlrRtValue index = GetHashJumpIndexValue(
						value_ren);
					Object rawIndex = GetHashJumpIndex(index);
					if (variable == null || rawIndex == null)
					{
						variable = GetVariableValue(
							value_ren);

						index = GetHashJumpIndexValue(
							objectValue);

						rawIndex = GetHashJumpIndex(
							index);
					}

					if (variable != null && rawIndex != null)
					{
						IlrSEQTestIndexing testIndexing =
							new IlrSEQTestIndexing(
								variable, rawIndex,
								index);

						return testIndexing;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Uses GetHashJumpIndexValue to pick the index side. Only non-primitive constants, or
		/// string and date constructions over a constant, can serve, so primitive numbers never
		/// produce a hash index on this path.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTestIndexing GetDefaultEQUALHashJumpIndexing(
			IlrRtBinaryTest test)
		{
			IlrRtValue first = SimplifyValue(test.first);
			IlrRtValue second = SimplifyValue(test.second);
			IlrRtValue variable = GetVariableValue(first);
			IlrRtValue index = GetHashJumpIndexValue(second);
			Object rawIndex = GetHashJumpIndex(index);
			if (variable == null || rawIndex == null)
			{
				variable = GetVariableValue(second);
				index = GetHashJumpIndexValue(first);
				rawIndex = GetHashJumpIndex(index);
			}

			if (variable != null && rawIndex != null)
			{
				IlrSEQTestIndexing testIndexing =
					new IlrSEQTestIndexing(variable, rawIndex, index);

				return testIndexing;
			}

			return null;
		}

		/// <summary>
		/// Folds a constructor call over a constant into a constant. A string built from a constant
		/// string yields that constant as is. A date built from a constant long yields a new
		/// DateTime constant of the same declared type. Any other constructor, or a non-constant
		/// argument, gives null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRtConstantValue GetConstantValue(
			IlrRtNewInstanceValue value_ren)
		{
			IlrReflectConstructor constructor = value_ren.constructor;
			if (IlrSEQReflectTester.IsStringStringConstructor(
				constructor))
			{
				IlrRtValue value_ren_0 =
					SimplifyValue(value_ren.arguments[0]);

				if (value_ren_0 is IlrRtConstantValue)
				{
					IlrRtConstantValue constValue =
						(IlrRtConstantValue) value_ren_0;

					return constValue;
				}
			}
			else if (
				IlrSEQReflectTester.IsDateLongConstructor(
					constructor))
			{
				IlrRtValue value_ren_01 =
					SimplifyValue(value_ren.arguments[0]);

				if (value_ren_01 is IlrRtConstantValue)
				{
					IlrRtConstantValue constValue =
						(IlrRtConstantValue) value_ren_01;

					Object rawConstant = constValue.GetValue();
					if (rawConstant != null)
					{
						// Convert.ToInt64 throws if the constant cannot be converted to a long.
						long rawConstant_0 =
							Convert.ToInt64(
								rawConstant);

						// The long is multiplied by 10000 because a DateTime tick is 100 ns. A
						// value of 1 becomes 10000 ticks, one millisecond past DateTime.MinValue.
						DateTime calendar =
							new DateTime(
								rawConstant_0 * 10000L);
						IlrReflectClass class_ren =
							value_ren.type;

						IlrRtConstantValue constantValue =
							new IlrRtConstantValue(
								class_ren.GetReflect(),
								class_ren, calendar);

						return constantValue;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Removes any nesting of casts and variable bindings. For example, a cast around a binding
		/// around a constant reduces to the constant. A null input comes back as null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRtValue SimplifyValue(IlrRtValue value_ren)
		{
			if (value_ren != null)
			{
				if (value_ren is IlrRtCastValue)
				{
					IlrRtCastValue castValue =
						(IlrRtCastValue) value_ren;

					return SimplifyValue(castValue.value_ren);
				}
				else if (value_ren is IlrVariableBinding)
				{
					IlrVariableBinding variableBinding =
						(IlrVariableBinding) value_ren;

					return SimplifyValue(variableBinding.value_ren);
				}
			}

			return value_ren;
		}

		/// <summary>
		/// A value counts as the variable side only when it is not a literal constant. A null input
		/// stays null and so also counts as no variable.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRtValue GetVariableValue(IlrRtValue value_ren)
		{
			if (value_ren is IlrRtConstantValue)
			{
				return null;
			}

			return value_ren;
		}

		/// <summary>
		/// Relies on the two intervals not overlapping. Comparing the first's left bound with the
		/// second's right bound then decides the order. For [5,7] against [1,3], 5 &gt; 3 gives 1.
		/// For [1,3] against [5,7], 1 ≤ 7 gives -1.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int CompareDisjointIntervals(
			IlrInterval first,
			IlrInterval second)
		{
			Object left = first.GetLeftBound();
			Object right = second.GetRightBound();
			if (testComparator.CompareWrappers(left, right) > 0)
			{
				return 1;
			}

			return -1;
		}

		/// <summary>
		/// Throws RuntimeException unless the index object is an IlrInterval, such as the ones
		/// GetBinaryJumpIndex builds.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrInterval GetIntervalIndex(Object index)
		{
			if (index is IlrInterval)
			{
				return (IlrInterval) index;
			}

			throw new RuntimeException();
		}

		/// <summary>
		/// The typed min and max accessors return the stored bound values converted by the matching
		/// Get...Index method, so conversion errors surface as that method's exceptions.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetIntMin(IlrInterval interval)
		{
			Object left = interval.GetLeftBound();
			int min = GetIntIndex(left);
			return min;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetIntMax(IlrInterval interval)
		{
			Object right = interval.GetRightBound();
			int max = GetIntIndex(right);
			return max;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public long GetLongMin(IlrInterval interval)
		{
			Object left = interval.GetLeftBound();
			long min = GetLongIndex(left);
			return min;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public long GetLongMax(IlrInterval interval)
		{
			Object right = interval.GetRightBound();
			long max = GetLongIndex(right);
			return max;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public float GetFloatMin(IlrInterval interval)
		{
			Object left = interval.GetLeftBound();
			float min = GetFloatIndex(left);
			return min;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public float GetFloatMax(IlrInterval interval)
		{
			Object right = interval.GetRightBound();
			float max = GetFloatIndex(right);
			return max;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double GetDoubleMin(IlrInterval interval)
		{
			Object left = interval.GetLeftBound();
			double min = GetDoubleIndex(left);
			return min;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double GetDoubleMax(IlrInterval interval)
		{
			Object right = interval.GetRightBound();
			double max = GetDoubleIndex(right);
			return max;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public DateTime GetDateMin(IlrInterval interval)
		{
			throw new SolbevanJITCSharpException();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public DateTime GetDateMax(IlrInterval interval)
		{
			throw new SolbevanJITCSharpException();
		}

		/// <summary>
		/// Converts a list index, as built sorted by GetBinaryJumpIndex, to an array in the same
		/// order. Any other object throws.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object[] GetEnumerationIndex(Object index)
		{
			if (index is IList)
			{
				IList set = (IList) index;
				return Collections.ToArray(set);
			}

			throw new Exception();
		}

		/// <summary>
		/// Accepts only constants usable as table slots: any integral type, char, or a float,
		/// double or decimal holding a whole value. For example, 3.0 is kept because (int)3.0 ==
		/// 3.0, while 2.5 is rejected because (int)2.5 is 2. The original boxed value is returned,
		/// not the int.
		/// </summary>
		private Object GetTableJumpIndex(IlrRtValue value)
		{
			if (value is IlrRtConstantValue)
			{
				IlrRtConstantValue constValue =
					(IlrRtConstantValue) value;

				Object rawIndex = constValue.GetValue();
				if (rawIndex is byte
				    || rawIndex is short
				    || rawIndex is int
				    || rawIndex is long)
				{
					return rawIndex;
				}

				if (rawIndex is sbyte
				    || rawIndex is ushort
				    || rawIndex is uint
				    || rawIndex is ulong)
				{
					return rawIndex;
				}
				else if (rawIndex is float)
				{
					float fIndex = (float) rawIndex;
					float fValue = fIndex;
					int _index = (int) fValue;

					if (_index == fValue)
					{
						return rawIndex;
					}
				}
				else if (rawIndex is double)
				{
					double dIndex = (double) rawIndex;
					double dValue = dIndex;
					int _index = (int) dValue;

					if (_index == dValue)
					{
						return rawIndex;
					}
				}
				else if (rawIndex is decimal)
				{
					decimal dIndex = (decimal) rawIndex;
					decimal dValue = dIndex;
					// Casting a decimal outside the int range to int throws OverflowException
					// instead of failing the equality check.
					int _index = (int) dValue;

					if (_index == dValue)
					{
						return rawIndex;
					}
				}
				else if (rawIndex is char)
				{
					return rawIndex;
				}
			}

			return null;
		}

		/// <summary>
		/// Classifies an index as 0 for a scalar value type (char and DateTime are value types
		/// too), 1 for an IlrInterval and 2 for an enumerable collection, in that order of checks.
		/// Anything else gives -1.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetIndexKind(Object index)
		{
			if (index is ValueType
			    || index is char
			    || index is DateTime)
			{
				return 0;
			}

			if (index is IlrInterval)
			{
				return 1;
			}

			if (index is IEnumerable)
			{
				return 2;
			}

			return -1;
		}

		/// <summary>
		/// Orders disjoint indexes. An interval sorts before a non-interval, and a list sorts
		/// before a non-interval non-list. Two intervals or two lists are compared by their extreme
		/// bounds. All other pairs go to the shared comparator.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int CompareDisjointIndexes(Object first, Object second)
		{
			if (first is IlrInterval)
			{
				IlrInterval interval = (IlrInterval) first;
				if (second is IlrInterval)
				{
					IlrInterval _interval = (IlrInterval) second;
					return CompareDisjointIntervals(interval, _interval);
				}

				return -1;
			}
			else if (second is IlrInterval)
			{
				return 1;
			}
			else if (first is IList)
			{
				IList list = (IList) first;
				if (second is IList)
				{
					IList _list = (IList) second;
					return CompareDisjointTreeSets(list, _list);
				}

				return -1;
			}

			return testComparator.CompareWrappers(first, second);
		}

		/// <summary>
		/// Expects both lists sorted ascending, as GetBinaryJumpIndex leaves them, so first[0] is
		/// the smallest and the last element of second the largest. An empty list fails on the
		/// index access.
		/// </summary>
		private int CompareDisjointTreeSets(IList first, IList second)
		{
			Object left = first[0];
			Object right = second[second.Count - 1];
			if (testComparator.CompareWrappers(left, right) > 0)
			{
				return 1;
			}

			return -1;
		}

		/// <summary>
		/// Convert.ToInt32 on a boxed value uses IConvertible. A double is rounded to the nearest
		/// even integer, and values out of int range throw OverflowException.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetIntIndex(Object index)
		{
			if (index is ValueType)
			{
				ValueType type = (ValueType) index;
				return Convert.ToInt32(type);
			}

			if (index is char)
			{
				char i = (char) index;
				return Convert.ToInt32(i);
			}

			throw new Exception("Runtime Exception");
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public long GetLongIndex(Object index)
		{
			if (index is ValueType)
			{
				ValueType type = (ValueType) index;
				return Convert.ToInt64(type);
			}

			if (index is char)
			{
				char i = (char) index;
				return Convert.ToInt64(i);
			}

			throw new Exception("Runtime Exception");
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public float GetFloatIndex(Object index)
		{
			if (index is ValueType)
			{
				ValueType type = (ValueType) index;
				return Convert.ToSingle(type);
			}

			if (index is char)
			{
				char i = (char) index;
				return Convert.ToSingle(i);
			}

			throw new Exception("Runtime Exception");
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double GetDoubleIndex(Object index)
		{
			if (index is ValueType)
			{
				ValueType type = (ValueType) index;
				return Convert.ToDouble(type);
			}

			if (index is char)
			{
				char i = (char) index;
				return Convert.ToDouble(i);
			}

			throw new Exception("Runtime Exception");
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public DateTime GetDateIndex(Object index)
		{
			if (index is DateTime)
			{
				DateTime calendar = (DateTime) index;
				return calendar;
			}

			throw new Exception("Runtime Exception");
		}

		/// <summary>
		/// Returns true when second equals first minus one, so first is the successor of second.
		/// For example, first 5 (int) and second 4L give true. Comparison is numeric across types,
		/// so first 2.5f and second 1.5 also give true. Some mixed pairs throw instead: ulong
		/// against signed integers or char, and float or double against decimal. Types not listed,
		/// including null, return false.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsSuccessorOf(Object first, Object second)
		{
			if (first is byte || first is short || first is int)
			{
				int _value = Convert.ToInt32(first);
				int value_1 = _value;

				if (second is byte || second is short || second is int)
				{
					int _type = Convert.ToInt32(second);
					int type2 = _type;
					return type2 == value_1 - 1;
				}
				else if (second is sbyte || second is ushort || second is uint)
				{
					long _type = Convert.ToInt64(second);
					long type2 = _type;
					return type2 == value_1 - 1;
				}
				else if (second is long)
				{
					long _type = (long) second;
					long type2 = _type;
					return type2 == value_1 - 1;
				}
				else if (second is ulong)
				{
					ulong _type = (ulong) second;
					throw new NotSupportedException(
						"Can't compare ulong and int");
				}
				else if (second is float)
				{
					float _type = (float) second;
					float type2 = _type;
					return type2 == value_1 - 1;
				}
				else if (second is double)
				{
					double _type = (double) second;
					double type2 = _type;
					return type2 == value_1 - 1;
				}
				else if (second is decimal)
				{
					decimal _type = (decimal) second;
					decimal type2 = _type;
					return type2 == value_1 - 1;
				}
				else if (second is char)
				{
					char _type = (char) second;
					int type2 = _type;
					return type2 == value_1 - 1;
				}
			}
			else if (first is long)
			{
				long _value = (long) first;
				long value_1 = _value;

				if (second is byte || second is short || second is int)
				{
					int _type = Convert.ToInt32(second);
					int type2 = _type;
					return type2 == value_1 - 1;
				}
				else if (second is sbyte || second is ushort || second is uint)
				{
					long _type = Convert.ToInt64(second);
					long type2 = _type;
					return type2 == value_1 - 1;
				}
				else if (second is long)
				{
					long _type = (long) second;
					long type2 = _type;
					return type2 == value_1 - 1;
				}
				else if (second is ulong)
				{
					ulong _type = (ulong) second;
					throw new NotSupportedException(
						"Can't compare ulong and long");
				}
				else if (second is float)
				{
					float _type = (float) second;
					float type2 = _type;
					return type2 == value_1 - 1;
				}
				else if (second is double)
				{
					double _type = (double) second;
					double type2 = _type;
					return type2 == value_1 - 1;
				}
				else if (second is decimal)
				{
					decimal _type = (decimal) second;
					decimal type2 = _type;
					return type2 == value_1 - 1;
				}
				else if (second is char)
				{
					char _type = (char) second;
					int type2 = _type;
					return type2 == value_1 - 1;
				}
			}
			else if (first is ulong)
			{
				ulong _value = (ulong) first;
				ulong value_1 = _value;

				if (second is byte || second is short || second is int)
				{
					int _type = (int) second;
					throw new NotSupportedException(
						"Can't compare int and ulong");
				}
				else if (second is sbyte || second is ushort || second is uint)
				{
					// A ulong first with an sbyte, ushort or uint second is compared as decimal,
					// since no single built-in integer type holds both ranges.
					decimal _type = Convert.ToDecimal(second);
					decimal type2 = _type;
					return type2 == value_1 - 1;
				}
				else if (second is long)
				{
					long _type = (long) second;
					throw new NotSupportedException(
						"Can't compare long and ulong");
				}
				else if (second is ulong)
				{
					ulong _type = (ulong) second;
					ulong type2 = _type;
					return type2 == value_1 - 1;
				}
				else if (second is float)
				{
					float _type = (float) second;
					float type2 = _type;
					return type2 == value_1 - 1;
				}
				else if (second is double)
				{
					double _type = (double) second;
					double type2 = _type;
					return type2 == value_1 - 1;
				}
				else if (second is decimal)
				{
					decimal _type = (decimal) second;
					decimal type2 = _type;
					return type2 == value_1 - 1;
				}
				else if (second is char)
				{
					char _type = (char) second;
					throw new NotSupportedException(
						"Can't compare int and ulong");
				}
			}
			else if (first is float)
			{
				float _value = (float) first;
				float value_1 = _value;

				if (second is byte || second is short || second is int)
				{
					int _type = Convert.ToInt32(second);
					int type2 = _type;
					return type2 == value_1 - 1;
				}
				else if (second is sbyte || second is ushort || second is uint)
				{
					long _type = Convert.ToInt64(second);
					long type2 = _type;
					return type2 == value_1 - 1;
				}
				else if (second is long)
				{
					long _type = (long) second;
					long type2 = _type;
					return type2 == value_1 - 1;
				}
				else if (second is ulong)
				{
					ulong _type = (ulong) second;
					ulong type2 = _type;
					return type2 == value_1 - 1;
				}
				else if (second is float)
				{
					float _type = (float) second;
					float type2 = _type;
					return type2 == value_1 - 1;
				}
				else if (second is double)
				{
					double _type = (double) second;
					double type2 = _type;
					return type2 == value_1 - 1;
				}
				else if (second is decimal)
				{
					throw new Exception("Runtime Exception");
				}
				else if (second is char)
				{
					char _type = (char) second;
					int type2 = _type;
					return type2 == value_1 - 1;
				}
			}
			else if (first is double)
			{
				double _value = (double) first;
				double value_1 = _value;

				if (second is byte || second is short || second is int)
				{
					int _type = Convert.ToInt32(second);
					int type2 = _type;
					return type2 == value_1 - 1;
				}
				else if (second is sbyte || second is ushort || second is uint)
				{
					long _type = Convert.ToInt64(second);
					long type2 = _type;
					return type2 == value_1 - 1;
				}
				else if (second is long)
				{
					long _type = (long) second;
					long type2 = _type;
					return type2 == value_1 - 1;
				}
				else if (second is ulong)
				{
					ulong _type = (ulong) second;
					ulong type2 = _type;
					return type2 == value_1 - 1;
				}
				else if (second is float)
				{
					float _type = (float) second;
					float type2 = _type;
					return type2 == value_1 - 1;
				}
				else if (second is double)
				{
					double _type = (double) second;
					double type2 = _type;
					return type2 == value_1 - 1;
				}
				else if (second is decimal)
				{
					throw new Exception("Runtime Exception");
				}
				else if (second is char)
				{
					char _type = (char) second;
					int type2 = _type;
					return type2 == value_1 - 1;
				}
			}
			else if (first is decimal)
			{
				decimal _value = (decimal) first;
				decimal value_1 = _value;

				if (second is byte || second is short || second is int)
				{
					int _type = Convert.ToInt32(second);
					int type2 = _type;
					// The prefix decrement changes only the local copy. Each branch returns on its
					// single comparison, so this acts as value_1 - 1.
					return type2 == --value_1;
				}
				else if (second is sbyte || second is ushort || second is uint)
				{
					long _type = Convert.ToInt64(second);
					long type2 = _type;
					return type2 == --value_1;
				}
				else if (second is long)
				{
					long _type = (long) second;
					long type2 = _type;
					return type2 == --value_1;
				}
				else if (second is ulong)
				{
					ulong _type = (ulong) second;
					ulong type2 = _type;
					return type2 == --value_1;
				}
				else if (second is float)
				{
					throw new Exception("Runtime Exception");
				}
				else if (second is double)
				{
					throw new Exception("Runtime Exception");
				}
				else if (second is decimal)
				{
					decimal _type = (decimal) second;
					decimal type2 = _type;
					return type2 == --value_1;
				}
				else if (second is char)
				{
					char _type = (char) second;
					int type2 = _type;
					return type2 == --value_1;
				}
			}

			return false;
		}

		/// <summary>
		/// Builds the binary-jump index. A scalar constant (including char) is returned boxed. An
		/// interval becomes an IlrInterval whose bounds are resolved recursively and which keeps
		/// both open flags. An array initializer becomes an ArrayList of its element indexes,
		/// sorted with the shared comparator. Anything that cannot be resolved gives null.
		/// </summary>
		private Object GetBinaryJumpIndex(IlrRtValue value)
		{
			if (value is IlrRtConstantValue)
			{
				IlrRtConstantValue constValue =
					(IlrRtConstantValue) value;

				Object rawIndex = constValue.GetValue();
				if (rawIndex is ValueType || rawIndex is char)
				{
					return rawIndex;
				}
			}
			else if (value is IlrRtIntervalValue)
			{
				IlrRtIntervalValue intervalValue =
					(IlrRtIntervalValue) value;

				IlrRtValue left =
					SimplifyValue(intervalValue.GetLeftValue());

				IlrRtValue right =
					SimplifyValue(intervalValue.GetRightValue());

				Object rawLeftIndex = GetBinaryJumpIndex(left);
				Object rawRightIndex = GetBinaryJumpIndex(right);
				if (rawLeftIndex != null && rawRightIndex != null)
				{
					bool leftOpen = intervalValue.GetLeftOpen();
					bool rightOpen = intervalValue.GetRightOpen();
					IlrInterval interval = new IlrInterval(
						rawLeftIndex, rawRightIndex, leftOpen, rightOpen);

					return interval;
				}
			}
			else if (value is IlrRtNewArrayInstanceValue)
			{
				IlrRtNewArrayInstanceValue arrayValue =
					(IlrRtNewArrayInstanceValue) value;

				IList values = arrayValue.GetInitValuesAsVector();
				if (values != null)
				{
					int size = values.Count;
					ArrayList vector = new ArrayList();
					// One unresolvable element discards the whole list. A partial list would index
					// the test wrongly, so the method returns null instead.
					for (int index = 0; index < size; index++)
					{
						IlrRtValue value_ren =
							SimplifyValue(
								(IlrRtValue) values[index]);

						Object rawIndex = GetBinaryJumpIndex(value_ren);
						if (rawIndex == null)
						{
							vector = null;
							break;
						}

						vector.Add(rawIndex);
					}

					if (vector != null)
					{
						// Sorting here lets CompareDisjointTreeSets read the minimum and maximum
						// from the two ends of the list.
						vector.Sort(wrapperComparator);
					}

					// An initializer with no elements yields an empty, non-null list, which still
					// counts as a found index.
					return vector;
				}
			}

			return null;
		}

		/// <summary>
		/// Picks the expression whose constant is the hash key. A non-primitive constant is kept as
		/// it stands. A constructor call is folded by GetConstantValue. Primitive constants and all
		/// other values give null.
		/// </summary>
		private IlrRtValue GetHashJumpIndexValue(IlrRtValue value)
		{
			if (value is IlrRtConstantValue)
			{
				if (!value.type.IsPrimitive())
				{
					return value;
				}
			}
			else if (value is IlrRtNewInstanceValue)
			{
				IlrRtNewInstanceValue newInstanceValue =
					(IlrRtNewInstanceValue) value;

				return GetConstantValue(newInstanceValue);
			}

			return null;
		}

		/// <summary>
		/// Unwraps the constant's raw value. A constant holding null also yields null, so it is
		/// treated as having no hash index.
		/// </summary>
		private Object GetHashJumpIndex(IlrRtValue value)
		{
			if (value != null && value is IlrRtConstantValue)
			{
				IlrRtConstantValue constValue =
					(IlrRtConstantValue) value;

				return constValue.GetValue();
			}

			return null;
		}

		/// <summary>
		/// Convert.ToUInt32 throws OverflowException for negative or too-large values. For example,
		/// an interval bound of -1 fails in GetUIntMin.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public uint GetUIntIndex(Object index)
		{
			if (index is ValueType)
			{
				ValueType type = (ValueType) index;
				return Convert.ToUInt32(type);
			}

			if (index is char)
			{
				char i = (char) index;
				return Convert.ToUInt32(i);
			}

			throw new Exception("Runtime Exception UINT");
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public uint GetUIntMin(IlrInterval interval)
		{
			Object left = interval.GetLeftBound();
			uint min = GetUIntIndex(left);
			return min;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public uint GetUIntMax(IlrInterval interval)
		{
			Object right = interval.GetRightBound();
			uint max = GetUIntIndex(right);
			return max;
		}

		/// <summary>
		/// Same conversion rules as GetUIntIndex, widened to 64 bits. Negative values still throw.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ulong GetULongIndex(Object index)
		{
			if (index is ValueType)
			{
				ValueType type = (ValueType) index;
				return Convert.ToUInt64(type);
			}

			if (index is char)
			{
				char i = (char) index;
				return Convert.ToUInt64(i);
			}

			throw new Exception("Runtime Exception UINT");
		}

		/// <summary>
		/// Convert.ToDecimal accepts every numeric type. A float or double that is NaN or infinite
		/// throws OverflowException.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public decimal GetDecimalIndex(Object index)
		{
			if (index is ValueType)
			{
				ValueType type = (ValueType) index;
				return Convert.ToDecimal(type);
			}

			if (index is char)
			{
				char i = (char) index;
				return Convert.ToDecimal(i);
			}

			throw new Exception("Runtime Exception UINT");
		}

		/// <summary>
		/// The ulong and decimal min and max accessors read the stored interval bounds, like the
		/// int, long, float and double ones above.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ulong GetULongMin(IlrInterval interval)
		{
			Object left = interval.GetLeftBound();
			ulong min = GetULongIndex(left);
			return min;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ulong GetULongMax(IlrInterval interval)
		{
			Object right = interval.GetRightBound();
			ulong max = GetULongIndex(right);
			return max;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public decimal GetDecimalMin(IlrInterval interval)
		{
			Object left = interval.GetLeftBound();
			decimal min = GetDecimalIndex(left);
			return min;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public decimal GetDecimalMax(IlrInterval interval)
		{
			Object right = interval.GetRightBound();
			decimal max = GetDecimalIndex(right);
			return max;
		}

		#endregion
	}
}

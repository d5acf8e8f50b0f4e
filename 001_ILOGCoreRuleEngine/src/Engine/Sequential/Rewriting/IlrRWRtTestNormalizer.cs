/*
 * Rewrites runtime rule tests into a canonical form by pushing negation down to the leaves and
 * putting operands of commutable binary tests into the comparator's order. Normalize(test, truth)
 * sets the shared truth flag, dispatches through test.ExploreTest(this) to the matching
 * ExploreTest overload, then hands the outcome to the reducer. Each overload normalizes its
 * operand values with the inherited value normalizer. It returns the original test when truth is
 * true and nothing changed, and otherwise builds a new test. When truth is false it inverts the
 * tester kind, swaps And and Or, flips the unknown flag, or wraps the test in IlrNegatedTest. The
 * truth flag is instance state with no locking, so calls on one instance must not overlap across
 * threads.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Rewriting
{
	using ILOG.J2CsMapping.Collections;
	using ILOG.J2CsMapping.Reflect;
	using ILOG.J2CsMapping.Util;
	using ILOG.J2CsMapping.Util.Logging;
	using EditorBrowsableAttribute = System.ComponentModel.EditorBrowsableAttribute;
	using EditorBrowsableState = System.ComponentModel.EditorBrowsableState;
	using IlrRtTestReducer = ILOG.CoreRuleEngine.Engine.Sequential.Test.IlrRtTestReducer;
	
	/// <summary>
	/// Serves as the visitor that tests call back into, with one ExploreTest overload per concrete
	/// test type; each overload returns the rewritten test as an object.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRWRtTestNormalizer:IlrRWRtValueNormalizer, ILOG.CoreRuleEngine.Engine.Base.IlrTestExplorer, ILOG.CoreRuleEngine.Engine.Base.IlrValueExplorer
	{
		/// <summary>
		/// Typed handle on the same reducer passed to the base constructor, used by Reduce after
		/// every normalization.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRtTestReducer testReducer;
		/// <summary>
		/// Typed handle on the same comparator passed to the base constructor; Compare uses it to
		/// decide operand order.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRWRtTestComparator testComparator;
		/// <summary>
		/// Polarity of the test being rebuilt: true keeps its meaning, false asks for its negation.
		/// Normalize sets it, SimplifyNOTs flips it, and every ExploreTest overload reads it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool truth;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRWRtTestNormalizer()
		{
			this.testReducer = null;
			this.testComparator = null;
			this.truth = false;
		}
		
		/// <summary>
		/// The reducer and comparator go both to the base normalizer and into this class's own
		/// fields, so both layers work with the same instances.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRWRtTestNormalizer(ILOG.CoreRuleEngine.Factory.IlrReflect reflect, IlrRtTestReducer reducer, IlrRWRtTestComparator comparator):base(reflect, reducer, comparator)
		{
			this.testReducer = reducer;
			this.testComparator = comparator;
			this.truth = false;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtTestReducer GetTestReducer()
		{
			return testReducer;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRWRtTestComparator GetTestComparator()
		{
			return testComparator;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override ILOG.CoreRuleEngine.Engine.Base.IlrRtTest Normalize(ILOG.CoreRuleEngine.Engine.Base.IlrRtTest test, bool truth_0)
		{
			// Saved because nested tests call Normalize recursively with other polarities, and
			// SimplifyNOTs flips the flag in place.
			bool savedTruth = this.truth;
			try
			{
				this.truth = truth_0;
				// Double dispatch: the test calls back the ExploreTest overload for its own
				// runtime type, which reads this.truth.
				ILOG.CoreRuleEngine.Engine.Base.IlrRtTest result = (ILOG.CoreRuleEngine.Engine.Base.IlrRtTest) test.ExploreTest(this);
				// Reduction runs on every normalized test, including each nested one reached
				// through recursive Normalize calls, so children reach their parent already
				// reduced.
				ILOG.CoreRuleEngine.Engine.Base.IlrRtTest reducedResult = Reduce(result);
				return reducedResult;
			}
			finally
			{
				// Restoring in finally keeps the caller's polarity intact even if exploration or
				// reduction throws.
				this.truth = savedTruth;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ILOG.CoreRuleEngine.Engine.Base.IlrRtTest[] Normalize(ILOG.CoreRuleEngine.Engine.Base.IlrRtTest[] tests, bool truth_0)
		{
			// The result has the same length and order as the input; an empty array yields an
			// empty array, and a null array throws on Length.
			int length = tests.Length;
			ILOG.CoreRuleEngine.Engine.Base.IlrRtTest[] result = new ILOG.CoreRuleEngine.Engine.Base.IlrRtTest[length];
			for (int i = 0; i < length; i++)
			{
				ILOG.CoreRuleEngine.Engine.Base.IlrRtTest test = tests[i];
				// This virtual call lands on the sealed override above, so each element gets its
				// own save and restore of truth and later elements see the caller's polarity.
				ILOG.CoreRuleEngine.Engine.Base.IlrRtTest t = ((IlrRWRtValueNormalizer)this).Normalize(test, truth_0);
				result[i] = t;
			}
			return result;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ILOG.CoreRuleEngine.Engine.Base.IlrRtTest Reduce(ILOG.CoreRuleEngine.Engine.Base.IlrRtTest test)
		{
			// The reducer is invoked through its IlrRtValueReducer view.
			return ((ILOG.CoreRuleEngine.Engine.Sequential.Test.IlrRtValueReducer) testReducer).Reduce(test);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Compare(ILOG.CoreRuleEngine.Engine.Base.IlrRtTest first, ILOG.CoreRuleEngine.Engine.Base.IlrRtTest second)
		{
			// A positive result means first sorts after second; the binary-test rewrite swaps
			// operands in that case.
			return ((IlrRWRtValueComparator) testComparator).Compare(first, second);
		}
		
		/// <summary>
		/// Strips nested boolean unary operators of kind 12 from a value, flipping this.truth once
		/// per layer removed. The flag change is a side effect that the caller reads afterwards.
		/// For example, two nested layers flip it twice and leave it unchanged, returning the
		/// innermost operand.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ILOG.CoreRuleEngine.Engine.Base.IlrRtValue SimplifyNOTs(ILOG.CoreRuleEngine.Engine.Base.IlrRtValue value_ren)
		{
			if (value_ren is ILOG.CoreRuleEngine.Engine.Base.IlrRtUnaryValue)
			{
				ILOG.CoreRuleEngine.Engine.Base.IlrRtUnaryValue unaryValue = (ILOG.CoreRuleEngine.Engine.Base.IlrRtUnaryValue) value_ren;
				ILOG.CoreRuleEngine.Factory.IlrUnaryOperator operat = unaryValue.operat;
				ILOG.CoreRuleEngine.Factory.IlrReflectClass attributeType = unaryValue.type;
				System.Type nativeClass = ((ILOG.CoreRuleEngine.Bom.IlrType) attributeType).GetNativeClass();
				int kind = operat.GetKind();
				switch (kind)
				{
					
					// Only kind 12 on a value whose native class is bool is stripped; any other
					// operator or type returns the value unchanged.
					case 12:
						if (nativeClass.Equals(typeof(bool)))
						{
							this.truth = !this.truth;
							return SimplifyNOTs(unaryValue.value_ren);
						}
						break;
					
				}
			}
			return value_ren;
		}
		
		/// <summary>
		/// Unwraps a value that carries a test. Any other value gives null, which tells
		/// ExploreTest(IlrTrueTest) to build a comparison instead.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ILOG.CoreRuleEngine.Engine.Base.IlrRtTest GetTest(ILOG.CoreRuleEngine.Engine.Base.IlrRtValue value_ren)
		{
			if (value_ren is ILOG.CoreRuleEngine.Engine.Base.IlrRtTestValue)
			{
				ILOG.CoreRuleEngine.Engine.Base.IlrRtTestValue testValue = (ILOG.CoreRuleEngine.Engine.Base.IlrRtTestValue) value_ren;
				ILOG.CoreRuleEngine.Engine.Base.IlrRtTest result = testValue.GetTest();
				return result;
			}
			return null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(ILOG.CoreRuleEngine.Engine.Base.IlrTrueTest test)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue originalValue = test.value_ren;
			// Called before truth is read, because stripping the unary layers may already have
			// inverted the polarity.
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue testValue = SimplifyNOTs(originalValue);
			ILOG.CoreRuleEngine.Engine.Base.IlrRtTest reducedTest = GetTest(testValue);
			if (reducedTest != null)
			{
				// The wrapped test is normalized under the polarity left by SimplifyNOTs; that
				// call restores this.truth on return.
				return ((IlrRWRtValueNormalizer)this).Normalize(reducedTest, this.truth);
			}
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue normalizedValue = Normalize(testValue);
			ILOG.CoreRuleEngine.Factory.IlrReflectClass attributeType2 = reflect.BooleanType();
			ILOG.CoreRuleEngine.Engine.Base.IlrRtConstantValue valueConstant = new ILOG.CoreRuleEngine.Engine.Base.IlrRtConstantValue(reflect, attributeType2, (System.Object) true);
			// The plain value is compared with the constant true, using kind 2 when truth holds
			// and kind 3 otherwise. For example, starting with truth false, one stripped kind-12
			// layer makes truth true and gives kind 2.
			int testerKind = (this.truth?2:3);
			ILOG.CoreRuleEngine.Factory.IlrBinaryTester equalTester = ILOG.CoreRuleEngine.Factory.IlrBinaryTest.GetTester(attributeType2, attributeType2, testerKind);
			ILOG.CoreRuleEngine.Engine.Base.IlrRtBinaryTest result = new ILOG.CoreRuleEngine.Engine.Base.IlrRtBinaryTest(normalizedValue, valueConstant, equalTester);
			return result;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(ILOG.CoreRuleEngine.Engine.Base.IlrRtBinaryTest test)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue firstValue = Normalize(test.first);
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue secondValue = Normalize(test.second);
			ILOG.CoreRuleEngine.Factory.IlrBinaryTester tester = test.tester;
			// Tests with a custom operator are not commuted or given an inverted kind. They are
			// only normalized, and wrapped in IlrNegatedTest when truth is false.
			ILOG.CoreRuleEngine.Factory.IlrReflectMethod operatit = tester.GetCustomOperator();
			if (operatit != null)
			{
				ILOG.CoreRuleEngine.Engine.Base.IlrRtTest result = null;
				// Reference comparison: the original test object is reused when neither operand
				// changed.
				if (firstValue == test.first && secondValue == test.second)
				{
					result = test;
				}
				else
				{
					result = new ILOG.CoreRuleEngine.Engine.Base.IlrRtBinaryTest(firstValue, secondValue, tester);
				}
				if (this.truth)
				{
					return result;
				}
				else
				{
					ILOG.CoreRuleEngine.Engine.Base.IlrRtTest negatedTest = new ILOG.CoreRuleEngine.Engine.Base.IlrNegatedTest(result);
					return negatedTest;
				}
			}
			bool needsToCommute = false;
			// Only kinds 2 to 7 are ever reordered. Other kinds keep their operand order and would
			// throw if commuted.
			if (IsCommutable(test.tester))
			{
				int order = Compare(firstValue, secondValue);
				needsToCommute = order > 0;
			}
			if (this.truth)
			{
				if (needsToCommute)
				{
					// For example, kind 4 with Compare above zero becomes the swapped operands
					// under kind 6.
					ILOG.CoreRuleEngine.Factory.IlrBinaryTester commutedTester = GetCommutedTester(tester, firstValue, secondValue);
					return new ILOG.CoreRuleEngine.Engine.Base.IlrRtBinaryTest(secondValue, firstValue, commutedTester);
				}
				// Reuses the input when neither value changed, so unchanged subtrees keep their
				// identity.
				if (firstValue == test.first && secondValue == test.second)
				{
					return test;
				}
				return new ILOG.CoreRuleEngine.Engine.Base.IlrRtBinaryTest(firstValue, secondValue, tester);
			}
			// Negation happens before commuting. For example, kind 4 negates to 7, and if the
			// operands must swap, 7 commutes to 5. Any kind outside 2 to 9 throws here.
			ILOG.CoreRuleEngine.Factory.IlrBinaryTester negatedTester = GetNegatedTester(tester, firstValue, secondValue);
			if (needsToCommute)
			{
				ILOG.CoreRuleEngine.Factory.IlrBinaryTester negatedCommutedTester = GetCommutedTester(negatedTester, firstValue, secondValue);
				return new ILOG.CoreRuleEngine.Engine.Base.IlrRtBinaryTest(secondValue, firstValue, negatedCommutedTester);
			}
			return new ILOG.CoreRuleEngine.Engine.Base.IlrRtBinaryTest(firstValue, secondValue, negatedTester);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool IsInTesterKind(int kind)
		{
			switch (kind)
			{
				
				case 8:  case 9: 
					return true;
				
				default: 
					return false;
				
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool IsCommutable(ILOG.CoreRuleEngine.Factory.IlrBinaryTester tester)
		{
			int kind = tester.GetKind();
			return IsCommutableBinaryTesterKind(kind);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool IsCommutableBinaryTesterKind(int kind)
		{
			switch (kind)
			{
				
				case 2:  case 3:  case 4:  case 5:  case 6:  case 7: 
					return true;
				
				default: 
					return false;
				
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static ILOG.CoreRuleEngine.Factory.IlrBinaryTester GetCommutedTester(ILOG.CoreRuleEngine.Factory.IlrBinaryTester tester, ILOG.CoreRuleEngine.Engine.Base.IlrRtValue first, ILOG.CoreRuleEngine.Engine.Base.IlrRtValue second)
		{
			ILOG.CoreRuleEngine.Factory.IlrReflectClass firstClass = first.type;
			ILOG.CoreRuleEngine.Factory.IlrReflectClass secondClass = second.type;
			int kind = tester.GetKind();
			int neo_kind = GetCommutedBinaryTesterKind(kind);
			return ILOG.CoreRuleEngine.Factory.IlrBinaryTest.GetTester(secondClass, firstClass, neo_kind);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int GetCommutedBinaryTesterKind(int kind)
		{
			int commutedKind;
			switch (kind)
			{
				
				case 2: 
					commutedKind = 2;
					break;
				
				case 3: 
					commutedKind = 3;
					break;
				
				case 4: 
					commutedKind = 6;
					break;
				
				case 5: 
					commutedKind = 7;
					break;
				
				case 6: 
					commutedKind = 4;
					break;
				
				case 7: 
					commutedKind = 5;
					break;
				
				default: 
					throw new ILOG.J2CsMapping.RuntimeException();
				
			}
			return commutedKind;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static ILOG.CoreRuleEngine.Factory.IlrBinaryTester GetNegatedTester(ILOG.CoreRuleEngine.Factory.IlrBinaryTester tester, ILOG.CoreRuleEngine.Engine.Base.IlrRtValue first, ILOG.CoreRuleEngine.Engine.Base.IlrRtValue second)
		{
			ILOG.CoreRuleEngine.Factory.IlrReflectClass firstClass = first.type;
			ILOG.CoreRuleEngine.Factory.IlrReflectClass secondClass = second.type;
			int kind = tester.GetKind();
			int neo_kind = GetNegatedBinaryTesterKind(kind);
			return ILOG.CoreRuleEngine.Factory.IlrBinaryTest.GetTester(firstClass, secondClass, neo_kind);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int GetNegatedBinaryTesterKind(int kind)
		{
			int result;
			switch (kind)
			{
				
				case 2: 
					result = 3;
					break;
				
				case 3: 
					result = 2;
					break;
				
				case 4: 
					result = 7;
					break;
				
				case 5: 
					result = 6;
					break;
				
				case 6: 
					result = 5;
					break;
				
				case 7: 
					result = 4;
					break;
				
				case 8: 
					result = 9;
					break;
				
				case 9: 
					result = 8;
					break;
				
				default: 
					throw new ILOG.J2CsMapping.RuntimeException();
				
			}
			return result;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(ILOG.CoreRuleEngine.Engine.Base.IlrRtInstanceOfTest test)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue normalizedValue = Normalize(test.value_ren);
			// An instance-of test has no inverted form, so negation is expressed by wrapping it in
			// IlrNegatedTest.
			if (this.truth)
			{
				if (normalizedValue == test.value_ren)
				{
					return test;
				}
				ILOG.CoreRuleEngine.Factory.IlrReflectClass clazz = test.clazz;
				return new ILOG.CoreRuleEngine.Engine.Base.IlrRtInstanceOfTest(normalizedValue, clazz);
			}
			// When the value did not change, the original test object is wrapped instead of
			// building a copy.
			if (normalizedValue == test.value_ren)
			{
				return new ILOG.CoreRuleEngine.Engine.Base.IlrNegatedTest(test);
			}
			ILOG.CoreRuleEngine.Factory.IlrReflectClass negatedClazz = test.clazz;
			ILOG.CoreRuleEngine.Engine.Base.IlrRtInstanceOfTest instanceOfTest = new ILOG.CoreRuleEngine.Engine.Base.IlrRtInstanceOfTest(normalizedValue, negatedClazz);
			return new ILOG.CoreRuleEngine.Engine.Base.IlrNegatedTest(instanceOfTest);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(ILOG.CoreRuleEngine.Engine.Base.IlrRtUnknownTest test)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue normalizedValue = Normalize(test.value_ren);
			if (this.truth)
			{
				if (normalizedValue == test.value_ren)
				{
					return test;
				}
				return new ILOG.CoreRuleEngine.Engine.Base.IlrRtUnknownTest(normalizedValue, test.unknown);
			}
			// Negation flips the unknown flag instead of wrapping, and it always builds a new test
			// even when the value did not change.
			return new ILOG.CoreRuleEngine.Engine.Base.IlrRtUnknownTest(normalizedValue, !test.unknown);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(ILOG.CoreRuleEngine.Engine.Base.IlrRtUnaryTemporalTest test)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue normalizedEvent = Normalize(test.evt0);
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue normalizedLowerBound = Normalize(test.lowerBound);
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue normalizedUpperBound = Normalize(test.upperBound);
			// The three operands are normalized under the same polarity; the test is reused only
			// if all three are the same references as before.
			if (this.truth)
			{
				if (normalizedEvent == test.evt0 && normalizedLowerBound == test.lowerBound && normalizedUpperBound == test.upperBound)
				{
					return test;
				}
				return new ILOG.CoreRuleEngine.Engine.Base.IlrRtUnaryTemporalTest(normalizedEvent, normalizedLowerBound, normalizedUpperBound);
			}
			if (normalizedEvent == test.evt0 && normalizedLowerBound == test.lowerBound && normalizedUpperBound == test.upperBound)
			{
				return new ILOG.CoreRuleEngine.Engine.Base.IlrNegatedTest(test);
			}
			ILOG.CoreRuleEngine.Engine.Base.IlrRtUnaryTemporalTest unaryTemporalTest = new ILOG.CoreRuleEngine.Engine.Base.IlrRtUnaryTemporalTest(normalizedEvent, normalizedLowerBound, normalizedUpperBound);
			return new ILOG.CoreRuleEngine.Engine.Base.IlrNegatedTest(unaryTemporalTest);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(ILOG.CoreRuleEngine.Engine.Base.IlrRtBinaryTemporalTest test)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue normalizedFirstEvent = Normalize(test.firstEvent);
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue normalizedSecondEvent = Normalize(test.secondEvent);
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue normalizedLowerBound = Normalize(test.lowerBound);
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue normalizedUpperBound = Normalize(test.upperBound);
			// The before flag is copied unchanged into any rebuilt test; polarity is expressed
			// only by the negation wrapper.
			if (this.truth)
			{
				if (normalizedFirstEvent == test.firstEvent && normalizedSecondEvent == test.secondEvent && normalizedLowerBound == test.lowerBound && normalizedUpperBound == test.upperBound)
				{
					return test;
				}
				return new ILOG.CoreRuleEngine.Engine.Base.IlrRtBinaryTemporalTest(normalizedFirstEvent, normalizedSecondEvent, normalizedLowerBound, normalizedUpperBound, test.before);
			}
			if (normalizedFirstEvent == test.firstEvent && normalizedSecondEvent == test.secondEvent && normalizedLowerBound == test.lowerBound && normalizedUpperBound == test.upperBound)
			{
				return new ILOG.CoreRuleEngine.Engine.Base.IlrNegatedTest(test);
			}
			ILOG.CoreRuleEngine.Engine.Base.IlrRtBinaryTemporalTest binaryTemporalTest = new ILOG.CoreRuleEngine.Engine.Base.IlrRtBinaryTemporalTest(normalizedFirstEvent, normalizedSecondEvent, normalizedLowerBound, normalizedUpperBound, test.before);
			return new ILOG.CoreRuleEngine.Engine.Base.IlrNegatedTest(binaryTemporalTest);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(ILOG.CoreRuleEngine.Engine.Base.IlrNegatedTest test)
		{
			// The negation wrapper is dropped and its inner test is normalized with the opposite
			// polarity, so a double negation cancels out.
			ILOG.CoreRuleEngine.Engine.Base.IlrRtTest negatedNormalizedTest = ((IlrRWRtValueNormalizer)this).Normalize(test.test, !this.truth);
			return negatedNormalizedTest;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(ILOG.CoreRuleEngine.Engine.Base.IlrAndTest test)
		{
			// Children are normalized under the current polarity; with truth false each child is
			// negated, and the conjunction then turns into a disjunction (De Morgan).
			ILOG.CoreRuleEngine.Engine.Base.IlrRtTest[] normalizedTests = Normalize(test.tests, this.truth);
			if (this.truth)
			{
				// When truth holds, the original test is reused if AreIdentical reports the child
				// arrays match.
				if (AreIdentical((System.Object[]) normalizedTests, (System.Object[]) test.tests))
				{
					return test;
				}
				return new ILOG.CoreRuleEngine.Engine.Base.IlrAndTest(normalizedTests);
			}
			// No identity check on this path, because the result type changes from And to Or.
			return new ILOG.CoreRuleEngine.Engine.Base.IlrOrTest(normalizedTests);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(ILOG.CoreRuleEngine.Engine.Base.IlrOrTest test)
		{
			// Mirror of the And case: with truth false the negated children are joined by an And
			// test.
			ILOG.CoreRuleEngine.Engine.Base.IlrRtTest[] normalizedTests = Normalize(test.tests, this.truth);
			if (this.truth)
			{
				if (AreIdentical((System.Object[]) normalizedTests, (System.Object[]) test.tests))
				{
					return test;
				}
				return new ILOG.CoreRuleEngine.Engine.Base.IlrOrTest(normalizedTests);
			}
			return new ILOG.CoreRuleEngine.Engine.Base.IlrAndTest(normalizedTests);
		}
	}
}

using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;
using ILOG.J2CsMapping.Collections;
namespace ILOG.CoreRuleEngine.Engine.Base
{
    ///
	/// <summary> * Represents a test that compares the valuation of two values using a
	///	 * binary tester.</summary>
	///	 
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrRtBinaryTest : IlrRtTest
    {
        ///
		/// <summary> * The first value under test. This value is either
		///	 * an {@link IlrRtExtendedValue}, an {@link IlrRtInstanceValue}, an IlrRtBinaryValue or an IlrRtConstantValue
		///	 * value. This value is never <code>null</code>.</summary>
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtValue first;
        ///
		/// <summary> * The second value under test. This value is either
		///	 * an {@link IlrRtExtendedValue}, an {@link IlrRtInstanceValue}, an IlrRtBinaryValue or an IlrRtConstantValue
		///	 * value. This value can be <code>null</code></summary>
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtValue second;
        ///    
		/// <summary> * The binary comparator which compares the two values. This value is
		///	 * never <code>null</code>.</summary>
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrBinaryTester tester;
        ///
		/// <summary> * The (optional) test-oriented extension. This field is <code>null</code>
		///	 * when the test is not attached to a test alias.</summary>
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrRtExtendedValue extendedValue;
        ///
		/// <summary> * Constructs and returns a</summary>
		///	 * <code>binary test</code> on two values applying a binary comparator.
		///	 * @param v1 the first value under test. This parameter cannot be <code>null</code>.
		///	 * @param v2 the second value under test.
		///	 * @param tester the tester comparing the values. This parameter cannot
		///	 * be <code>null</code>.
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtBinaryTest(IlrRtValue v1, IlrRtValue v2, IlrBinaryTester tester)
        {
            // The tester is kept by reference and compared with Equals during equivalence checks,
            // so two tests can only be shared when their testers compare equal.
            this.first = v1;
            this.second = v2;
            this.tester = tester;
        }

        ///
		/// <summary> * Sets the (optional) test-oriented extension.</summary>
		///	 * @param extvalue the extension (which can be <code>null</code>).
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetExtendedValue(IlrRtExtendedValue extvalue)
        {
            // Passing null detaches the test from its test alias. The extension plays no part in
            // IsEquivalentTo, so tests with different extensions can still be found equivalent.
            extendedValue = extvalue;
        }

        ///
		/// <summary> * See {@link IlrRtTest#IsEquivalentTo}.</summary>
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsEquivalentTo(IlrRtTest arg, int level)
        {
            // Ensure arg is congruent
            if (!(arg is IlrRtBinaryTest))
            {
                // Only another binary test can match. A binary value or any other test kind always
                // compares as not equivalent here.
                return false;
            }
            IlrRtBinaryTest value_ren = (IlrRtBinaryTest)arg;
            // Order matters. The tester is checked first, then first against first and second
            // against second, so "a < b" does not match "b > a" even when both mean the same. The
            // level is passed on unchanged to both operand checks.
            return tester.Equals(value_ren.tester)
					&& first.IsEquivalentTo(value_ren.first, level)
					&& ((second == null) ? value_ren.second == null
							: (value_ren.second != null && second.IsEquivalentTo(value_ren.second, level)));
        }

        ///
		/// <summary> * See {@link IlrRtTest#exploreTest}.</summary>
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Object ExploreTest(IlrTestExplorer explorer)
        {
            // Double dispatch: the explorer's overload for binary tests is chosen, and whatever it
            // returns is handed back to the caller.
            return explorer.ExploreTest(this);
        }
    }
}

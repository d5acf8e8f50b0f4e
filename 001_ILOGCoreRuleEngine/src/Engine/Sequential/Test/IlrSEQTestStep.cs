/*
 * Pairs a runtime test with a polarity, so a step says whether that test is expected to pass or
 * fail. Equals and GetHashCode both use the test together with the polarity, so steps can serve as
 * keys in hashed collections.
 */
using System.ComponentModel;

using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Engine.Base;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{// Begin class IlrSEQTestStep
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class IlrSEQTestStep
    {
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private IlrRtTest test;
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private bool positive;

	/// <summary>
	/// Leaves test null; only code in this class can call it.
	/// </summary>
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private IlrSEQTestStep():base()
        {
            this.test = null;
            this.positive = false;
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IlrSEQTestStep(IlrRtTest test, bool positive)
        {
            this.test = test;
            this.positive = positive;
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override int GetHashCode () 
        {
            int hashCode = this.test.GetHashCode();
            // Negative steps pass the test's hash through IlrMeta.BitwiseNot, so the polarity
            // feeds into the hash while equal steps still hash alike.
            if (!positive)
                return IlrMeta.BitwiseNot(hashCode);
            return hashCode;
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public sealed override bool Equals (System.Object other) 
        {
            // Fast path for the same instance; other steps match only when their tests compare
            // equal with == and their polarities are the same.
            if (this == other)
                return true;
            if (other is IlrSEQTestStep) 
            {
                IlrSEQTestStep cother = (IlrSEQTestStep)other;
                return (this.test == cother.test) && (this.positive == cother.positive);
            }
            return false;
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool Positive()
        {
            return this.positive;
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool Negative()
        {
            return !this.positive;
        }
	/// <summary>
	/// True when this step's polarity equals the one asked for, so callers can filter steps by
	/// either polarity with one call.
	/// </summary>
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool Positive(bool positive)
        {
            return this.positive == positive;
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IlrRtTest GetTest()
        {
            return this.test;
        }
    }// End class IlrSEQTestStep
}

/*
 * Keeps a two-way mapping between tests and their normalized forms: one Hashtable maps each test
 * to its normalized test, and the other maps each normalized test back to a test.
 * SetNormalizedTest writes both tables together, and the lookups return their input unchanged when
 * nothing has been recorded for it.
 */
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.J2CsMapping.Collections;
using System.Collections;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Test {
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrRtNormalizedTestSet {
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private Hashtable normalizedTests;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private Hashtable originalTests;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrRtNormalizedTestSet() {
			normalizedTests = new Hashtable();
			originalTests = new Hashtable();
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void Clear() {
			normalizedTests.Clear();
			originalTests.Clear();
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool ExistsNormalizedTest(IlrRtTest test) {
			return normalizedTests.Contains(test);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrRtTest[] GetNormalizedTests() {
			// Returns the forward table's keys, that is, the tests that have a recorded normalized
			// form, in the table's enumeration order.
			ISet normalizedTests_ = new ListSet(normalizedTests.Keys);
			int length_          = ((ICollection) normalizedTests_).Count;
			IlrRtTest[] tests     = new IlrRtTest[length_];
			IlrRtTest[] tests_    = (IlrRtTest[]) ILOG.J2CsMapping.Collections.Collections.ToArray((IExtendedCollection) normalizedTests_, tests);
			return tests_;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrRtTest GetNormalizedTest(IlrRtTest test) {
			// The Hashtable indexer gives null for an unknown key, so a test with nothing recorded
			// is returned as is.
			IlrRtTest normalizedTest_ = (IlrRtTest) normalizedTests[test];
			return normalizedTest_ != null ? normalizedTest_ : test;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrRtTest GetOriginalTest(IlrRtTest normalizedTest) {
			IlrRtTest test_ = (IlrRtTest) originalTests[normalizedTest];
			return test_ != null ? test_ : normalizedTest;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetNormalizedTest(IlrRtTest test, IlrRtTest normalizedTest) {
			// When two tests are given the same normalized test, the reverse table keeps only the
			// later one; remapping a test leaves its earlier reverse entry in place.
			normalizedTests[test] = normalizedTest;
			originalTests[normalizedTest] = test;
		}
	}
}

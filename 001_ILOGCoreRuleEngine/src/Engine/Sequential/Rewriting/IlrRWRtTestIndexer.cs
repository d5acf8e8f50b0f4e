using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Engine.Base;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Rewriting 
{
	/// <summary>
	/// A general indexer of tests and values.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrRWRtTestIndexer : IlrRWRtValueIndexer, IlrTestExplorer 
	{
		/// <summary>
		/// Index of true test.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int TRUE_TEST_INDEX = 28;

		/// <summary>
		/// Index of binary test.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int BINARY_TEST_INDEX = 29;

		/// <summary>
		/// Index of instance test.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int INSTANCEOF_TEST_INDEX = 30;

		/// <summary>
		/// Index of unknown test.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int UNKNOWN_TEST_INDEX = 31;

		/// <summary>
		/// Index of unary temporal test.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int UNARY_TEMPORAL_TEST_INDEX = 32;

		/// <summary>
		/// Index of binary temporal test.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int BINARY_TEMPORAL_TEST_INDEX = 33;

		/// <summary>
		/// Index of negated test.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int NEGATED_TEST_INDEX = 34;

		/// <summary>
		/// Index of And test.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int AND_TEST_INDEX = 35;
		
		/// <summary>
		/// Index of Or test.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int OR_TEST_INDEX = 36;
		
		/// <summary>
		/// Index of last known test.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int LAST_TEST_INDEX = OR_TEST_INDEX;

		/// <summary>
		/// All ranking state lives in the inherited index field, so a new indexer needs no setup.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrRWRtTestIndexer() {}
		
		/// <summary>
		/// Returns the index of a test.
		/// </summary>
		/// <param name="test"> A test.</param>
		/// <returns> The index of <code>test</code>.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public sealed override int GetIndex(IlrRtTest test) {
			// The index is reset so that a test kind with no matching overload reports
			// UNKNOWN_INDEX (0). That rank is below every known test rank.
			index = UNKNOWN_INDEX;
			// The test calls back the ExploreTest overload for its kind. Each overload only
			// records a rank and does not visit the test's parts.
			test.ExploreTest(this);
			return index;
		}
		
		/// <summary>
		/// Executed when a true test is explored.
		/// </summary>
		/// <param name="value_ren"> The true test explored.</param>
		/// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object ExploreTest(IlrTrueTest value_ren) {
			// Test ranks start at 28, directly above SCOPE_VALUE_INDEX (27), so the ranks of tests
			// and values never overlap.
			index = TRUE_TEST_INDEX;
			return null;
		}
		
		/// <summary>
		/// Executed when a binary test is explored.
		/// </summary>
		/// <param name="value_ren"> The binary test explored.</param>
		/// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtBinaryTest value_ren) {
			index = BINARY_TEST_INDEX;
			return null;
		}
		
		/// <summary>
		/// Executed when an instance test is explored.
		/// </summary>
		/// <param name="value_ren"> The instance test explored.</param>
		/// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtInstanceOfTest value_ren) {
			index = INSTANCEOF_TEST_INDEX;
			return null;
		}
		
		/// <summary>
		/// Executed when an unkown test is explored.
		/// </summary>
		/// <param name="value_ren"> The unkown test explored.</param>
		/// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtUnknownTest value_ren) {
			index = UNKNOWN_TEST_INDEX;
			return null;
		}
		
		/// <summary>
		/// Executed when a unary temporal test is explored.
		/// </summary>
		/// <param name="value_ren"> The unary temporal test explored.</param>
		/// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtUnaryTemporalTest value_ren) {
			index = UNARY_TEMPORAL_TEST_INDEX;
			return null;
		}
		
		/// <summary>
		/// Executed when a binary temporal test is explored.
		/// </summary>
		/// <param name="value_ren"> The binary temporal test explored.</param>
		/// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtBinaryTemporalTest value_ren) {
			index = BINARY_TEMPORAL_TEST_INDEX;
			return null;
		}
		
		/// <summary>
		/// Executed when a negated test is explored.
		/// </summary>
		/// <param name="value_ren"> The negated test explored.</param>
		/// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object ExploreTest(IlrNegatedTest value_ren) {
			index = NEGATED_TEST_INDEX;
			return null;
		}
		
		/// <summary>
		/// Executed when an And test is explored.
		/// </summary>
		/// <param name="value_ren"> The And test explored.</param>
		/// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object ExploreTest(IlrAndTest value_ren) {
			// The And and Or ranks differ, so an And test and an Or test with identical subtests
			// still compare unequal.
			index = AND_TEST_INDEX;
			return null;
		}
		
		/// <summary>
		/// Executed when an Or test is explored.
		/// </summary>
		/// <param name="value_ren"> The Or test explored.</param>
		/// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object ExploreTest(IlrOrTest value_ren) {
			index = OR_TEST_INDEX;
			return null;
		}
	} //IlrRWRtTestIndexer
} //ILOG.CoreRuleEngine.Engine.Sequential.Rewriting

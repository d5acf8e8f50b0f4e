/*
 * Relates two runtime tests by normalizing each one, caching the normalized form in the inherited
 * normalized-test set, then handing both to a relation-kind computer. The constructor builds a
 * single test comparator and shares it between the normalizer and the relation computer.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine.Sequential.Test;
using ILOG.CoreRuleEngine.Factory;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Rewriting
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRWRtRawTestRelationKindComputer : IlrRtNormalizedTestSet, IlrRtTestRelationKindComputer
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRWRtTestNormalizer testNormalizer_;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRWRtTestRelationKindComputer testRelationKindComputer_;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRWRtRawTestRelationKindComputer()
			: this(null, null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRWRtRawTestRelationKindComputer(IlrReflect reflect, IlrTestingExpressionComparator customTestComparator)
		{
			testNormalizer_ = null;
			testRelationKindComputer_ = null;
			IlrRtTestReducer testReducer = new IlrRtTestReducer(reflect);
			IlrRWRtTestComparator testComparator = new IlrRWRtTestComparator(reflect);
			IlrRWRtTestNormalizer testNormalizer = new IlrRWRtTestNormalizer(reflect, testReducer, testComparator);
			testNormalizer_ = testNormalizer;
			testRelationKindComputer_ = new IlrRWRtTestRelationKindComputer(testComparator, customTestComparator);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetRelationKind(IlrRtTest first, IlrRtTest second)
		{
			// Both sides are normalized first, so the delegated computer only ever compares
			// normalized forms.
			IlrRtTest normalizedFirst = PutNormalizedTest(first);
			IlrRtTest normalizedSecond = PutNormalizedTest(second);
			return testRelationKindComputer_.GetRelationKind(normalizedFirst, normalizedSecond);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtTest PutNormalizedTest(IlrRtTest test)
		{
			// When the set already holds a normalized form for this test, that form is returned
			// and normalization is skipped.
			if (ExistsNormalizedTest(test))
			{
				return GetNormalizedTest(test);
			}
			IlrRtTest normalizedTest = ((IlrRWRtValueNormalizer)testNormalizer_).Normalize(test, true);
			// Storing the result under the raw test lets later calls for the same test take the
			// cached path.
			SetNormalizedTest(test, normalizedTest);
			return normalizedTest;
		}
	}
}

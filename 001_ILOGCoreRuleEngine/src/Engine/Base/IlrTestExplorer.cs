/*
 * Declares the visitor for tests, with one ExploreTest overload per test kind. These range from
 * the constant true test and binary, instanceof and unknown tests to unary and binary temporal
 * tests and the negated, and, or combinators. IlrActionExplorer and IlrConditionExplorer both
 * extend it, so the same test handling serves both actions and conditions.
 */
namespace ILOG.CoreRuleEngine.Engine.Base
{
    using System.ComponentModel;
	
	[EditorBrowsable(EditorBrowsableState.Never)] public interface IlrTestExplorer:IlrValueExplorer
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreTest(IlrTrueTest arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreTest(IlrRtBinaryTest arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreTest(IlrRtInstanceOfTest arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreTest(IlrRtUnknownTest arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreTest(IlrRtUnaryTemporalTest arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreTest(IlrRtBinaryTemporalTest arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreTest(IlrNegatedTest arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreTest(IlrAndTest arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreTest(IlrOrTest arg);
	}
}

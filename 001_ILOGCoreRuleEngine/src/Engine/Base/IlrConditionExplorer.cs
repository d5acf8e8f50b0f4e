/*
 * Declares the visitor for rule conditions, with one ExploreCondition overload per condition kind:
 * evaluate, simple, not, exists, collect and time. Each returns an object whose meaning the
 * implementation chooses. Extending IlrTestExplorer lets one explorer also visit the tests inside
 * these conditions.
 */
namespace ILOG.CoreRuleEngine.Engine.Base
{
    using System.ComponentModel;
	
	[EditorBrowsable(EditorBrowsableState.Never)] public interface IlrConditionExplorer:IlrTestExplorer, IlrValueExplorer
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreCondition(IlrRtEvaluateCondition cond);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreCondition(IlrSimpleClassCondition cond);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreCondition(IlrNotClassCondition cond);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreCondition(IlrExistsClassCondition cond);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreCondition(IlrCollectClassCondition cond);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreCondition(IlrRtTimeCondition cond);
	}
}

/*
 * Visitor for tasks, with one ExploreTask overload each for rule, function and flow tasks; each
 * returns an object whose meaning the implementation sets.
 */
namespace ILOG.CoreRuleEngine.Engine
{
    using System.ComponentModel;
	
	[EditorBrowsable(EditorBrowsableState.Never)] public interface IlrTaskExplorer
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreTask(IlrRuleTask task);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreTask(IlrFunctionTask task);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreTask(IlrFlowTask task);
	}
}

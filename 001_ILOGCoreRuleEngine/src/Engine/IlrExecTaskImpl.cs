/*
 * The execution side of a task. RunInitialActions, RunBody and RunFinalActions split a run into
 * three calls, and RunBody takes the RuleEngineBase and returns an int. GetRunner yields an
 * IlrTaskRunner for a given context.
 */
namespace ILOG.CoreRuleEngine.Engine
{
    using System.ComponentModel;
	using ILOG.Rules;
	
	using INotNull = System.Object;
	
	[EditorBrowsable(EditorBrowsableState.Never)] public interface IlrExecTaskImpl
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  RunInitialActions();
		[EditorBrowsable(EditorBrowsableState.Never)]
		int RunBody(RuleEngineBase context);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  RunFinalActions();
		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrTaskRunner GetRunner(RuleEngineBase context);
	}
}

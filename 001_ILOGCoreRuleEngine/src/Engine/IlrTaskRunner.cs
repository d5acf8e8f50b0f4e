/*
 * Base runner contract: GetContext and GetTask return the RuleEngineBase and TaskBase the runner
 * works with. Reset, RunInitialActions and RunFinalActions take no arguments. IlrRuleTaskRunner
 * adds running the body and selecting rules.
 */
namespace ILOG.CoreRuleEngine.Engine
{
    using System.ComponentModel;
	using ILOG.Rules;
	
	using INotNull = System.Object;
	
	[EditorBrowsable(EditorBrowsableState.Never)] public interface IlrTaskRunner
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		RuleEngineBase GetContext();
		[EditorBrowsable(EditorBrowsableState.Never)]
		TaskBase GetTask();
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  Reset();
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  RunInitialActions();
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  RunFinalActions();
	}
}
